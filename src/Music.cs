/*
 * Plays one background track at a time and survives scene loads. It switches tracks by tweening
 * the volume to zero over 4 seconds, then loading the requested clip from Resources and fading it
 * up over the caller's time. A coroutine loops the track by replaying the clip after each clip
 * length. WantTrack holds a request until the delayed FadeUpMusic makes it CurrentPlaying.
 */
using System.Collections;
using UnityEngine;

public class Music : MonoBehaviour {

    public enum _MusicTracks
    {
        Title = 0,

        Game1,
        Game2,
        Game3,

        Stealth,
        Villian,

        Dead,
        WellDone,

        NONE
    }
	
    public AudioSource MusicSource;
    public GameObject[] Tracks;

    _MusicTracks CurrentPlaying = _MusicTracks.NONE;
    _MusicTracks WantTrack = _MusicTracks.NONE;

    Interface GCinterface;		

    float FadeUpTime;


	
	void OnApplicationPause(bool closed)
    {
        if(closed)
        {
        }
        else
        {
        }
    }

    void Awake()
    {
        GameObject.DontDestroyOnLoad(this);        
    }

    void Start()
    {
        GameObject GCI = GameObject.FindWithTag("Interface");
        GCinterface = (Interface)GCI.GetComponent(typeof(Interface));

        Messenger.AddListener("pause", pause);
        Messenger.AddListener("unpause", unpause);
        MusicSource.volume = 0.0f;
        // The volume starts at zero so the title track fades in over 5 seconds.
        StartMusic(_MusicTracks.Title, 5.0f);
    }

    /// <summary>
    /// CurrentPlaying changes only in FadeUpMusic. During the fade-down, a request for the old
    /// track is therefore ignored, and the pending track still starts.
    /// </summary>
    public void StartMusic(_MusicTracks Track,float _FadeUpTime)
    {
        //don't start the same track
        if( Track == CurrentPlaying)
            return;

        //if no track playing at current time start new track
        if (CurrentPlaying == _MusicTracks.NONE)
        {
            WantTrack = Track;
            CurrentPlaying = Track;
            FadeUpTime = _FadeUpTime;
            FadeUpMusic();
        }
        else
        {
            //fade down until complete, then start new track
            WantTrack = Track;
            FadeUpTime = _FadeUpTime;
            // The Invoke delay is 0.1 seconds longer than the 4-second fade-out, so the clip is
            // swapped after the fade ends.
            iTween.AudioTo(gameObject, 0.0f, 1.0f, 4.0f);
            Invoke("FadeUpMusic", 4.1f);
        }
        
        
    }

    void FadeUpMusic()
    {
        // Stops the previous loop, whose wait is timed to the old clip's length, so it cannot
        // restart the new clip early.
        StopCoroutine("WaitForTrack");

        CurrentPlaying = WantTrack;

        // The enum value indexes Tracks, and only the name of that entry is used, to load the clip
        // from Resources/music. Tracks must therefore follow the order of _MusicTracks.
        MusicSource.clip = (AudioClip)Resources.Load("music/" + Tracks[(int)WantTrack].name);

        MusicSource.Play();
        iTween.AudioTo(gameObject, Interface.instance.MusicVolume, 1.0f, FadeUpTime);

        //wait for clip duration and repeat the track manually
        StartCoroutine("WaitForTrack");
    }

    IEnumerator WaitForTrack()
    {
        // Restarts the clip after each play of its length, until another track stops this.
        while (true)
        {
            yield return new WaitForSeconds(MusicSource.clip.length);
            MusicSource.Play();
        }
    }

    void pause()
    {
    }

    void unpause()
    {
    }

    public void SetMusicVolume()
    {
        MusicSource.volume = Interface.instance.MusicVolume;
    }
}
