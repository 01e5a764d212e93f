/*
 * Plays an endless music loop that picks one of three main clips at random and crossfades between
 * two main audio sources. After the first pick, the same clip never plays twice in a row. Start
 * loads every clip, then runs two independent coroutines. The first plays a main clip and hands
 * over to the other source FadeTime seconds before the clip ends. The second plays a random extra
 * clip, from the list matching currentTrack, every 15 to 44 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioTrackChooser : MonoBehaviour
{
    /// <summary>
    /// Only indices 0 and 1 are used, so at least two sources must be assigned.
    /// </summary>
    public AudioSource[] MainSources;
    public AudioSource MiscSource;

    public AudioClip MainAudioClip_Track1;
    public AudioClip MainAudioClip_Track2;
    public AudioClip MainAudioClip_Track3;

    public List<AudioClip> MiscAudioClips_Track1;
    public List<AudioClip> MiscAudioClips_Track2;
    public List<AudioClip> MiscAudioClips_Track3;

    public TrackSelection currentTrack;
    /// <summary>
    /// Index of the source that is fading in and playing the current clip; it alternates 0, 1, 0,
    /// and so on.
    /// </summary>
    private int curSource = 0;
    public float FadeTime = 5;
    /// <summary>
    /// Skips the fade-out and the no-repeat check on the first pass only; PlayRandomTrack clears
    /// it.
    /// </summary>
    private bool isFirstTrack = true;

    public enum TrackSelection
    {
        track1,
        track2,
        track3
    }


    void Start()
    {
        PreloadAudio();
        StartCoroutine(PlayMainTrackCoroutine());
        StartCoroutine(PlayMiscTrackCoroutine());
    }

    private void PlayTrack(TrackSelection selection)
    {
        switch (selection)
        {
            case TrackSelection.track1:
                currentTrack = TrackSelection.track1;
                MainSources[curSource].PlayOneShot(MainAudioClip_Track1);
                break;
            case TrackSelection.track2:
                currentTrack = TrackSelection.track2;
                MainSources[curSource].PlayOneShot(MainAudioClip_Track2);
                break;
            case TrackSelection.track3:
                currentTrack = TrackSelection.track3;
                MainSources[curSource].PlayOneShot(MainAudioClip_Track3);
                break;
        }
    }

    private void PlayRandomTrack()
    {
        // The integer Random.Range excludes its maximum, so this yields 0, 1 or 2, one per enum
        // value.
        int track = Random.Range(0, (int)TrackSelection.track3 + 1);
        if (!isFirstTrack)
        {
            // Rerolls until the pick differs from the clip just played.
            while ((TrackSelection)track == currentTrack)
            {
                track = Random.Range(0, (int)TrackSelection.track3 + 1);
            }
        }
        isFirstTrack = false;
        PlayTrack((TrackSelection)track);
    }

    IEnumerator PlayMainTrackCoroutine()
    {
        while (true)
        {
            if (!isFirstTrack)
            {
                // The argument is read before curSource changes, so the old source fades out while
                // the new one fades in over the same FadeTime.
                StartCoroutine(FadeOut(delay: 0.0f, curSource));
                curSource = (curSource + 1) % 2;
                MainSources[curSource].volume = 0.0f;
                StartCoroutine(FadeIn(curSource));
            }
            else
            {
                MainSources[curSource].volume = 0.0f;
                StartCoroutine(FadeIn(curSource));
            }
            PlayRandomTrack();
            Debug.Log($"Track: {currentTrack} | Time: {GetCurrentClipLength()}s | Source: {curSource}");
            // For example, a 120 s clip with FadeTime 5 waits 115 s, so the next clip overlaps the
            // last 5 s. The floor of 1 second stops very short clips from looping every frame.
            yield return new WaitForSeconds(Mathf.Max(1,GetCurrentClipLength() - FadeTime));
        }
    }

    IEnumerator PlayMiscTrackCoroutine()
    {
        while (true)
        {
            // Integer overload, so the wait is a whole number of seconds from 15 to 44.
            yield return new WaitForSeconds(Random.Range(15, 45));
            switch (currentTrack)
            {
                case TrackSelection.track1:
                    // Each list must hold at least one clip for the index to be valid.
                    MiscSource.PlayOneShot(MiscAudioClips_Track1[Random.Range(0, MiscAudioClips_Track1.Count)]);
                    break;
                case TrackSelection.track2:
                    MiscSource.PlayOneShot(MiscAudioClips_Track2[Random.Range(0, MiscAudioClips_Track2.Count)]);
                    break;
                case TrackSelection.track3:
                    MiscSource.PlayOneShot(MiscAudioClips_Track3[Random.Range(0, MiscAudioClips_Track3.Count)]);
                    break;
            }
        }
    }
    IEnumerator FadeOut(float delay, int sourceSelection)
    {
        Debug.Log($"Fading out source {sourceSelection}");
        //wait for the delay
        yield return new WaitForSeconds(delay);
        float timeElapsed = 0f;
        while (MainSources[sourceSelection].volume > 0)
        {
            // Lerp clamps its factor, so the volume reaches exactly 0 once timeElapsed passes
            // FadeTime, which ends the loop. It always starts from full volume.
            MainSources[sourceSelection].volume = Mathf.Lerp(1f, 0f, timeElapsed / FadeTime);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator FadeIn(int sourceSelection)
    {
        Debug.Log($"Fading in source {sourceSelection}");
        float timeElapsed = 0f;
        while (MainSources[sourceSelection].volume < 1)
        {
            // Volume reaches exactly 1 after FadeTime seconds, which ends the loop.
            MainSources[sourceSelection].volume = Mathf.Lerp(0, 1, timeElapsed / FadeTime);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
    }

    private float GetCurrentClipLength()
    {
        switch (currentTrack)
        {
            case TrackSelection.track1:
                return MainAudioClip_Track1.length;
            case TrackSelection.track2:
                return MainAudioClip_Track2.length;
            case TrackSelection.track3:
                return MainAudioClip_Track3.length;
            default:
                // If this value were returned, the wait above would fall back to its 1-second
                // floor.
                return -1;
        }
    }

    void PreloadAudio()
    {
        // Requests the audio data of every main and extra clip before either coroutine starts
        // playing them.
        MainAudioClip_Track1.LoadAudioData();
        MainAudioClip_Track2.LoadAudioData();
        MainAudioClip_Track3.LoadAudioData();
        foreach(AudioClip clip in MiscAudioClips_Track1)
        {
            clip.LoadAudioData();
        }
        foreach (AudioClip clip in MiscAudioClips_Track2)
        {
            clip.LoadAudioData();
        }
        foreach (AudioClip clip in MiscAudioClips_Track3)
        {
            clip.LoadAudioData();
        }
    }
}
