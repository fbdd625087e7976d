/*
 * Spins this object about its local z axis at 2000 degrees per second, scaled by frame time, after
 * caching its transform and the tagged GameController in Start.
 */
using UnityEngine;

public class Prop : MonoBehaviour
{
    Transform MyTransform;

    GameController GameControl;
 
    void Start()
    {
        GameObject GC = GameObject.FindWithTag("GameController");
        GameControl = (GameController)GC.GetComponent(typeof(GameController));

        MyTransform = gameObject.transform;
    }
    void Update()
    {
        MyTransform.Rotate(0, 0, 2000 * Time.deltaTime);
    }
}
