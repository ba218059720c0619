/*
 * Starts tutorial levels using characters already placed in the scene instead of a spawned hero.
 * Start sets the spawn position before the base start logic runs. The coroutine waits out the
 * spawn delay, registers the scene characters as players, confines the camera when level bounds
 * are enabled, fades in, raises the start events and starts the hero.
 */
using System.Collections;
using TALNENIX.Common;
using Dradaria.Extensions.Wrappers;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.Manager
{
    /// <summary>
    /// 튜토리얼 전용 레벨 매니저
    /// </summary>
    public class TutorialLevelManager : LevelManagerWrapper
    {
        protected override void Start()
        {
            _initialSpawnPointPosition = (InitialSpawnPoint == null) ? Vector3.zero : InitialSpawnPoint.transform.position;

            base.Start();
        }

        protected override IEnumerator InitializationCoroutine()
        {
            // if we don't have a character manager, we exit
            if (!MMSingleton<CharacterManager>.HasInstance)
            {
                yield break;
            }

            Players = new System.Collections.Generic.List<Character>();
            
            if (SpawnDelay > 0f)
            {
                yield return MMCoroutine.WaitFor(SpawnDelay);
            }

            // No hero is created or selected here. Players holds exactly the scene's characters,
            // in their listed order.
            foreach(var character in SceneCharacters)
            {
                Players.Add(character);
            }

            BoundsCollider = _collider;

            if (UseLevelBounds)
            { 
                MMCameraEvent.Trigger(MMCameraEventTypes.SetConfiner, null, BoundsCollider);
            }

            MMFadeOutEvent.Trigger(IntroFadeDuration, FadeCurve, FaderID, true, Vector3.zero);

            TopDownEngineEvent.Trigger(TopDownEngineEventTypes.LevelStart);
            MMGameEvent.Trigger("Load");
            
            // Called after the LevelStart and Load events, with no SelectHero call made in this
            // class.
            MMSingleton<CharacterManager>.Instance.StartHero();

            MMGameEvent.Trigger("CameraBound");
        }
    }
}
