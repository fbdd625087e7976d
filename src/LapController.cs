using UnityEngine;

/// <summary>
/// Race progress of one aircraft, added by Level6. Checkpoints count only in order; Distance is the
/// number counted, which Level6 ranks into Position (0 leads). A racer speeds up when behind the
/// player and eases off when ahead; the player finishing NumLaps ends the race.
/// </summary>
public class LapController : MonoBehaviour
{
	public int NumLaps;
	public int NumCheckPoints;
	public bool IsPlayer;
	public int Position;
	public bool BehindPlayer;
	public float Distance;

	int NextCheckPoint;
	bool Finished;

	void CheckPoint(int number)
	{
		if (number != NextCheckPoint)
			return;

		NextCheckPoint = (NextCheckPoint + 1) % NumCheckPoints;
		Distance += 1.0f;

		if (IsPlayer)
		{
			// A lap is every checkpoint passed in order once.
			if (!Finished && Distance >= NumLaps * NumCheckPoints)
			{
				Finished = true;
				Messenger.Broadcast("AirRaceOver");
			}
		}
		else
			SendMessage(BehindPlayer ? "RaceLosing" : "RaceWinning", SendMessageOptions.DontRequireReceiver);
	}
}
