/*
 * Runs the sphere and the music chooser together on the simulated clock for as many seconds as the
 * first command-line argument gives. After each second it prints the sphere's Y angle and both
 * main source volumes. Scene builds the chooser from two main sources, one misc source, three main
 * clips and one to three misc clips per track.
 */
using System.Collections.Generic;
using UnityEngine;

SpinSphere sphere = new SpinSphere();
AudioTrackChooser music = Scene.Music(30, 40, 50);
// The argument is parsed again on each pass; a missing one throws IndexOutOfRangeException and a
// non-number throws FormatException.
for (int second = 1; second <= int.Parse(args[0]); second++)
{
    // One second is 60 frames at the fixed 1/60 s step, and Start runs only on the first call for
    // each behaviour.
    MonoBehaviour.Play(1, sphere, music);
    System.Console.WriteLine($"{second} s: sphere Y {sphere.transform.eulerAngles.y:F2}, volumes {music.MainSources[0].volume:F2} {music.MainSources[1].volume:F2}");
}

public static class Scene
{
    public static AudioTrackChooser Music(float length1, float length2, float length3)
    {
        return new AudioTrackChooser
        {
            MainSources = new[] { new AudioSource { name = "Main0" }, new AudioSource { name = "Main1" } },
            MiscSource = new AudioSource { name = "Misc" },
            MainAudioClip_Track1 = new AudioClip { name = "main1", length = length1 },
            MainAudioClip_Track2 = new AudioClip { name = "main2", length = length2 },
            MainAudioClip_Track3 = new AudioClip { name = "main3", length = length3 },
            MiscAudioClips_Track1 = Clips("track1 birds"),
            MiscAudioClips_Track2 = Clips("track2 wind", "track2 rain"),
            MiscAudioClips_Track3 = Clips("track3 bell", "track3 steps", "track3 owl"),
        };
    }

    static List<AudioClip> Clips(params string[] names)
    {
        return new List<string>(names).ConvertAll(name => new AudioClip { name = name });
    }
}
