using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named screen elements, each a child GameObject with a GUITexture and a GUIText. Positions are
/// screen fractions from the centre (-0.5..0.5, -2 is off screen, z the depth); elements glide to
/// their target and, on Exit, back to where they were put before they are destroyed.
/// </summary>
public class GuiController : MonoBehaviour
{
	/// <summary>Half of the way left to the target is covered every HalfLife seconds.</summary>
	const float HalfLife = 0.08f;

	class Element
	{
		public GameObject Go;
		public GUITexture Image;
		public GUIText Text;
		public Vector3 Home, Pos, Target;
		public float ScaleX = 1f, ScaleY = 1f;
		public bool Ratio = true, Double, RealTime;
		public TextAnchor Anchor = TextAnchor.MiddleCenter;
	}

	Dictionary<string, Element> Elements = new Dictionary<string, Element>();
	List<Element> Exiting = new List<Element>();
	float LastRealTime;

	void Awake()
	{
		LastRealTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float realDelta = Time.realtimeSinceStartup - LastRealTime;
		LastRealTime = Time.realtimeSinceStartup;
		foreach (Element e in Elements.Values)
			Glide(e, realDelta);
		for (int i = Exiting.Count - 1; i >= 0; i--)
		{
			Element e = Exiting[i];
			if (!e.Go || Glide(e, realDelta))
			{
				if (e.Go)
					Destroy(e.Go);
				Exiting.RemoveAt(i);
			}
		}
	}

	/// <summary>Moves the element towards its target; true once it is there.</summary>
	bool Glide(Element e, float realDelta)
	{
		if (e.Pos == e.Target)
			return true;
		float dt = e.RealTime ? realDelta : Time.deltaTime;
		e.Pos = Vector3.Lerp(e.Pos, e.Target, 1f - Mathf.Pow(0.5f, dt / HalfLife));
		if ((e.Pos - e.Target).magnitude < 0.002f)
			e.Pos = e.Target;
		Place(e);
		return e.Pos == e.Target;
	}

	void Place(Element e)
	{
		if (e.Go)
			e.Go.transform.position = new Vector3(e.Pos.x + 0.5f, e.Pos.y + 0.5f, e.Pos.z);
	}

	Element Get(string name)
	{
		Element e;
		if (name != null && Elements.TryGetValue(name, out e) && e.Go)
			return e;
		return null;
	}

	/// <summary>Sizes the image from its texture and scale and sets it around the point by the anchor.</summary>
	void Inset(Element e)
	{
		Texture t = e.Image.texture;
		float w = 0f, h = 0f;
		if (t)
		{
			w = t.width * e.ScaleX * (e.Ratio ? Screen.width / 480f : 1f);
			h = t.height * e.ScaleY * (e.Ratio ? Screen.height / 320f : 1f);
		}
		int a = (int)e.Anchor;
		e.Image.pixelInset = new Rect(-w * (a % 3) * 0.5f, -h * (1f - (a / 3) * 0.5f), w, h);
	}

	public void CreateNew(string name)
	{
		Remove(name);
		Element e = new Element();
		e.Go = new GameObject(name);
		e.Go.transform.parent = transform;
		e.Image = (GUITexture)e.Go.AddComponent(typeof(GUITexture));
		e.Text = (GUIText)e.Go.AddComponent(typeof(GUIText));
		e.Home = e.Pos = e.Target = new Vector3(-2f, -2f, 0f);
		Place(e);
		Inset(e);
		Elements[name] = e;
	}

	public void Activate(string name, bool on)
	{
		Element e = Get(name);
		if (e != null) e.Go.active = on;
	}

	public void ImageActive(string name, bool on)
	{
		Element e = Get(name);
		if (e != null) e.Image.enabled = on;
	}

	public void TextActive(string name, bool on)
	{
		Element e = Get(name);
		if (e != null) e.Text.enabled = on;
	}

	public void SetImage(string name, string texture)
	{
		Element e = Get(name);
		if (e == null) return;
		e.Image.texture = Resources.Load(texture) as Texture2D;
		Inset(e);
	}

	public void SetScale(string name, float x, float y)
	{
		SetScale(name, x, y, true);
	}

	public void SetScale(string name, float x, float y, bool screenRatio)
	{
		Element e = Get(name);
		if (e == null) return;
		e.ScaleX = x;
		e.ScaleY = y;
		e.Ratio = screenRatio;
		Inset(e);
	}

	public void SetImageAnchor(string name, TextAnchor anchor)
	{
		Element e = Get(name);
		if (e == null) return;
		e.Anchor = anchor;
		Inset(e);
	}

	public void TextAlign(string name, TextAlignment alignment, TextAnchor anchor)
	{
		Element e = Get(name);
		if (e == null) return;
		e.Text.alignment = alignment;
		e.Text.anchor = anchor;
	}

	public void SetFont(string name, Font font)
	{
		Element e = Get(name);
		if (e != null) e.Text.font = font;
	}

	public void SetText(string name, string text)
	{
		Element e = Get(name);
		if (e != null) e.Text.text = text;
	}

	public void SetTextColour(string name, Color colour)
	{
		Element e = Get(name);
		if (e != null) e.Text.color = colour;
	}

	public void SetImageColour(string name, Color colour)
	{
		Element e = Get(name);
		if (e != null) e.Image.color = colour;
	}

	/// <summary>The offset is in screen fractions, like positions.</summary>
	public void SetTextOffset(string name, Vector2 offset)
	{
		Element e = Get(name);
		if (e != null) e.Text.pixelOffset = new Vector2(offset.x * Screen.width, offset.y * Screen.height);
	}

	/// <summary>Puts the element there now and keeps it there; Exit returns it to this point.</summary>
	public void SetPosition(string name, Vector3 position)
	{
		Element e = Get(name);
		if (e == null) return;
		e.Home = e.Pos = e.Target = position;
		Place(e);
	}

	public void SetTarget(string name, Vector3 target)
	{
		Element e = Get(name);
		if (e != null) e.Target = target;
	}

	/// <summary>The element glides in real time, so it moves while Time.timeScale is 0.</summary>
	public void UseRealTime(string name, bool on)
	{
		Element e = Get(name);
		if (e != null) e.RealTime = on;
	}

	public void DoubleCollision(string name, bool on)
	{
		Element e = Get(name);
		if (e != null) e.Double = on;
	}

	/// <summary>Glides back to where it was put, then is destroyed; the name is free at once.</summary>
	public void Exit(string name)
	{
		Element e = Get(name);
		if (e == null) return;
		Elements.Remove(name);
		e.Target = e.Home;
		Exiting.Add(e);
	}

	public void Remove(string name)
	{
		Element e = Get(name);
		if (e == null) return;
		Elements.Remove(name);
		Destroy(e.Go);
	}

	/// <summary>Whether the screen point (pixels) is on the element's image.</summary>
	public bool CheckForTap(string name, int x, int y)
	{
		Element e = Get(name);
		if (e == null || !e.Go.active || !e.Image.enabled || !e.Image.texture)
			return false;
		Rect r = e.Image.pixelInset;
		Vector3 p = e.Go.transform.position;
		r.x += p.x * Screen.width;
		r.y += p.y * Screen.height;
		if (e.Double)
			r = new Rect(r.x - r.width * 0.5f, r.y - r.height * 0.5f, r.width * 2f, r.height * 2f);
		return r.Contains(new Vector2(x, y));
	}
}
