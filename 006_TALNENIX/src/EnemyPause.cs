/*
 * Wakes or halts every EnemyActor found in the scene, switching each one's ActiveBrain flag
 * together with its freeze state and logging how many actors were affected.
 */
using UnityEngine;
using TALNENIX.World;

public class EnemyPause : MonoBehaviour
{
	public virtual void ActiveLegion()
	{
		// FindObjectsSortMode.None skips sorting, since the order in which actors are toggled does
		// not matter here.
		EnemyActor[] enemyActors = GameObject.FindObjectsByType<EnemyActor>(FindObjectsSortMode.None);
		Dradaria.D.Log("ActiveLegion: " + enemyActors.Length);
		foreach (var enemyActor in enemyActors)
        {
			enemyActor.ActiveBrain = true;
			enemyActor.UnFreeze();
        }
	}

	public virtual void StopLegion()
    {
		EnemyActor[] enemyActors = GameObject.FindObjectsByType<EnemyActor>(FindObjectsSortMode.None);
		Dradaria.D.Log("StopLegion: " + enemyActors.Length);
		foreach (var enemyActor in enemyActors)
		{
			enemyActor.ActiveBrain = false;
			enemyActor.Freeze();
		}
	}
}
