// Unity's part: loads the music, builds the scene and runs its frames, a command a line.
using System;
using System.IO;
using System.Linq;
using NAudio.Wave;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// X positions of the particles Build places on the x-axis. Report uses the same list to find
    /// them again by the name "Particle " plus x.
    /// </summary>
    static readonly int[] particles = { 3, 12, 30 };

    public static int Main(string[] args)
    {
        // With no file arguments it prints the usage and returns 1 without building a scene.
        if (args.Length == 0)
        {
            Console.WriteLine("usage: example a.wav b.wav ..., then lines: next, prev, a frame count or empty (50)");
            return 1;
        }
        Build(args.Select(Load).ToArray());
        // One frame runs before anything else so that each script's Start has run before the gizmo
        // message and the first command.
        Engine.Frame();
        Find("Attractor").gameObject.SendMessage("OnDrawGizmosSelected");
        // Reads commands until input ends and prints a Report after each one, because Report sits
        // in the loop's step clause. next and prev step the playlist by +1 or −1, and an empty
        // line runs 50 frames. Any other line must parse as an int, and zero or less runs no
        // frame.
        for (string line; (line = Console.ReadLine()) != null; Report())
            if (line == "next" || line == "prev") Find("Sampler").GetComponent<musicChanger>().NextMusic(line == "next" ? 1 : -1);
            else for (int i = line == "" ? 50 : int.Parse(line); i > 0; i--) Engine.Frame();
        return 0;
    }

    static AudioClip Load(string path)
    {
        // The reader's SampleCount counts frames, so frames times channels floats hold the whole
        // interleaved file. A 1 s stereo file at 8000 Hz gives 16000 floats and a clip of 8000
        // samples.
        using var reader = new WaveFileReader(path);
        var f = reader.WaveFormat;
        var data = new float[reader.SampleCount * f.Channels];
        reader.ToSampleProvider().Read(data);
        var clip = AudioClip.Create(Path.GetFileNameWithoutExtension(path), data.Length / f.Channels, f.Channels, f.SampleRate, false);
        clip.SetData(data, 0);
        return clip;
    }

    static T Add<T>(string name, Vector3 position = default, string tag = "Untagged") where T : Component
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = position;
        return g.AddComponent<T>();
    }

    // The scene, as its inspector would set it.
    public static void Build(AudioClip[] clips)
    {
        // Clearing the engine first lets Build run again for a fresh scene, as the tests do.
        Engine.LoadScene();
        var sampler = Add<sampleScript>("Sampler", tag: "S").gameObject;
        sampler.AddComponent<musicChanger>().clips = clips;
        var ring = Add<spawnCubes>("Ring");
        (ring.sampler, ring.cubeObj, ring.SizeChange) = (sampler, new GameObject("Cube"), true);
        var bar = Add<SoundBarComponent>("Bar");
        (bar.Sampl_Range_Stop, bar.ScaleFactor, bar.Max_Amplitude, bar.Smothness) = (32, 100, 20, 0.5f);
        var cam = Add<CamMoveAudio>("Main Camera", new Vector3(0, 20, -80));
        (cam.Sampl_Range_Stop, cam.ScaleFactor, cam.Max_Amplitude, cam.Smothness) = (32, 100, 10, 0.5f);
        var a = Add<attract>("Attractor");
        (a.pullRadius, a.lessPullRegion, a.forceConstant, a.StartNode, a.EndNode) = (20, 5, 10, 0, 7);
        (a.TagName, a.AutoCaliberate, a.bassForcemutiply, a.ForceOutRange) = ("Particle", true, 3, 2);
        foreach (var x in particles)
        {
            var k = Add<kineticVelocity>("Particle " + x, new Vector3(x, 0, 0), "Particle");
            k.gameObject.AddComponent<Rigidbody>();
            k.gameObject.AddComponent<Collider>();
            (k.particleVelocity, k.ChangeTime, k.ChangeAmp, k.ChangeVelocity, k.RandomAngle) = (1, 0.5f, 0.01f, 1, 360);
        }
    }

    /// <summary>
    /// A name with no object makes GameObject.Find return null, so reading .transform then throws.
    /// </summary>
    static Transform Find(string name) => GameObject.Find(name).transform;

    static void Report()
    {
        var s = Find("Sampler").GetComponent<sampleScript>();
        var source = s.GetComponent<AudioSource>();
        var a = Find("Attractor").GetComponent<attract>();
        // Array.IndexOf picks the first bin that holds the maximum. The cube named with that bin
        // number is read below.
        int k = Array.IndexOf(s._samples, s._samples.Max());
        Console.WriteLine($"clip {source.clip.name} playing {source.isPlaying} at {source.time:F2} s; loudest bin {k}: {s._samples[k]:F4}, MaxValues[0] {s.MaxValues[0]:F4}, index[0] {s.index[0]}\ncube height {Find(k + " Sample").localScale.y:F2}, bar height {Find("Bar").localScale.y:F2}, camera x {Find("Main Camera").position.x:F2}\nattractor AverageBass {a.AverageBass:F4}, BassAmp {a.BassAmp:F4}, forceConstantTemp {a.forceConstantTemp}");
        foreach (var p in particles.Select(x => Find("Particle " + x)))
            Console.WriteLine($"{p.gameObject.name} at {p.position}, velocity {p.GetComponent<Rigidbody>().velocity}, forward {p.forward}");
    }
}
