/*
 * Draws a mesh's triangle edges as GL lines over a fading mesh tint. Nothing happens until Init is
 * called, because Start is empty. FadeToWireFrame sets the direction, and Update moves FadeTime
 * between 0 and 1, which sets both the line alpha and the mesh colour. OnRenderObject draws only
 * for MainCamera.
 */
using UnityEngine;

[AddComponentMenu("WireFrame")]
public class WireFrame : MonoBehaviour 
{
	Vector3[] lines;
	public Camera MainCamera;
	public Color lineColor = new Color(0.25f, 0.3f, 1.0f, 0.5f);
	Material lineMaterial;
	MeshRenderer meshRen;
	Color CurrentLineColor;
	Color CurrentMaterialColor;

	bool InitDone;
	bool ToWireFrame;
	float FadeTime;


	// Use this for initialization
	void Start() 
	{
	
	}

	public void Init()
	{
		meshRen = GetComponent<MeshRenderer>();
		if (!meshRen)
		meshRen = (MeshRenderer)gameObject.AddComponent("MeshRenderer");

		lineMaterial = new Material( "Shader \"Lines/Colored Blended\" { SubShader { Pass { Blend SrcAlpha OneMinusSrcAlpha BindChannels { Bind \"Color\",color } ZWrite On Cull Front Fog { Mode Off } } } }");
		lineMaterial.hideFlags = HideFlags.HideAndDontSave;
		lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;

		MeshFilter meshFilter = GetComponent<MeshFilter>();
		Mesh mesh = meshFilter.sharedMesh;
		Vector3[] vertices = mesh.vertices;
		int[] triangles = mesh.triangles;
		// Holds three corners per triangle, copied in mesh index order.
		lines = new Vector3[triangles.Length];
		int l = 0;
		for (int i=0; i < triangles.Length / 3; i++) {
			lines[l++] = vertices[triangles[i*3+0]];
			lines[l++] = vertices[triangles[i*3+1]];
			lines[l++] = vertices[triangles[i*3+2]];
		}		


		CurrentLineColor = lineColor;
		CurrentMaterialColor = meshRen.material.color;		
		InitDone = true;
	}

	public void SetCamera(Camera wirecam)
	{
		MainCamera = wirecam;
	}

	// Update is called once per frame
	void Update () 
	{
		if(!InitDone)
		{
			return;
		}

		if(ToWireFrame)
		{
			// Dividing by 4 makes a full fade in either direction take four seconds.
			FadeTime += Time.deltaTime / 4.0f;
		}
		else
		{
			FadeTime -= Time.deltaTime / 4.0f;
		}

		FadeTime = Mathf.Clamp01(FadeTime);
		// The tint goes from gray at 0 to black at 1, and is applied in OnRenderObject.
		CurrentMaterialColor = Color.Lerp(Color.gray, Color.black, FadeTime);

		lineColor.a = FadeTime;
	}

	public void FadeToWireFrame(bool mode)
	{
		ToWireFrame = mode;
	}

	void OnRenderObject() 
	{
		
		if(!InitDone)
		{
			return;
		}

		if(Camera.current != MainCamera)
		{
			return;
		}
		
		meshRen.material.color = CurrentMaterialColor;

		lineMaterial.SetPass(0);	
		GL.PushMatrix();
		// The corners are in mesh space, so the object's matrix places them in the world.
		GL.MultMatrix(transform.localToWorldMatrix);
		GL.Begin(GL.LINES);
		GL.Color(lineColor);
		
		// Each triangle gives three segments, six vertices, so edges shared by two triangles are
		// drawn twice.
		for (int i=0; i < lines.Length / 3; i++) 
		{
			GL.Vertex(lines[i*3+0]);
			GL.Vertex(lines[i*3+1]);
			
			GL.Vertex(lines[i*3+1]);
			GL.Vertex(lines[i*3+2]);
			
			GL.Vertex(lines[i*3+2]);
			GL.Vertex(lines[i*3+0]);
		}
		
		GL.End();
		GL.PopMatrix();
	}

}
