// Stand-in for the Unity engine: AudioSource, a playhead over its clip and the clip's spectrum (no sound output).
using System;

namespace UnityEngine
{
    public enum FFTWindow
    {
        Blackman = 4
    }

    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        float m_Volume = 1f;
        float m_Pitch = 1f;
        bool m_Mute;
        bool m_Loop;
        bool m_PlayOnAwake = true;

        // Runtime state: Instantiate does not copy it.
        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Paused;
        [NonSerialized] double m_Time;

        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (!ReferenceEquals(m_Clip, value))
                {
                    // A new clip stops the old one and puts the playhead back at its start.
                    m_Playing = false;
                    m_Paused = false;
                    m_Time = 0;
                }
                m_Clip = value;
            }
        }

        public bool isPlaying
        {
            get { return m_Playing && !IsNull(m_Clip); }
        }

        /// <summary>The playhead in seconds of the clip.</summary>
        public float time
        {
            get { return (float)m_Time; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = Mathf.Clamp(value, -3f, 3f); }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        /// <summary>
        /// Starts the clip from the start; a paused source goes on where it was paused, and a
        /// playing one starts over.
        /// </summary>
        public void Play()
        {
            if (IsNull(m_Clip))
            {
                return;
            }
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (m_Paused)
            {
                m_Paused = false;
            }
            else if (m_Playing)
            {
                m_Time = 0;
            }
            m_Playing = true;
        }

        public void Pause()
        {
            if (m_Playing)
            {
                m_Playing = false;
                m_Paused = true;
            }
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0;
        }

        /// <summary>Disabling the source or its object stops it; enabling it plays the clip if playOnAwake.</summary>
        internal override void OnLiveChanged(bool live)
        {
            if (!live)
            {
                Stop();
            }
            else if (m_PlayOnAwake && !IsNull(m_Clip))
            {
                Play();
            }
        }

        /// <summary>Called once a frame by the player loop: playing sources move on by unscaled time x pitch.</summary>
        internal static void AdvanceAll(float unscaledDelta)
        {
            foreach (AudioSource source in Engine.Live<AudioSource>())
            {
                if (source.enabled && source.m_Playing)
                {
                    source.Advance(unscaledDelta);
                }
            }
        }

        void Advance(float delta)
        {
            if (IsNull(m_Clip))
            {
                m_Playing = false;
                return;
            }
            double length = m_Clip.length;
            m_Time += delta * (double)m_Pitch;
            if (m_Time >= length || m_Time < 0)
            {
                if (m_Loop && length > 0)
                {
                    m_Time %= length;
                    if (m_Time < 0)
                    {
                        m_Time += length;
                    }
                }
                else
                {
                    Stop();
                }
            }
        }

        /// <summary>
        /// The magnitude spectrum of the clip's samples of that channel just before the
        /// playhead: 2 x samples.Length of them, windowed, through an FFT; each of the first
        /// samples.Length bins is |X| x 2 / N, so a full-scale sine peaks near 1 (unwindowed).
        /// Zeros when nothing plays.
        /// </summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            if (samples == null)
            {
                throw new ArgumentNullException("samples");
            }
            int bins = samples.Length;
            if (bins < 64 || bins > 8192 || (bins & (bins - 1)) != 0)
            {
                Debug.LogError("Length of the spectrum data array must be a power of 2, between 64 and 8192.");
                return;
            }
            Array.Clear(samples, 0, bins);
            if (!isPlaying || channel < 0 || channel >= m_Clip.channels || m_Clip.samples == 0)
            {
                return;
            }
            int n = bins * 2;
            double[] re = new double[n];
            double[] im = new double[n];
            int total = m_Clip.samples;
            int end = (int)Math.Min((long)(m_Time * m_Clip.frequency), total);
            for (int i = 0; i < n; i++)
            {
                int frame = end - n + i;
                if (frame < 0 || frame >= total)
                {
                    if (!m_Loop)
                    {
                        continue;
                    }
                    frame = ((frame % total) + total) % total;
                }
                re[i] = m_Clip.Sample(frame, channel) * Window(window, i, n);
            }
            Fft(re, im);
            for (int k = 0; k < bins; k++)
            {
                samples[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) * 2.0 / n);
            }
        }

        static double Window(FFTWindow window, int i, int n)
        {
            double x = 2.0 * Math.PI * i / (n - 1);
            switch (window)
            {
                case FFTWindow.Blackman:
                    return 0.42 - 0.5 * Math.Cos(x) + 0.08 * Math.Cos(2 * x);
                default:
                    return 1.0;
            }
        }

        /// <summary>In-place radix-2 FFT; the length is a power of two.</summary>
        static void Fft(double[] re, double[] im)
        {
            int n = re.Length;
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1)
                {
                    j ^= bit;
                }
                j ^= bit;
                if (i < j)
                {
                    double t = re[i]; re[i] = re[j]; re[j] = t;
                    t = im[i]; im[i] = im[j]; im[j] = t;
                }
            }
            for (int len = 2; len <= n; len <<= 1)
            {
                double angle = -2.0 * Math.PI / len;
                double wRe = Math.Cos(angle), wIm = Math.Sin(angle);
                for (int i = 0; i < n; i += len)
                {
                    double cRe = 1.0, cIm = 0.0;
                    for (int k = 0; k < len / 2; k++)
                    {
                        int a = i + k, b = i + k + len / 2;
                        double tRe = re[b] * cRe - im[b] * cIm;
                        double tIm = re[b] * cIm + im[b] * cRe;
                        re[b] = re[a] - tRe;
                        im[b] = im[a] - tIm;
                        re[a] += tRe;
                        im[a] += tIm;
                        double nRe = cRe * wRe - cIm * wIm;
                        cIm = cRe * wIm + cIm * wRe;
                        cRe = nRe;
                    }
                }
            }
        }
    }
}
