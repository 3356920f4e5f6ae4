using UnityEngine;

/// <summary>
/// Turns StageMusic's spectrum into eight band levels each frame. _samplesBandBuffer follows a
/// rising band at once and falls back ever faster when it drops, so silence lets it sink to 0.
/// </summary>
public class AudioVisualizer : MonoBehaviour
{
    public static float[] _freqBand = new float[8];
    public static float[] _samplesBandBuffer = new float[8];
    private static float[] _bufferDecrease = new float[8];

    void Update()
    {
        if (StageMusic.Instance == null)
        {
            return;
        }
        MakeFrequencyBands(StageMusic.Instance.samples);
        BandBuffer();
    }

    /// <summary>
    /// Band i averages the next 2^(i+1) spectrum bins (the last band takes the rest), times 10.
    /// </summary>
    void MakeFrequencyBands(float[] samples)
    {
        int count = 0;
        for (int i = 0; i < 8; i++)
        {
            int sampleCount = (int)Mathf.Pow(2, i + 1);
            if (i == 7)
            {
                sampleCount = samples.Length - count;
            }
            float average = 0;
            for (int j = 0; j < sampleCount && count < samples.Length; j++)
            {
                average += samples[count] * (count + 1);
                count++;
            }
            _freqBand[i] = average / sampleCount * 10;
        }
    }

    void BandBuffer()
    {
        for (int i = 0; i < 8; i++)
        {
            if (_freqBand[i] > _samplesBandBuffer[i])
            {
                _samplesBandBuffer[i] = _freqBand[i];
                _bufferDecrease[i] = 0.005f;
            }
            else
            {
                _samplesBandBuffer[i] = Mathf.Max(0, _samplesBandBuffer[i] - _bufferDecrease[i]);
                _bufferDecrease[i] *= 1.2f;
            }
        }
    }
}
