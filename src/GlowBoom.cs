using UnityEngine;

/// <summary>
/// The glow of a pooled explosion: Boom shows it while the blast lasts and hides it after.
/// </summary>
public class GlowBoom : MonoBehaviour
{
	public void SetActive(bool active)
	{
		renderer.enabled = active;
	}
}
