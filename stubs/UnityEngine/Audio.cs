// Stand-in for Unity's audio (not Unity): clips hold samples, sources play them in game time and
// compute their spectrum from the samples at the play position (FftSharp), and one microphone
// records what the host hands it. Nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FFTWindow { Rectangular, Blackman }

    public static class AudioSettings
    {
        public static int outputSampleRate { get { return 48000; } }

        public static void GetDSPBufferSize(out int bufferLength, out int numBuffers)
        {
            bufferLength = 1024;
            numBuffers = 4;
        }
    }

    public class AudioClip : Object
    {
        float[] data;

        /// <summary>Samples per channel.</summary>
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        /// <summary>Interleaved samples from the frame offsetSamples on, as many as data holds.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            Array.Copy(this.data, offsetSamples * channels, data, 0, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        internal float Sample(int frame, int channel)
        {
            return frame < 0 || frame >= samples ? 0f : data[frame * channels + channel % channels];
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        float position;
        bool playing;

        public bool isPlaying { get { return playing; } }

        public float time
        {
            get { return position; }
            set { position = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length); }
        }

        /// <summary>Plays from the current time: after Pause it goes on, after Stop it starts over.</summary>
        public void Play() { playing = clip != null; }
        public void Pause() { playing = false; }

        public void Stop()
        {
            playing = false;
            position = 0f;
        }

        internal void Advance(float dt)
        {
            if (!playing) return;
            position += dt * pitch;
            if (position >= clip.length) Stop();
        }

        /// <summary>The magnitudes of the last 2 x samples.Length samples played, through the asked window.</summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            Array.Clear(samples, 0, samples.Length);
            if (!playing) return;
            double[] frame = new double[samples.Length * 2];
            int end = (int)(position * clip.frequency);
            for (int i = 0; i < frame.Length; i++) frame[i] = clip.Sample(end - frame.Length + i, channel);
            windows[window].ApplyInPlace(frame);
            double[] magnitude = FftSharp.FFT.Magnitude(FftSharp.FFT.Forward(frame));
            for (int i = 0; i < samples.Length; i++) samples[i] = (float)magnitude[i];
        }

        static readonly Dictionary<FFTWindow, FftSharp.IWindow> windows = new Dictionary<FFTWindow, FftSharp.IWindow>
        {
            { FFTWindow.Rectangular, new FftSharp.Windows.Rectangular() },
            { FFTWindow.Blackman, new FftSharp.Windows.Blackman() },
        };
    }

    public static class Microphone
    {
        /// <summary>One device; the host may take it away.</summary>
        public static string[] devices = { "Stand-in microphone" };

        static AudioClip recording;
        static int recorded;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            recording = AudioClip.Create(deviceName, lengthSec * frequency, 1, frequency, false, false);
            recorded = 0;
            return recording;
        }

        public static void End(string deviceName) { recording = null; }

        /// <summary>The host's part: what the device hears goes into the clip being recorded.</summary>
        public static void Hear(float[] samples)
        {
            if (recording == null) return;
            recording.SetData(samples, recorded);
            recorded = Math.Min(recording.samples, recorded + samples.Length);
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Keeps the exposed parameters that SetFloat sets; nothing is mixed.</summary>
    public class AudioMixer : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> parameters = new System.Collections.Generic.Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }
}
