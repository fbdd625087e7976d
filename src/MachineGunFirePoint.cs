/*
 * Animates a tracer for a gun driven by the public Fire flag. While the flag is set, the object
 * sweeps from StartPosition to EndPosition six times a second with its trail on; otherwise the
 * trail is hidden.
 */
using UnityEngine;

public class MachineGunFirePoint : MonoBehaviour
{
    public Transform StartPosition;
    public Transform EndPosition;
    public float TTime;
    public bool Fire;

    Transform MyTransform;
    Interface GCinterface;
    TrailRenderer Trail;

    void Start()
    {
        GameObject GCobj = GameObject.FindWithTag("Interface");
        GCinterface = (Interface)GCobj.GetComponent(typeof(Interface));

        Trail = (TrailRenderer)gameObject.GetComponent(typeof(TrailRenderer));
        MyTransform = transform;
    }

    void Update()
    {
        if (Fire)
        {
            Trail.enabled = true;
            TTime += 6 * Time.deltaTime;
            // Repeat wraps TTime back into 0 to 1, so after reaching the end the tracer jumps back
            // to the start.
            TTime = Mathf.Repeat(TTime, 1);

            MyTransform.localPosition = Vector3.Lerp(StartPosition.localPosition, EndPosition.localPosition, TTime);
        }
        else
        {
            Trail.enabled = false;
        }
    }
}
