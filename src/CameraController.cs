/*
 * Places the player camera every LateUpdate, after first re-centring the orbit pivot on the player
 * aircraft. In Follow mode it glides toward the aircraft's chase point, and in Cockpit mode it
 * snaps to the cockpit point. The "pause" and "unpause" messages, subscribed in Start and removed
 * in OnDisable, switch an orbit collider on and off. While paused, pitch and roll input turn the
 * pivot, and the camera eases toward that collider. SwitchCamera stores the chosen mode in
 * PlayerPrefs.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public enum CameraModes {Follow = 0, Cockpit = 1, PauseOrbit = 2, MAX = 3};
    public CameraModes Mode;
    public float               damping;
    public float               headdamping;
    GameController GC;
    Transform thisTransform;
    /// <summary>
    /// Real-time step from Time.realtimeSinceStartup, which ignores Time.timeScale, so the pause
    /// orbit keeps moving.
    /// </summary>
    float realDeltaTime;
    float lastRealTime;
    bool PauseOn;
    float RotX;
    float RotY;

    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 10.0f;
    public float rotationDamping = 10.0f;
    public float minHeight = 1.0f;
    public float maxHeight = 10.0f;
    /// <summary>
    /// SmoothDamp's velocity state; it must persist between frames for the follow smoothing to stay
    /// continuous.
    /// </summary>
    public Vector3 CurrentVelocity = new Vector3();

    void Start() {
        GC = GameController.instance;
        thisTransform = transform;
        Mode = CameraModes.Follow;
        Messenger.AddListener("unpause", unpause);
        Messenger.AddListener("pause", pause);
        PauseOn = false;
        GC.OrbitCamCollider.gameObject.active = false;
    }
    void  OnDisable (){
        Messenger.RemoveListener("unpause", unpause);
        Messenger.RemoveListener("pause", pause);
    }
    void Finished(){
    }
    void StartGame(){
    }
    void unpause(){
        PauseOn = false;
        GC.OrbitCamCollider.gameObject.active = false;
    }
    void pause(){
        RotX = 0;
        RotY = 0;
        PauseOn = true;
        // Snaps the collider onto the orbit point before enabling it, so the first Move starts
        // from there.
        GC.OrbitCamCollider.gameObject.transform.position = GC.OrbitCamera.position;
        GC.OrbitCamCollider.gameObject.active = true;
    }
    public void SwitchCamera(){
        // Cycles Follow and Cockpit; PauseOrbit is the orbit that pause runs, and left on in play
        // it would hold the camera still.
        int val = ((int)Mode) + 1;
        // Example: Cockpit is 1, and 1 + 1 = 2 reaches PauseOrbit, so val wraps to 0 (Follow).
        if(val >= (int)CameraModes.PauseOrbit){
            val = 0;
        }
        Mode = (CameraModes)val;
        PlayerPrefs.SetInt("UserCamera", (int)Mode);
    }
    void LateUpdate () {
        // On the first frame lastRealTime is 0, so this step equals the whole time since startup.
        realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
        lastRealTime = Time.realtimeSinceStartup;
        GC.OrbitCameraPivot.position = GC.PlayerAircraft.transform.position;
        if(PauseOn){
            RotX += Interface.instance.PlayerPitch * 20.0f * realDeltaTime;
            // Pitch is kept within ±30 degrees. Yaw is unbounded: it drifts 2 degrees per second
            // plus 20 per unit of roll input.
            RotX = Mathf.Clamp(RotX, -30.0f, 30.0f);
            RotY += realDeltaTime * 2.0f;
            RotY += Interface.instance.PlayerRoll * 20.0f * realDeltaTime;
            GC.OrbitCameraPivot.localRotation = Quaternion.Euler(RotX, RotY, 0);
            // Steps the collider by the gap to the orbit camera point. The camera then tracks the
            // collider's resulting position, not the orbit point itself.
            GC.OrbitCamCollider.Move(GC.OrbitCamera.position - GC.OrbitCamCollider.gameObject.transform.position);
            // t is the frame time, so at 0.016 s the camera closes about 1.6% of the gap each
            // frame.
            thisTransform.position = Vector3.Lerp(thisTransform.position, GC.OrbitCamCollider.gameObject.transform.position, realDeltaTime);
            thisTransform.LookAt(GC.PlayerAircraft.transform, Vector3.up);
        }
        switch(Mode)
        {
            case(CameraModes.Follow):
                 // Reaches the chase point in roughly 0.2 s, carrying CurrentVelocity over between
                 // frames.
                 thisTransform.position = Vector3.SmoothDamp(thisTransform.position,GC.PlayerAircraft.FollowCamera.position, ref CurrentVelocity, 0.2f);
                thisTransform.LookAt(GC.PlayerAircraft.transform, Vector3.up);
                break;
            case(CameraModes.Cockpit):
                thisTransform.position = GC.PlayerAircraft.CockpitCam.position;
                // Using the cockpit target's own up vector lets the view roll with the aircraft.
                thisTransform.LookAt (GC.PlayerAircraft.CockpitLookAt, GC.PlayerAircraft.CockpitLookAt.up);
                break;
            case (CameraModes.PauseOrbit):

                break;


        }

    }
    /// <summary>
    /// Chase placement driven by the damping fields: height is clamped to minHeight..maxHeight,
    /// then yaw and height are eased toward the target's.
    /// </summary>
    void FollowCam(){
        Transform target = GC.PlayerAircraft.transform;
        if(height < minHeight){
            height = minHeight;
        }
        if(height > maxHeight){
            height = maxHeight;
        }
        // Calculate the current rotation angles
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target

        Vector3 calculatedPosition = transform.localPosition;


        calculatedPosition = target.position;
        // Example: target yaw 90 gives forward (1,0,0), so with distance 10 the camera sits 10
        // units toward −x from the target.
        calculatedPosition -= (currentRotation * Vector3.forward) * distance;
        calculatedPosition.y = currentHeight;
        thisTransform.localPosition = calculatedPosition;
        // Always look at the target
        thisTransform.LookAt(target);

    }
}
