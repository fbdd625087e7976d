/*
 * Moves a particle-emitting fragment by a fixed velocity each frame, with optional gravity.
 * StartShard sets its position, velocity and emission and schedules Finished after life seconds,
 * which stops both movement and emission.
 */
using UnityEngine;

public class Shard : MonoBehaviour
{
    public BangController Controller;
    public ParticleEmitter Emitter;

    public bool Active;
    Transform MyTransform;
    Vector3 Velocity;
    public float Gravity;
 
    void Start()
    {
        MyTransform = transform;
    }

    public void StartShard(Vector3 Pos, Vector3 Vel, bool GravityOn,float life)
    {
        Gravity = 0.0f;
        if (GravityOn)
            Gravity = -0.005f;

        Active = true;

        MyTransform.position = Pos;

        Emitter.emit = true;

        Invoke("Finished",life);

        Velocity = Vel;
    }

    void Finished()
    {
        Active = false;
        Emitter.emit = false;        

    }

    void Update()
    {
        if (Active)
        {
            // Velocity is applied per frame, not scaled by deltaTime, and gravity takes 0.005 off
            // its y each frame.
            MyTransform.position += Velocity;
            Velocity.y += Gravity;
        }
    }
}
