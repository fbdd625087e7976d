// Plain stand-in for the SpriteManager 2 add-on: PackedSprite and Sprite keep their state; nothing is drawn.
using UnityEngine;

/// <summary>What both sprite kinds share: shown or hidden, colour, size, offset and the animation asked for.</summary>
public abstract class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;
	public Color color = Color.white;
	public Vector3 offset;
	public bool hidden;
	/// <summary>The last animation asked for by index (-1 none) or by name (null none).</summary>
	public int animIndex = -1;
	public string animName;

	/// <summary>Hides (true) or shows (false) the sprite by turning its renderer off or on.</summary>
	public void Hide(bool hide)
	{
		hidden = hide;
		if (renderer != null) renderer.enabled = !hide;
	}

	public void SetColor(Color c) { color = c; }
	public void SetSize(float w, float h) { width = w; height = h; }
	public void SetOffset(Vector3 o) { offset = o; }
	public void DoAnim(int index) { animIndex = index; animName = null; }
	public void DoAnim(string name) { animName = name; animIndex = -1; }
}

/// <summary>A sprite whose frames come from a packed atlas.</summary>
public class PackedSprite : SpriteRoot
{
}

/// <summary>A sprite drawn from a plain texture.</summary>
public class Sprite : SpriteRoot
{
}
