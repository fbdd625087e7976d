/*
 * Each LateUpdate places this object 0.1 above its parent and aims its forward straight down,
 * taking its up direction from the parent's forward so it turns with the parent's heading.
 */
using UnityEngine;

public class PointTransformDown : MonoBehaviour
{
    Transform MyTransform;
    Transform MyParent;
 
    void Start()
    {
        MyTransform = gameObject.transform;
        MyParent = MyTransform.parent;
    }
    void LateUpdate()
    {
        MyTransform.position = MyParent.position + (Vector3.up * 0.1f);
        MyTransform.rotation = Quaternion.LookRotation(-Vector3.up, MyParent.forward);
    }
}
