// Stand-in for the Unity engine: AudioClip, samples in memory, read from PCM .wav files (no sound output).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Samples live in one interleaved float array, filled by SetData or by FromWav. FromWav walks
    /// the RIFF chunks, takes the format fields from "fmt " and the samples from "data", and scales
    /// each sample into [-1, 1).
    /// </summary>
    public sealed class AudioClip : Object
    {
        // Interleaved samples, channels per frame, in [-1, 1].
        float[] m_Data;
        int m_Samples;
        int m_Channels;
        int m_Frequency;

        AudioClip(string name, int lengthSamples, int channels, int frequency)
        {
            this.name = name;
            m_Samples = lengthSamples;
            m_Channels = channels;
            m_Frequency = frequency;
            m_Data = new float[(long)lengthSamples * channels];
        }

        /// <summary>Seconds.</summary>
        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }

        /// <summary>Samples per channel.</summary>
        public int samples
        {
            get { return m_Samples; }
        }

        public int channels
        {
            get { return m_Channels; }
        }

        public int frequency
        {
            get { return m_Frequency; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0)
            {
                throw new ArgumentException("Length of created clip must be larger than 0");
            }
            if (channels <= 0)
            {
                throw new ArgumentException("Number of channels in created clip must be greater than 0");
            }
            if (frequency <= 0)
            {
                throw new ArgumentException("Frequency in created clip must be greater than 0");
            }
            return new AudioClip(name, lengthSamples, channels, frequency);
        }

        /// <summary>Writes interleaved samples from the frame offsetSamples on, wrapping around.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || m_Data.Length == 0 || offsetSamples < 0)
            {
                return false;
            }
            long start = (long)(offsetSamples % m_Samples) * m_Channels;
            for (int i = 0; i < data.Length; i++)
            {
                m_Data[(start + i) % m_Data.Length] = data[i];
            }
            return true;
        }

        /// <summary>One sample of one channel at a frame (for the AudioSource's spectrum).</summary>
        internal float Sample(int frame, int channel)
        {
            return m_Data[(long)frame * m_Channels + channel];
        }

        /// <summary>
        /// Reads a RIFF/WAVE file of integer PCM (8-bit unsigned or 16-bit signed, any channel
        /// count and rate). Gives null, with an error logged, for anything else.
        /// </summary>
        internal static AudioClip FromWav(byte[] data, string name)
        {
            // Only 8-bit and 16-bit integer PCM WAVE is decoded here. Formats that Unity itself
            // imports, such as Ogg Vorbis or MP3, give null.
            if (data == null || data.Length < 12 || Tag(data, 0) != "RIFF" || Tag(data, 8) != "WAVE")
            {
                Debug.LogError("Audio file '" + name + "' is not a RIFF/WAVE file.");
                return null;
            }
            int format = 0, channels = 0, rate = 0, blockAlign = 0, bits = 0;
            int dataOffset = -1, dataSize = 0;
            int pos = 12;
            while (pos + 8 <= data.Length)
            {
                string id = Tag(data, pos);
                int size = BitConverter.ToInt32(data, pos + 4);
                int body = pos + 8;
                if (size < 0 || size > data.Length - body)
                {
                    // A truncated last chunk (common for a data chunk) keeps what is there.
                    size = data.Length - body;
                }
                if (id == "fmt " && size >= 16)
                {
                    format = BitConverter.ToUInt16(data, body);
                    channels = BitConverter.ToUInt16(data, body + 2);
                    rate = BitConverter.ToInt32(data, body + 4);
                    blockAlign = BitConverter.ToUInt16(data, body + 12);
                    bits = BitConverter.ToUInt16(data, body + 14);
                    if (format == 0xFFFE && size >= 26)
                    {
                        // WAVE_FORMAT_EXTENSIBLE: the sub-format GUID starts with the format code.
                        format = BitConverter.ToUInt16(data, body + 24);
                    }
                }
                else if (id == "data")
                {
                    dataOffset = body;
                    dataSize = size;
                }
                pos = body + size + (size & 1);
            }
            if (format != 1 || (bits != 8 && bits != 16) || channels <= 0 || rate <= 0 || dataOffset < 0)
            {
                Debug.LogError("Audio file '" + name + "' is not 8-bit or 16-bit PCM WAVE (format " + format + ", " + bits + " bits).");
                return null;
            }
            int bytesPerSample = bits / 8;
            if (blockAlign < channels * bytesPerSample)
            {
                blockAlign = channels * bytesPerSample;
            }
            int frames = dataSize / blockAlign;
            AudioClip clip = new AudioClip(name, frames, channels, rate);
            for (int f = 0; f < frames; f++)
            {
                int frameStart = dataOffset + f * blockAlign;
                for (int c = 0; c < channels; c++)
                {
                    int at = frameStart + c * bytesPerSample;
                    clip.m_Data[(long)f * channels + c] = bits == 8
                        ? (data[at] - 128) / 128f
                        : BitConverter.ToInt16(data, at) / 32768f;
                }
            }
            return clip;
        }

        static string Tag(byte[] data, int at)
        {
            return at + 4 <= data.Length ? System.Text.Encoding.ASCII.GetString(data, at, 4) : "";
        }
    }
}
