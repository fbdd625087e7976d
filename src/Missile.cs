/*
 * Drives a reusable missile that sits disabled and hidden until StartMissile arms it at a launch
 * transform with an initial velocity. Each frame, Update then accelerates it and moves it through
 * a CharacterController. After a short delay it also turns it toward its target. A collision, or
 * coming within MissileExplodeDist of the target, explodes it, and running out of Life disables
 * it. Both paths go through Die, which sends HitMessage to everything in a sphere around it.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{
    public PackedSprite Glow;

    public float MissileTurnSpeed = 70;
    public float MaxThrust;
    public float Thrust;
    public Quaternion Rotation;
    public Vector3 Velocity;
    public float DistanceToTarget;
    public float MissileExplodeDist = 0.3f;
    public float MissileKillZoneRadius = 1.1f;
    public string HitMessage = "MissileHit";
    public MissileStates State;
    public ParticleEmitter SmokeEmitter;
    public TrailRenderer TrailRender;
    public float Life;
    public float HommingOff;
    public Transform MyTransform;
    public MissileController MController;
    public LayerMask ExplosionLayers;

    public AudioSource MissileSFX;

    CharacterController CController;
    Interface GCinterface;
    Renderer MyRenderer;
    Transform Target;

    void Start()
    {
        CController = (CharacterController)gameObject.GetComponent(typeof(CharacterController));
        State = MissileStates.Disabled;
        MyTransform = transform;
        MyRenderer = renderer;
        MyRenderer.enabled = false;
        SmokeEmitter.enabled = false;
        Life = 0;
        Thrust = 0.5f;
        MissileSFX.enabled = false;
    }

    public void StartMissile(Transform _Pos, Transform _Target, Vector3 _vel)
    {
        Interface.instance.Stats.MissilesFired++;

        State = MissileStates.Active;
        MyTransform.position = _Pos.position;
        MyTransform.rotation = _Pos.rotation;
        Target = _Target;
        MyRenderer.enabled = true;
        SmokeEmitter.enabled = true;
        Velocity = _vel;
        // Flies for 8.5 seconds; homing starts only after 0.75 seconds.
        Life = 8.5f;
        HommingOff = 0.75f;
        Thrust = 0.5f;
        MissileSFX.enabled = true;
        Glow.Hide(false);
    }

    void Explode()
    {
        Die();
        GameController.instance.BangControl.MissileExplosion(MyTransform.position);
    }

    /// <summary>
    /// Die runs the kill zone too, so a missile that times out still hits nearby colliders.
    /// </summary>
    void Die()
    {
        SmokeEmitter.ClearParticles();
        State = MissileStates.Disabled;
        MyRenderer.enabled = false;
        SmokeEmitter.enabled = false;
        MissileSFX.enabled = false;
        Glow.Hide(true);
        Life = 0;
        KillZone(MyTransform.position, MissileKillZoneRadius, ExplosionLayers);
    }

    void KillZone(Vector3 position, float Radius, LayerMask Mask)
    {
        Collider[] Killthese = Physics.OverlapSphere(position, Radius, Mask);
        foreach (Collider C in Killthese)
        {
            if (Debug.isDebugBuild)
                Debug.Log("Missile Kill in zone " + C.gameObject.name);
            C.gameObject.SendMessage(HitMessage, SendMessageOptions.DontRequireReceiver);
        }

        // Counted once per missile, however many colliders were caught.
        if (Killthese.Length > 0)
            Interface.instance.Stats.MissilesHit++;

    }

    void Update()
    {

        if (State == MissileStates.Disabled)
            return;

        Vector3 Targetpos = Vector3.zero;
        if (Target == null)
        {
            // Without a target, the homing delay is pushed far out so the missile flies straight,
            // and Targetpos stays at zero.
            HommingOff = 10000f;
        }
        else
        {
            Targetpos = Target.position;
        }

        // Thrust rises by 1 per second from 0.5 up to MaxThrust and is added along the nose each
        // frame.
        Thrust += Time.deltaTime;
        Thrust = Mathf.Clamp(Thrust, 0f, MaxThrust);
        Life -= Time.deltaTime;
        HommingOff -= Time.deltaTime;
        Velocity += MyTransform.forward * Thrust;

        CollisionFlags Col = CController.Move(Velocity * Time.deltaTime);


        // Any collision flag explodes the missile.
        if (Col != CollisionFlags.None)
        {
            if (Debug.isDebugBuild)
                Debug.Log("Hit Something!");
            Explode();
        }


        Vector3 Mpos = MyTransform.localPosition;

        // Each frame the velocity is scaled by 0.8 after thrust is added, so it settles at 4 times
        // Thrust. With Thrust 2 that is 8 units per second along the nose, and the launch velocity
        // fades away.
        Velocity = Velocity * 0.8f;

        if (HommingOff < 0)
        {
            Vector3 Dir = Targetpos - Mpos;
            Quaternion Look = Quaternion.LookRotation(Dir);
            Debug.DrawLine(Mpos, Dir * 2);

            // Turns at most MissileTurnSpeed degrees per second toward the target, 70 by default.
            MyTransform.rotation = Quaternion.RotateTowards(MyTransform.rotation, Look, MissileTurnSpeed * Time.deltaTime);
        }

        DistanceToTarget = Vector3.Distance(Mpos, Targetpos);
        // A missile that exploded on a collision this frame is already disabled.
        if (State == MissileStates.Active && DistanceToTarget < MissileExplodeDist)
        {
            if (Debug.isDebugBuild)
                Debug.Log("Player Missile Hit Target");
            Explode();
        }


        // Explode already sets Life to 0 through Die, so this does not run twice in one frame.
        if (Life < 0)
            Die();
    }

    public enum MissileStates
    {
        Disabled,
        Active
    }
}
