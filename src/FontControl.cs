using UnityEngine;

/// <summary>
/// Maps each menu font to its double-size twin (same index in FontsX2) for the iPhone4 and iPad
/// screens.
/// </summary>
public class FontControl : MonoBehaviour
{
	public static FontControl instance;
	public Font[] Fonts = new Font[0];
	public Font[] FontsX2 = new Font[0];

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The twin of f on the larger screens; f itself on the plain phone, or when f has no twin.
	/// </summary>
	public Font GetFont(Font f)
	{
		if (f == null || Interface.instance.ScreenResolution == Interface._ScreenResolution.iPhone)
			return f;
		for (int i = 0; i < Fonts.Length && i < FontsX2.Length; i++)
		{
			if (Fonts[i] == f && FontsX2[i] != null)
				return FontsX2[i];
		}
		return f;
	}
}
