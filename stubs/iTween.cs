// Plain stand-in for the iTween tweening add-on: MoveTo, ColorTo and AudioTo, moved linearly frame by frame.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Added to the object it tweens. It runs one move, one colour and one audio tween at a time: a new
/// tween of a kind replaces the running one of that kind. A tween starts from the value the object
/// has on its first Update and moves linearly in scaled time (it stands still while timeScale is 0),
/// the first Update already taking one frame's step; it ends exactly on the target.
/// </summary>
public class iTween : MonoBehaviour
{
	class Tween
	{
		public float time, elapsed;
		public bool started, local;
		public Vector3 fromV, toV;
		public Color fromC, toC;
	}

	Tween move, colour, sound;

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Get(target).move = new Tween { toV = position, time = time };
	}

	/// <summary>Reads "position" (Vector3), "time" (seconds) and "islocal" (bool, default false).</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Get(target).move = new Tween
		{
			toV = (Vector3)args["position"],
			time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f,
			local = args.Contains("islocal") && (bool)args["islocal"]
		};
	}

	/// <summary>Tweens the colour of the object's GUITexture, else its GUIText, else its renderer's material.</summary>
	public static void ColorTo(GameObject target, Color color, float time)
	{
		Get(target).colour = new Tween { toC = color, time = time };
	}

	/// <summary>Tweens the volume and pitch of the object's AudioSource.</summary>
	public static void AudioTo(GameObject target, float volume, float pitch, float time)
	{
		Get(target).sound = new Tween { toV = new Vector3(volume, pitch, 0f), time = time };
	}

	static iTween Get(GameObject target)
	{
		iTween t = (iTween)target.GetComponent(typeof(iTween));
		if (t == null) t = (iTween)target.AddComponent(typeof(iTween));
		return t;
	}

	void Update()
	{
		if (Step(move))
		{
			if (!move.started) { move.fromV = move.local ? transform.localPosition : transform.position; move.started = true; }
			Vector3 p = Vector3.Lerp(move.fromV, move.toV, Fraction(move));
			if (move.local) transform.localPosition = p; else transform.position = p;
			if (Fraction(move) >= 1f) move = null;
		}
		if (Step(colour))
		{
			if (!colour.started) { colour.fromC = GetColour(); colour.started = true; }
			SetColour(Color.Lerp(colour.fromC, colour.toC, Fraction(colour)));
			if (Fraction(colour) >= 1f) colour = null;
		}
		if (Step(sound))
		{
			AudioSource source = (AudioSource)GetComponent(typeof(AudioSource));
			if (source == null) { sound = null; return; }
			if (!sound.started) { sound.fromV = new Vector3(source.volume, source.pitch, 0f); sound.started = true; }
			Vector3 v = Vector3.Lerp(sound.fromV, sound.toV, Fraction(sound));
			source.volume = v.x;
			source.pitch = v.y;
			if (Fraction(sound) >= 1f) sound = null;
		}
	}

	static bool Step(Tween t)
	{
		if (t == null) return false;
		t.elapsed += Time.deltaTime;
		return true;
	}

	static float Fraction(Tween t)
	{
		return t.time <= 0f ? 1f : Mathf.Clamp01(t.elapsed / t.time);
	}

	Color GetColour()
	{
		if (guiTexture != null) return guiTexture.color;
		if (guiText != null) return guiText.color;
		if (renderer != null) return renderer.material.color;
		return Color.white;
	}

	void SetColour(Color c)
	{
		if (guiTexture != null) guiTexture.color = c;
		else if (guiText != null) guiText.color = c;
		else if (renderer != null) renderer.material.color = c;
	}
}
