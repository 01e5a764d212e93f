/*
 * Tests the music chooser and the sphere by running them on the stub's simulated clock and
 * searching what they print. xUnit makes a new instance per test, so each test writes to its own
 * StringWriter, but the clock keeps advancing across tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ScriptTests
{
    StringWriter output = new StringWriter();

    public ScriptTests()
    {
        Console.SetOut(output);
    }

    [Fact]
    public void MusicFadesInAndChangesTrack()
    {
        AudioTrackChooser music = null;
        // Play(0) runs Start with no frames, and up to 40 fresh choosers are tried until one
        // starts on track1, which the later steps assume.
        for (int i = 0; i < 40 && music?.currentTrack != AudioTrackChooser.TrackSelection.track1; i++)
        {
            music = Scene.Music(12, 12, 12);
            MonoBehaviour.Play(0, music);
        }
        Assert.Equal(AudioTrackChooser.TrackSelection.track1, music.currentTrack);
        Assert.True(music.MainAudioClip_Track2.loaded && music.MiscAudioClips_Track3[2].loaded);
        Assert.Contains("Main0 plays main", output.ToString());
        // Each call adds its own frames, 150 here, so these checks fall at 2.5, 7.1 and 12.5 s
        // after Start.
        MonoBehaviour.Play(2.5f, music);
        Assert.Equal(0.5f, music.MainSources[0].volume, 0.01f);
        MonoBehaviour.Play(4.6f, music);
        Assert.InRange(music.MainSources[1].volume, 0.001f, 0.1f);
        Assert.InRange(music.MainSources[0].volume, 0.9f, 0.999f);
        MonoBehaviour.Play(5.4f, music);
        Assert.Contains("Fading out source 0\nFading in source 1\nMain1 plays main", output.ToString());
        Assert.Equal(0, music.MainSources[0].volume);
        Assert.Equal(1, music.MainSources[1].volume);
    }

    [Fact]
    public void ClipShorterThanFadeTimeIsFollowedAfterOneSecond()
    {
        AudioTrackChooser music = Scene.Music(2, 2, 2);
        MonoBehaviour.Play(0.9f, music);
        Assert.DoesNotContain("Main1 plays", output.ToString());
        MonoBehaviour.Play(0.2f, music);
        Assert.Contains("Main1 plays", output.ToString());
        MonoBehaviour.Play(60, music);
        // The dot matches the track digit, as in "plays main2", so no main track may play twice in
        // a row.
        string[] tracks = Regex.Matches(output.ToString(), "plays main.").Select(match => match.Value).ToArray();
        for (int i = 1; i < tracks.Length; i++)
        {
            Assert.NotEqual(tracks[i - 1], tracks[i]);
        }
    }

    [Fact]
    public void AmbientClipOfCurrentTrackPlaysEvery15To44Seconds()
    {
        AudioTrackChooser music = Scene.Music(100, 100, 100);
        MonoBehaviour.Play(14.9f, music);
        Assert.DoesNotContain("Misc plays", output.ToString());
        MonoBehaviour.Play(30.2f, music);
        // The enum name, such as track1, begins every misc clip name of that track; by now 45.1 s
        // have passed.
        Assert.Contains($"Misc plays {music.currentTrack} ", output.ToString());
    }

    [Fact]
    public void SphereSwaysAroundY()
    {
        SpinSphere sphere = new SpinSphere();
        sphere.transform.eulerAngles = new Vector3(1, 0, 3);
        MonoBehaviour.Play(3, sphere);
        // The clock is shared with earlier tests, so the expected angle uses its absolute value,
        // not the 3 s just played.
        double t = Time.realtimeSinceStartupAsDouble;
        Assert.Equal(360 * Math.Sin(Math.PI * t / 20), sphere.transform.eulerAngles.y, 0.001);
        Assert.Equal(1, sphere.transform.eulerAngles.x);
        Assert.Equal(3, sphere.transform.eulerAngles.z);
    }
}
