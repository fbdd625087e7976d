/*
 * Plays five fixed beep sounds, each at full volume and at either normal or a given pitch, and
 * keeps the object alive across scene loads.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
	
	public AudioSource Beep1;
	public AudioSource Beep2;
	public AudioSource Beep3;
	public AudioSource Beep4;
	public AudioSource Beep5;
	
	
	
	private Interface GCinterface;
	
	/// <summary>
	/// Each no-argument overload resets pitch to 1, because a previous pitched call leaves the
	/// source's pitch changed.
	/// </summary>
	public void PlayBeep1() {
		Beep1.pitch 	= 1.0f;
		Beep1.volume 	= 1.0f;
		Beep1.Play();
	}
	
	public void PlayBeep1(float _pitch) {
		Beep1.pitch 	= _pitch;
		Beep1.volume 	= 1.0f;
		Beep1.Play();
	}
	
	
	
	public void PlayBeep2() {
		Beep2.pitch 	= 1.0f;
		Beep2.volume 	= 1.0f;
		Beep2.Play();
	}
	
	public void PlayBeep2(float _pitch) {
		Beep2.pitch 	= _pitch;
		Beep2.volume 	= 1.0f;
		Beep2.Play();
	}
	
	
	
	public void PlayBeep3() {
		Beep3.pitch 	= 1.0f;
		Beep3.volume 	= 1.0f;
		Beep3.Play();
	}
	
	public void PlayBeep3(float _pitch) {
		Beep3.pitch 	= _pitch;
		Beep3.volume 	= 1.0f;
		Beep3.Play();
	}
	
	
	
	public void PlayBeep4() {
		Beep4.pitch 	= 1.0f;
		Beep4.volume 	= 1.0f;
		Beep4.Play();
	}
	
	public void PlayBeep4(float _pitch) {
		Beep4.pitch 	= _pitch;
		Beep4.volume 	= 1.0f;
		Beep4.Play();
	}
	
	
	
	public void PlayBeep5() {
		Beep5.pitch 	= 1.0f;
		Beep5.volume 	= 1.0f;
		Beep5.Play();
	}
	
	public void PlayBeep5(float _pitch) {
		Beep5.pitch 	= _pitch;
		Beep5.volume 	= 1.0f;
		Beep5.Play();
	}
	
	
	void	Awake()
	{
		DontDestroyOnLoad(this);	
	}
	
	// Use this for initialization
	void Start ()
	{
		// Get the big boss
		GameObject gameobj = GameObject.FindWithTag("Interface");
		GCinterface = (Interface)gameobj.GetComponent(typeof(Interface));
		
		// Subscribes to the global pause and unpause events; both handlers currently do nothing.
		Messenger.AddListener("pause",pause);
		Messenger.AddListener("unpause",unpause);

	}
	//----------------------------------------------------------------

	void	pause()
	{
	}
	void	unpause()
	{
	}

	public void SetMusicVolume()
	{
		
		
		
		
	}
	
	
}
