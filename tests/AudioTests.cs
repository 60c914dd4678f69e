/*
 * Exercises the audio effects, the EffectRack component, the filter, the equalizer sliders, the
 * knob and microphone recording against fixed sample data. Most checks build the same 4000-sample
 * interleaved stereo tone, pass it through an effect one frame at a time with NextSample, and
 * compare the result with an untouched tone. An effect therefore counts as neutral only if every
 * sample comes out exactly equal. The rack tests advance the scene with Engine.Frame and push
 * buffers through Engine.AudioFilterRead. They compare the output with effects built directly by
 * Make, so those effects must be set up the way the rack sets up its own.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using Mode = Filter.FilterMode;

public class AudioTests : Host
{
    /// <summary>
    /// Even indices (left) mix a slow sine at 0.5 with a fast one at 0.3, and odd indices (right)
    /// carry a sine at 0.4, so the two channels differ. The factor a scales every sample; with a =
    /// 4 the left peaks reach about 3.2, well past the clamp range.
    /// </summary>
    static float[] Tone(float a = 1f) { return Enumerable.Range(0, 4000).Select(n => a * (n % 2 == 0 ? 0.5f * Mathf.Sin(n * 0.005f) + 0.3f * Mathf.Sin(n) : 0.4f * Mathf.Sin(n * 0.015f))).ToArray(); }

    /// <summary>
    /// Works in place on interleaved stereo, two samples per call, and returns the same array, so d
    /// needs an even length.
    /// </summary>
    static float[] Run(SoundEffect e, float[] d)
    {
        for (int i = 0; i < d.Length; i += 2) e.NextSample(ref d[i], ref d[i + 1]);
        return d;
    }

    /// <summary>
    /// Run leaves samples untouched until effectEnabled is set, as the theory below checks; this
    /// sets it and returns the effect so calls can nest.
    /// </summary>
    static SoundEffect On(SoundEffect e) { e.effectEnabled = true; return e; }

    /// <summary>
    /// Builds one effect with s as its main setting: mix level for Delay and Reverb, threshold for
    /// Compressor, and gain or level for the rest. Any other name is parsed as an equalizer band
    /// count, and int.Parse throws if it is not a number.
    /// </summary>
    static SoundEffect Make(string name, float s)
    {
        switch (name)
        {
            case "Delay": var d = new Delay(1f); d.SetDelay(0.01f); d.SetDecay(0.5f); d.SetMixLevel(s); return d;
            case "Reverb": var r = new Reverb(8); r.SetDecay(0.5f); r.SetMixLevel(s); return r;
            case "Compressor": var c = new Compressor(); c.SetTreshold(s); return c;
            case "BassBooster": var b = new BassBooster(); b.SetLevel(s); return b;
            case "GainBooster": var g = new GainBooster(); g.SetGain(s); return g;
            case "StereoEnhancer": var t = new StereoEnhancer(); t.SetLevel(s); return t;
            case "Linear": case "Logarithmic":
                var x = new Distortion(); x.SetDistortionMode(Enum.Parse<Distortion.DistortionMode>(name)); x.SetGain(s); return x;
        }
        // All eight bands are set to s even when the count is 3.
        var q = new Equalizer(int.Parse(name));
        for (int n = 0; n < 8; n++) q.SetBandLevel(n, s);
        return q;
    }

    /// <summary>
    /// Sets the rack's public fields and then runs one frame so the component starts with them. The
    /// three 0.5 values match the decay and mix that Make gives the reference Delay and Reverb.
    /// </summary>
    static EffectRack Rack(float delay, float reverb)
    {
        var rack = new GameObject("Rack").AddComponent<EffectRack>();
        rack.del_delay = delay;
        rack.rev_decay = reverb;
        rack.del_decay = rack.del_mix = rack.rev_mix = 0.5f;
        Engine.Frame(Step);
        return rack;
    }

    static float[] Filtered(EffectRack rack, float[] d) { Engine.AudioFilterRead(rack.gameObject, d, 2); return d; }

    [Fact]
    public void EffectRackRunsDelayThenReverbAsItsFieldsSay()
    {
        // The rack starts with other values and is then changed, so the check passes only if the
        // rack takes up new field values on the next frame.
        var rack = Rack(0.02f, 0f);
        rack.del_delay = 0.01f;
        rack.rev_decay = 0.5f;
        Engine.Frame(Step);
        // Reference order: delay first, then reverb on the delay's output, then each sample
        // clamped to [-1, 1].
        var expected = Run(On(Make("Reverb", 0.5f)), Run(On(Make("Delay", 0.5f)), Tone())).Select(s => Mathf.Clamp(s, -1f, 1f));
        Assert.Equal(expected, Filtered(rack, Tone()));
    }

    [Fact]
    public void EffectRackIsOffAtZeroClampsAndStopsWhilePaused()
    {
        // With delay and reverb at zero, audio passes unchanged apart from clamping: a tone scaled
        // by 4 comes out with its extremes at exactly -1 and 1.
        var rack = Rack(0f, 0f);
        Assert.Equal(Tone(), Filtered(rack, Tone()));
        float[] o = Filtered(rack, Tone(4f));
        Assert.Equal((-1f, 1f), (o.Min(), o.Max()));
        // While the engine is paused the buffer stays as it came, unclamped; after unpausing, the
        // same loud input is changed again.
        Engine.Pause(true);
        Assert.Equal(Tone(4f), Filtered(rack, Tone(4f)));
        Engine.Pause(false);
        Assert.NotEqual(Tone(4f), Filtered(rack, Tone(4f)));
    }

    /// <summary>
    /// Each row gives a setting that must change the tone once the effect is on, and a neutral
    /// setting that must leave it exactly equal. A negative neutral value skips that check, for
    /// example a GainBooster at 0.5 or a Compressor at 1 must pass the tone through.
    /// </summary>
    [Theory]
    [InlineData("Delay", 1f, 0f)]
    [InlineData("Reverb", 1f, 0f)]
    [InlineData("Linear", 0.5f, -1f)]
    [InlineData("Logarithmic", 0.5f, -1f)]
    [InlineData("3", 1f, 0.5f)]
    [InlineData("8", 0f, 0.5f)]
    [InlineData("Compressor", 0f, 1f)]
    [InlineData("BassBooster", 1f, 0f)]
    [InlineData("GainBooster", 1f, 0.5f)]
    [InlineData("StereoEnhancer", 1f, 0f)]
    public void EffectsChangeSamplesOnlyWhileEnabledAsSet(string effect, float changing, float neutral)
    {
        var e = Make(effect, changing);
        // Still disabled here, so even the changing setting must leave the tone as it was.
        Assert.Equal(Tone(), Run(e, Tone()));
        Assert.NotEqual(Tone(), Run(On(e), Tone()));
        if (neutral >= 0f) Assert.Equal(Tone(), Run(On(Make(effect, neutral)), Tone()));
    }

    [Fact]
    public void DelayEchoesAfterItsDelayAcrossTheBufferEnd()
    {
        var d = new Delay(0.0001f); // a buffer of 19 frames, a delay of 4
        d.SetDelay(1f);
        d.SetDecay(1f);
        d.SetMixLevel(1f);
        // The single impulse is at index 34, left channel frame 17. With a 4-frame delay the echo
        // lands on frame 21, index 42, which lies past the end of a 19-frame buffer, so the write
        // position must wrap.
        float[] s = new float[60];
        s[34] = 1f;
        Run(On(d), s);
        // The search starts at 36, after frame 17, so the impulse itself is not found.
        Assert.Equal(42, Array.FindIndex(s, 36, v => v != 0f));
    }

    /// <summary>
    /// Feeds a constant level for 2000 frames and returns the last sample, the settled output for
    /// that input and gain.
    /// </summary>
    static float Shaped(string mode, float x, float gain = 1f) { return Run(On(Make(mode, gain)), Enumerable.Repeat(x, 4000).ToArray()).Last(); }

    [Fact]
    public void LinearDistortionClipsAndLogarithmicDoesNot()
    {
        // Linear gives the same output, to three decimals, for 0.3 and 0.9, so both inputs are
        // past its clip point. Logarithmic still grows by more than 0.2 between them and drops by
        // more than 0.3 at gain 0.
        Assert.Equal(Shaped("Linear", 0.3f), Shaped("Linear", 0.9f), 3);
        Assert.True(Shaped("Logarithmic", 0.3f) < Shaped("Logarithmic", 0.9f) - 0.2f);
        Assert.True(Shaped("Logarithmic", 0.3f, 0f) < Shaped("Logarithmic", 0.3f) - 0.3f);
    }

    [Fact]
    public void OtherEqualizerBandCountsPassAudioAndLog()
    {
        // A band count of 5 must pass samples through unchanged and log this error.
        Assert.Equal(Tone(), Run(On(Make("5", 1f)), Tone()));
        Assert.Contains("Error: Equalizer: 5 channels not supported, 3 or 8 expected", Log);
    }

    /// <summary>
    /// Returns the steady peak of a filtered unit sine. The tone is a fraction of half the sample
    /// rate, since sin(π·tone·n) reaches the Nyquist frequency at 1. The first 10000 of 20000
    /// outputs are skipped so the start-up transient does not count.
    /// </summary>
    static float Gain(Mode mode, int order, float tone)
    {
        var f = new Filter();
        f.SetFilterMode(mode);
        f.SetFilterOrder((Filter.FilterOrder)order);
        f.SetCutoff(0.05f);
        return Enumerable.Range(0, 20000).Select(n => Math.Abs(f.Process(Mathf.Sin(Mathf.PI * tone * n)))).ToArray().Skip(10000).Max();
    }

    [Theory]
    [InlineData(Mode.LowPass, 0.002f, 0.9f)]
    [InlineData(Mode.HighPass, 0.9f, 0.002f)]
    [InlineData(Mode.BandPass, 0.05f, 0.002f)]
    [InlineData(Mode.BandPass, 0.05f, 0.9f)]
    public void FilterKeepsItsBandAndCutsOthers(Mode mode, float kept, float cut)
    {
        // With an input peak of 1, a kept tone must keep at least a fifth of it and a cut tone at
        // most 5 percent. Band-pass is checked on both sides of the cutoff.
        Assert.InRange(Gain(mode, 1, kept), 0.2f, 1f);
        Assert.InRange(Gain(mode, 1, cut), 0f, 0.05f);
    }

    [Fact]
    public void EachFilterOrderCutsMoreThanTheOneBelow()
    {
        // Mode 0 is the enum's zero value. Each order from 1 to 3 must leave less than half the
        // peak that the order below leaves at tone 0.2.
        for (int o = 1; o < 4; o++) Assert.True(Gain(0, o, 0.2f) < 0.5f * Gain(0, o - 1, 0.2f));
    }

    [Fact]
    public void EqualizerSlidersSendTwiceTheirNonZeroValue()
    {
        var eq = new GameObject("Eq").AddComponent<EntryEqualizer>();
        eq.mixer = new AudioMixer();
        // Public fields named Slider… are found by reflection, so a new band field is covered with
        // no change here. The mixer parameter is the field name with its first six letters
        // removed.
        var bands = typeof(EntryEqualizer).GetFields().Where(f => f.Name.StartsWith("Slider")).ToArray();
        foreach (var f in bands) f.SetValue(eq, new GameObject(f.Name).AddComponent<UISlider>());
        Engine.Frame(Step);
        // Slider values rise by 0.1 per band, so each band expects a different value, 2·v.
        float v = 0f, sent;
        foreach (var f in bands)
        {
            ((UISlider)f.GetValue(eq)).value = v += 0.1f;
            eq.mixer.GetFloat(f.Name.Substring(6), out sent);
            Assert.Equal(2 * v, sent);
        }
        // Setting the 32 Hz slider back to 0 leaves the mixer at 0.2, which is twice its earlier
        // 0.1, so a zero value is not sent.
        eq.Slider32Hz.value = 0f;
        eq.mixer.GetFloat("32Hz", out sent);
        Assert.Equal(0.2f, sent);
    }

    [Fact]
    public void KnobTurnsWithinItsRangeAndResetsOnDoubleClick()
    {
        var knob = new GameObject("Knob").AddComponent<UIKnob>();
        knob.foreground = new GameObject("Face", typeof(UISprite)).transform;
        knob.default_value = 0.5f;
        int changes = 0;
        EventDelegate.Add(knob.OnValueChange, () => changes++);
        Engine.Frame(Step);
        // Vertical drags: +20 moves the value from 0.5 to 0.6, +1000 clamps it at 1 and -2000 at
        // 0. The Select is lazy, so the drags only happen when Assert.Equal enumerates seen.
        var seen = new[] { 20f, 1000f, -2000f }.Select(dy => { knob.SendMessage("OnDrag", new Vector2(0f, dy)); return MathF.Round(knob.value, 4); });
        Assert.Equal(new[] { 0.6f, 1f, 0f }, seen);
        knob.gameObject.SendMessage("OnDoubleClick");
        // Five is the total count of OnValueChange calls since the listener was added, including
        // the reset.
        Assert.Equal((0.5f, 5), (knob.value, changes));
    }

    [Fact]
    public void MicrophoneRecordSavesA16BitWav()
    {
        var mic = new GameObject("Mic").AddComponent<MicrophoneRecord>();
        Engine.Frame(Step);
        Assert.True(mic.Init());
        mic.StartRecording();
        // 88200 samples at 0.5 are queued for one second of run time. In the saved WAV, byte 34
        // holds bits per sample (16), 0.5 becomes 16383 (0.5 × 32767, truncated), and the data
        // after the 44-byte header must hold about 44100 samples.
        Microphone.Hear(Enumerable.Repeat(0.5f, 88200).ToArray());
        Engine.Run(1f);
        mic.StopRecording();
        byte[] wav = File.ReadAllBytes(Path.Combine(Data, "RecordedSound.wav"));
        Assert.Equal((16, 16383), (BitConverter.ToInt16(wav, 34), BitConverter.ToInt16(wav, wav.Length - 2)));
        Assert.InRange((wav.Length - 44) / 2, 44000, 44200);
        // With MAX_REC_TIME at 1, two seconds of running still yields exactly 44100 samples, so
        // recording stops at the limit.
        mic.MAX_REC_TIME = 1;
        mic.StartRecording();
        Engine.Run(2f);
        mic.StopRecording();
        Assert.Equal(44100, (new FileInfo(Path.Combine(Data, "RecordedSound.wav")).Length - 44) / 2);
    }

    [Fact]
    public void MicrophoneInitWithoutADeviceSaysSo()
    {
        // With an empty device list, Init returns false and logs the message.
        Microphone.devices = new string[0];
        Assert.False(new GameObject("Mic").AddComponent<MicrophoneRecord>().Init());
        Assert.Contains("Microphone not Connected", Log);
    }
}
