using UnityEngine;

public class NightVision : MonoBehaviour {
	
	Shader DefaultShader;						//store original shader
	Shader NewShader;							//and reference to new shader
	Material MyMaterial;						//Material for modification
	
	// Use this for initialization
	void Start () {
		DefaultShader = gameObject.renderer.material.shader;
		NewShader = Shader.Find("Mobile/Vertex Colored");
		MyMaterial = gameObject.renderer.material;
	}
	
	// Subscribed on each enable, as OnDisable removes both.
	void OnEnable(){
		Messenger.AddListener("NVOnPreRender", NVOnPreRender);
		Messenger.AddListener("NVOnPostRender", NVOnPostRender);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnDisable(){
		Messenger.RemoveListener("NVOnPreRender", NVOnPreRender);
		Messenger.RemoveListener("NVOnPostRender", NVOnPostRender);
	}
	
	void NVOnPreRender(){
		MyMaterial.shader = NewShader;
	}
	
	void NVOnPostRender(){
		// Restores the shader read in Start, so the normal look returns once the night-vision view
		// has rendered.
		MyMaterial.shader = DefaultShader;
		
	}
}
