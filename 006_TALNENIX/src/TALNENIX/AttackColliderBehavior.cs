/*
 * Holds per-clip state for the attack-collider track: which of three shoot calls to make on a
 * BossAttackCollider, and whether that call has been made. Reset re-arms the clip and, once it has
 * fired, calls OnStopShooting on the target. This happens on graph start and stop, and when the
 * clip is left past its end or the timeline is done.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

using MoreMountains.TopDownEngine;

using Dradaria;

namespace TALNENIX
{
    public class AttackColliderBehavior : PlayableBehaviour
    {
        public Condition condition;

        public World.BossAttackCollider targetComp;

        // 명령어가 실행되었는지 여부를 추적
        [HideInInspector] public bool commandExecuted = false;

        public virtual void Reset()
        {
            if (!commandExecuted)
                return;

            // Stopping happens for every condition, including Disable and EnableOnce, as long as
            // the clip had fired and the target still exists.
            if (targetComp)
            {
                targetComp.OnStopShooting();
            }

            commandExecuted = false;
        }
        public override void OnGraphStart(Playable playable) => Reset();
        public override void OnGraphStop(Playable playable) => Reset();

        public override void OnBehaviourPause(Playable playable, FrameData info)
        {
            double duration = playable.GetDuration();
            double time = playable.GetTime() + info.deltaTime;
            if ((info.effectivePlayState == PlayState.Paused && time > duration) || playable.GetGraph().GetRootPlayable(0).IsDone())
                Reset();
        }
        public enum Condition
        {
            EnableOnce,
            Enable,
            Disable,
        }
    }
}
