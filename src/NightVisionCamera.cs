using UnityEngine;

/// <summary>
/// Passes this camera's pre-render and post-render callbacks to listeners through Messenger.
/// </summary>
public class NightVisionCamera : MonoBehaviour 
{
	// We need an instance of our Shader running in this script
	public Shader VertexCol;

	void Start () 
    {
	}
	
	void Update () 
    {
	}
	
	void OnPreRender () 
    {
        Messenger.Broadcast("NVOnPreRender");
    }

    void OnPostRender()
    {
        Messenger.Broadcast("NVOnPostRender");
    }
}
