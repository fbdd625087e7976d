/*
 * Places a lock-on marker sprite over GameController.CurrentMissileLock each LateUpdate,
 * converting the target's world position into screen coordinates measured from the screen centre.
 * Time the target spends behind the camera adds up in Offscreen, which is reset only when the lock
 * is null, and after 10 seconds this script clears the lock on the GameController.
 */
using UnityEngine;

public class MissileLock : MonoBehaviour {
    public Camera MainCamera;
    public float Offscreen = 0.0f;

    Transform MyTransform;
    PackedSprite Sprite;
    Interface GCinterface;
    GameController GameControl;
	
	void Start () {
        GameObject GCI = GameObject.FindWithTag("Interface");
        GCinterface = (Interface)GCI.GetComponent(typeof(Interface));
        GameObject GCG = GameObject.FindWithTag("GameController");
        GameControl = (GameController)GCG.GetComponent(typeof(GameController));

        MainCamera = Camera.main;
        MyTransform = transform;
        Sprite = GetComponent<PackedSprite>();

        Sprite.SetColor(new Color(0.2f, 1.0f, 0.2f, 0.9f));
	}
	
    void LateUpdate()
    {
        Vector3 ScreenPosition = Vector3.zero;

        //missile is destroyed
        if (GameControl.CurrentMissileLock == null)
        {
            Offscreen = 0.0f;
            Sprite.Hide(true);
            return;
        }
        else
        {
            // Reading the position of a destroyed object throws, so the marker is hidden for this
            // frame instead.
            try
            {
                ScreenPosition = MainCamera.WorldToScreenPoint(GameControl.CurrentMissileLock.position);
            }
            catch
            {
                //trap missiles getting destroyed
                Sprite.Hide(true);
                return;
            }
        }

        //convert to sprite coords
        ScreenPosition.x -= Screen.width / 2.0f;
        // Together with the x line, this moves the origin to the screen centre; on a 480x320
        // screen, the point (240,160) becomes (0,0).
        ScreenPosition.y -= Screen.height / 2.0f;

        // A negative z means the point is behind the camera, so the marker is hidden and the
        // timeout advances.
        if (ScreenPosition.z < 0.0f)
        {
            Offscreen += Time.deltaTime;
            if (Offscreen > 10.0f)
            {
                GameControl.CurrentMissileLock = null;

                GameControl.CurrentMissileLockGUID = -1;
            }
            Sprite.Hide(true);
        }
        else
        {
            Sprite.Hide(false);
            Sprite.DoAnim(0);
        }

        //force depth
        ScreenPosition.z = MyTransform.position.z;
        MyTransform.position = ScreenPosition;
    }
}
