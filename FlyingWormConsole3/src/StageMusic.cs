using UnityEngine;

/// <summary>
/// The song the stage moves to: BGSoundManager hands it the playing source, and each frame its
/// spectrum is read into samples for AudioVisualizer. After Reset the samples are silent.
/// </summary>
public class StageMusic : MonoBehaviour
{
    public static StageMusic Instance;

    public float[] samples = new float[512];
    private AudioSource m_audioSource;

    void Awake()
    {
        Instance = this;
    }

    public void Init(AudioSource audioSource)
    {
        m_audioSource = audioSource;
    }

    public void Reset()
    {
        m_audioSource = null;
        System.Array.Clear(samples, 0, samples.Length);
    }

    void Update()
    {
        if (m_audioSource != null && m_audioSource.isPlaying)
        {
            m_audioSource.GetSpectrumData(samples, 0, FFTWindow.Blackman);
        }
        else
        {
            System.Array.Clear(samples, 0, samples.Length);
        }
    }
}
