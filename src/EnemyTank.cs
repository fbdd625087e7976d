using UnityEngine;

/// <summary>
/// Ground tank that loses energy to cannon fire and is destroyed by a missile or when its energy
/// runs out, counting the kill, scoring and exploding once.
/// </summary>
public class EnemyTank : MonoBehaviour
{
	public float Energy = 1.0f;
	public float ArmourFactor = 1.0f;
	public int DestroyScore = 200;

	bool Dead;

	public void CannonHit(float ShellPower)
	{
		if (Dead)
			return;

		Energy -= ShellPower * ArmourFactor;
		if (Energy <= 0.0f)
			Explode();
	}

	public void MissileHit()
	{
		if (Dead)
			return;

		Explode();
	}

	public void SuperMissileHit()
	{
		MissileHit();
	}

	void Explode()
	{
		// Dead guards the count, because hits can keep arriving until Destroy takes effect.
		Dead = true;
		Energy = 0.0f;
		Interface.instance.Stats.TanksDestroyed++;
		GameController.instance.BangControl.TankExplosion(transform.position);
		GameController.instance.ScoreInterface.AddScore(DestroyScore);
		Destroy(gameObject);
	}
}
