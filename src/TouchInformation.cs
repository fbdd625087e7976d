using UnityEngine;

/// <summary>
/// One touch as Interface broadcasts it: where it is in pixels from the bottom left, and which
/// finger it is.
/// </summary>
public class TouchInformation
{
	public Vector2 Position;
	public int TouchNumber;
}
