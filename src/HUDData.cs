using UnityEngine;

/// <summary>
/// In-game HUD: the player's health, cannon and missiles (film left in SpyMode) while UpdateData
/// says so, and the centre message sent with HudMessage.
/// </summary>
public class HUDData : MonoBehaviour
{
	public static HUDData instance;

	/// <summary>Set by the photo recon level: the cannon button works the camera, so film is shown.</summary>
	public bool SpyMode = false;

	GUIText Data;
	GUIText Message;
	CameraPod Pod;
	bool Shown = false;

	void Awake()
	{
		instance = this;
		Data = NewText("HudData", new Vector3(0.02f, 0.96f, 0f), TextAnchor.UpperLeft);
		Message = NewText("HudMessage", new Vector3(0.5f, 0.65f, 0f), TextAnchor.MiddleCenter);
	}

	GUIText NewText(string name, Vector3 position, TextAnchor anchor)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = transform;
		go.transform.position = position;
		GUIText t = (GUIText)go.AddComponent(typeof(GUIText));
		t.anchor = anchor;
		t.alignment = TextAlignment.Left;
		t.text = string.Empty;
		return t;
	}

	void OnEnable()
	{
		Messenger<bool>.AddListener("UpdateData", UpdateData);
		Messenger<string>.AddListener("HudMessage", HudMessage);
	}

	void OnDisable()
	{
		Messenger<bool>.RemoveListener("UpdateData", UpdateData);
		Messenger<string>.RemoveListener("HudMessage", HudMessage);
	}

	void UpdateData(bool show)
	{
		Shown = show;
		Refresh();
	}

	void HudMessage(string text)
	{
		Message.text = text;
	}

	void Update()
	{
		Refresh();
	}

	void Refresh()
	{
		Aircraft player = GameController.instance ? GameController.instance.PlayerAircraft : null;
		Data.enabled = Shown && player;
		if (!Data.enabled)
			return;
		string weapons = "Cannon " + player.Cannon + "\nMissiles " + player.Missiles;
		if (SpyMode)
		{
			if (!Pod)
				Pod = (CameraPod)FindObjectOfType(typeof(CameraPod));
			weapons = "Film " + (Pod ? Mathf.CeilToInt(Pod.Film) : 0);
		}
		Data.text = "Health " + Mathf.Max(0, Mathf.CeilToInt(player.Health * 100f)) + "%\n" + weapons;
	}
}
