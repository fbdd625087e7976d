using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour { 

    Transform m_Camera;
	Transform MyTransform;

    void Start() {
        m_Camera = Camera.main.transform;
		MyTransform = gameObject.transform;
    }

    void Update() {
        
		 // Looking along the camera's forward vector with the camera's up keeps the sprite parallel
		 // to the screen, its face to the camera, instead of turning toward the camera position.
		 MyTransform.LookAt(MyTransform.position + m_Camera.rotation * Vector3.forward,
              m_Camera.rotation * Vector3.up);

    }
}
