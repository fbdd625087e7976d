/*
 * Plays one explosion at a given spot. StartBroom is not involved: StartBoom turns on particles,
 * sound and glow and sets Active, and after life seconds Finished turns emission and glow off and
 * clears Active.
 */
using UnityEngine;

public class Boom : MonoBehaviour {

	public BangController Controller;
	
	public AudioSource sfx;
	public ParticleEmitter Emitter;
	public GlowBoom  Glow;
	
	public bool Active;
	
	
	
	 Transform MyTransform;

	void Start () {
		MyTransform = transform;
		Emitter.emit = false;
	}
	
	public void StartBoom(Vector3 Pos, float life){
		Active = true;
		MyTransform.position = Pos;
		Emitter.emit = true;
		sfx.Play();
		Glow.SetActive(true);
		Invoke("Finished",life);
	}
	
	void Finished(){
		Glow.SetActive(false);
		Emitter.emit = false;
		Active = false;
	}
}
