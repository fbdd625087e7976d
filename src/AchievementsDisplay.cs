using UnityEngine;


/// <summary>
/// Holds the two text lines of one achievement entry.
/// </summary>
public class AchievementsDisplay : MonoBehaviour
{
	public GUIText MainText;
	public GUIText SubText;
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public void SetInfo(string maintext,string subtext)
	{
		MainText.text = maintext;
		SubText.text = subtext;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
