/*
 * Drives the scene that Program.Build assembles through the stub engine. Each test builds it with
 * synthetic clips, steps a set number of frames and checks the fields, transforms and velocities
 * the scripts leave behind. Tone makes a 3 s mono 44100 Hz sine with a period of 1024/bin samples.
 * For 512 spectrum values, whose transform spans 1024 samples, it falls on the bin of that number;
 * bin 40 is about 1723 Hz. Each Build clears the engine, so earlier scenes do not leak in.
 */
using System;
using System.IO;
using System.Linq;
using NAudio.Wave;
using UnityEngine;
using Xunit;

// One class: the engine keeps one scene at a time.
public class VisualiserTests
{
    static AudioClip Tone(string name, int bin, float amplitude = 0.5f)
    {
        var clip = AudioClip.Create(name, 132300, 1, 44100, false);
        clip.SetData(Enumerable.Range(0, 132300).Select(i => amplitude * MathF.Sin(MathF.PI * bin * i / 512)).ToArray(), 0);
        return clip;
    }

    static void Play(int frames, params AudioClip[] clips) { Program.Build(clips); Frames(frames); }
    static void Frames(int n) { for (; n > 0; n--) Engine.Frame(); }
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    const string ahead = "(0.00, 0.00, 1.00)";

    [Fact]
    public void ToneOnABinMakesItTheLoudest()
    {
        Play(10, Tone("a", 40));
        var s = Find<sampleScript>("Sampler");
        Assert.Equal(40, Array.IndexOf(s._samples, s._samples.Max()));
        Assert.Equal(40, s.index[0]);
        Assert.Equal(s._samples[40], s.MaxValues[0], 3);
    }

    [Fact]
    public void RingStandsCubesOnACircleScaledByTheirSample()
    {
        Play(5, Tone("a", 40));
        var a = Find<spawnCubes>("Ring").a;
        for (int i = 0; i < 512; i++) Assert.Equal(a[i] * 10, GameObject.Find(i + " Sample").transform.localScale.y);
        Assert.Equal("(-50.00, 0.00, 0.00)", GameObject.Find("128 Sample").transform.position.ToString());
    }

    [Fact]
    public void BarMovesTowardTheScaledAverageHeldAtMax()
    {
        Play(40, Tone("a", 10));
        var bar = GameObject.Find("Bar").transform;
        // After 40 frames the bar height equals the mean of the first 32 bins times 100, matching
        // the Sampl_Range_Stop and ScaleFactor set in Build. With ScaleFactor 1e5 the target
        // passes Max_Amplitude 20 and the height stops there.
        Assert.Equal(Find<sampleScript>("Sampler")._samples.Take(32).Sum() * 100 / 32, bar.localScale.y, 3);
        bar.GetComponent<SoundBarComponent>().ScaleFactor = 1e5f;
        Frames(30);
        Assert.Equal(20, bar.localScale.y, 3);
    }

    [Fact]
    public void CameraMovesAlongXWithTheMusic()
    {
        Play(10, Tone("a", 10));
        var cam = Find<CamMoveAudio>("Main Camera");
        Assert.True(cam.barAmplitude > 0.2f);
        Assert.Equal($"({cam.barAmplitude / 2:F2}, 20.00, -80.00)", cam.transform.position.ToString());
    }

    [Fact]
    public void AttractorPullsTaggedBodiesInItsRadiusPushesBeyondAndHarderOnTheBass()
    {
        Program.Build(new[] { Tone("bass", 3) });
        var probes = new[] { 3, 10, 40, -10 }.Select(x =>
        {
            var g = new GameObject("probe") { tag = x < 0 ? "Other" : "Particle" };
            g.transform.position = new Vector3(x, 0, 0);
            g.AddComponent<Collider>();
            return g.AddComponent<Rigidbody>();
        }).ToArray();
        Frames(1);
        // One frame applies each force once as force times step, so velocity over step recovers
        // the force. That gives −0.3704 at x 3, −1 at 10, −2 at 40 and none on the probe tagged
        // Other.
        Assert.Equal(new[] { -0.3704f, -1, -2, 0 }, probes.Select(p => MathF.Round(p.velocity.x / Engine.step, 4)));
        Frames(3);
        var a = Find<attract>("Attractor");
        // The 8-bin average covers StartNode 0 through EndNode 7. The 30 below is forceConstant 10
        // times bassForcemutiply 3.
        Assert.Equal(a.Samples.Take(8).Average(), a.AverageBass, 5);
        Assert.Equal(30, a.forceConstantTemp);
        Assert.Equal(a.max / 2.3f, a.BassAmp);
        a.maxReset();
        Assert.Equal(0, a.max);
    }

    [Fact]
    public void ParticlesSpeedAndTurnWithTheMusicAndKeepTheirHeadingInSilence()
    {
        Play(20, Tone("a", 4));
        var p = GameObject.Find("Particle 12").transform;
        Assert.Equal(ahead, p.forward.ToString());
        Assert.Equal(p.GetComponent<kineticVelocity>().sampleAverage * 100, (p.GetComponent<Rigidbody>().velocity - p.forward).magnitude, 4);
        Frames(20);
        Assert.NotEqual(ahead, p.forward.ToString());
        Play(60, Tone("silence", 4, 0));
        Assert.Equal(ahead, Find<Rigidbody>("Particle 12").velocity.ToString());
        // In silence the velocity is the bare forward heading at particleVelocity 1. The z of 1.18
        // is 59 frames of 0.02 s at that speed.
        Assert.Equal(1.18f, Find<Transform>("Particle 12").position.z, 2);
    }

    [Fact]
    public void TrackButtonsStepThroughThePlaylistAndWrap()
    {
        Play(1, Tone("a", 4), Tone("b", 8), Tone("c", 16));
        var source = Find<AudioSource>("Sampler");
        // Select is lazy, so string.Concat runs the steps only after the left operand has read the
        // first clip name. The steps go from a to b, then c, wrap to a, then back to c.
        var played = new[] { 1, 1, 1, -1 }.Select(step => { source.Stop(); Find<musicChanger>("Sampler").NextMusic(step); return source.clip.name; });
        Assert.Equal("abcac", source.clip.name + string.Concat(played));
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void StartLoadsTheFilesAndRunsTheCommands()
    {
        Assert.Equal(1, Program.Main(new string[0]));
        var file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "b.wav");
        // One second of silent stereo float at 8000 Hz: 16000 values make 8000 sample frames.
        using (var w = new WaveFileWriter(file, WaveFormat.CreateIeeeFloatWaveFormat(8000, 2))) w.WriteSamples(new float[16000], 0, 16000);
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("next\n\n"));
        Assert.Equal(0, Program.Main(new[] { file }));
        // next restarts the single clip and the empty line runs 50 frames, so time reads 1.00 s.
        // At 8000 of 8000 samples the clip counts as no longer playing.
        Assert.Contains("clip b playing False at 1.00 s", output.ToString());
    }
}
