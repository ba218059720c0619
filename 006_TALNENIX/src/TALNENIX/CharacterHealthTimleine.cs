/*
 * Lets timeline clips issue one Health command each to a referenced Health component: kill,
 * damage, heal, set health, reset to max, or toggle damage. Each clip resolves its target through
 * the graph's exposed references and copies its settings into a behaviour. The mixer fires a
 * behaviour's command on the first frame it has weight and marks it done. The behaviour clears
 * that mark when the graph starts or stops or the clip plays past its end, so it fires again on
 * the next pass. Edit mode never touches the Health; a description goes to D.Log instead.
 */
using System.ComponentModel;
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;
using MoreMountains.TopDownEngine;
using Dradaria;

namespace TALNENIX
{
    public class CharacterHealthBehavior : PlayableBehaviour
    {
        /// <summary>
        /// Chosen per clip; only Damage, Heal and SetHealth read value.
        /// </summary>
        public enum Condition
        {
            Kill,
            Damage,
            Heal,
            SetHealth,
            ResetToMax,
            SetInvulnerable,
            SetVulnerable
        }

        public Condition condition = Condition.Kill;
        public Health targetHealth = null;
        public float value = 0;
        public GameObject instigator = null;
        [HideInInspector]
        public bool commandExecuted = false;

        /// <summary>
        /// Only clears commandExecuted; whatever the command did to the Health is not undone.
        /// </summary>
        public virtual void Reset()
        {
            if (!commandExecuted)
            {
                return;
            }
            commandExecuted = false;
        }
        
        public override void OnGraphStart(Playable playable)
        {
            Reset();
        }

        public override void OnGraphStop(Playable playable)
        {
            Reset();
        }

        public override void OnBehaviourPause(Playable playable, FrameData info)
        {
            var duration = playable.GetDuration();
            var time = playable.GetTime() + info.deltaTime;

            // Runs when the clip passes its end while playing, or when the root playable is done.
            // A pause before the end keeps the flag set, so resuming inside the clip does not
            // repeat the command.
            if (info.effectivePlayState == PlayState.Playing && time > duration || playable.GetGraph().GetRootPlayable(0).IsDone())
            {
                Reset();
            }
        }
    }

    [System.Serializable]
    public class CharacterHealthClip : PlayableAsset, ITimelineClipAsset
    {
        [HideInInspector] public CharacterHealthBehavior template = new CharacterHealthBehavior();

        public CharacterHealthBehavior.Condition condition = CharacterHealthBehavior.Condition.Kill;
        public float value = 10;
        
        public GameObject instigator = null;
        public ExposedReference<Health> targetHealth;

        /// <summary>
        /// No blending, so overlapping clips are not mixed; the mixer only checks that weight is
        /// above zero.
        /// </summary>
        public ClipCaps clipCaps => ClipCaps.None;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var inst = ScriptPlayable<CharacterHealthBehavior>.Create(graph, template, 0);
            var j = inst.GetBehaviour();
            j.condition = condition;
            // An unresolved reference leaves targetHealth null, and the mixer then does nothing
            // for this clip except mark it done.
            j.targetHealth = targetHealth.Resolve(graph.GetResolver());
            j.value = value;
            j.instigator = instigator;

            return inst;
        }
    }

    public class CharacterHealthMixerBehavior : PlayableBehaviour
    {
        private bool firstFrameHappened;

        public override void ProcessFrame(Playable playable,  FrameData info, object playerData)
        {
            if (!firstFrameHappened)
            {
                firstFrameHappened = true;
            }

            if (Application.isPlaying)
            {
                ProcessPlayModeFrame(playable);
            }
            else
            {
                ProcessEditModeFrame(playable);
            }
        }

        private void ProcessPlayModeFrame(Playable playable)
        {
            int inputCount = playable.GetInputCount();

            for (int i = 0; i < inputCount; ++i)
            {
                float weight = playable.GetInputWeight(i);
                var inputPlayable = (ScriptPlayable<CharacterHealthBehavior>)playable.GetInput(i);
                var playerData = inputPlayable.GetBehaviour();

                // Each clip runs its command once per activation, on the first frame its weight is
                // above zero.
                if (weight > 0 && playerData.commandExecuted == false)
                {
                    if (playerData.targetHealth != null)
                    {
                        switch (playerData.condition)
                        {
                            case CharacterHealthBehavior.Condition.Kill:
                                playerData.targetHealth.Kill();
                                break;
                            case CharacterHealthBehavior.Condition.Damage:
                                // value is the amount passed; the other arguments are zeros,
                                // Vector3.zero and null.
                                playerData.targetHealth.Damage(playerData.value, playerData.instigator, 0.0f, 0.0f, Vector3.zero, null);
                                break;
                            case CharacterHealthBehavior.Condition.Heal:
                                playerData.targetHealth.ReceiveHealth(playerData.value, playerData.instigator);
                                break;
                            case CharacterHealthBehavior.Condition.SetHealth:
                                playerData.targetHealth.SetHealth(playerData.value);
                                break;
                            case CharacterHealthBehavior.Condition.ResetToMax:
                                playerData.targetHealth.ResetHealthToMaxHealth();
                                break;
                            case CharacterHealthBehavior.Condition.SetInvulnerable:
                                playerData.targetHealth.DamageDisabled();
                                break;
                            case CharacterHealthBehavior.Condition.SetVulnerable:
                                playerData.targetHealth.DamageEnabled();
                                break;
                        }
                    }

                    // Marked done even with no target, so a clip missing its Health is not retried
                    // every frame.
                    playerData.commandExecuted = true;
                }
            }
        }

        private void ProcessEditModeFrame(Playable playable)
        {
            int inputCount = playable.GetInputCount();

            for (int i = 0; i < inputCount; ++i)
            {
                float weight = playable.GetInputWeight(i);
                var inputPlayable = (ScriptPlayable<CharacterHealthBehavior>)playable.GetInput(i);
                var playerData = inputPlayable.GetBehaviour();

                if (weight > 0 && playerData.commandExecuted == false)
                {
                    string temp = playerData.condition.ToString();
                    // Only conditions that read value show it, e.g. Damage(10) for a clip left at
                    // the default value of 10.
                    if (playerData.condition == CharacterHealthBehavior.Condition.Damage || playerData.condition == CharacterHealthBehavior.Condition.Heal ||
                        playerData.condition == CharacterHealthBehavior.Condition.SetHealth)
                    {
                        temp += $"({playerData.value})";
                    }
                    
                    if (playerData.targetHealth != null)
                    {
                        D.Log($"CharacterHealth: {playerData.targetHealth.name} - {temp}");
                    }
                    else
                    {
                        D.Log($"CharacterHealth: !타겟 없음! - {temp}");
                    }

                    // Marking done in edit mode too means scrubbing through a clip produces one
                    // message per activation.
                    playerData.commandExecuted = true;
                }
            }
        }

        public override void OnPlayableDestroy(Playable playable)
        {
            if (!Application.isPlaying)
            {
                firstFrameHappened = false;
            }
        }
    }

    [TrackClipType(typeof(CharacterHealthClip))]
    [DisplayName("TALNENIX/Actor/Character Health")]
    public class CharacterHealthTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            foreach (var clip in GetClips())
            {
                var characterHealthClip = (CharacterHealthClip)clip.asset;

                // Labels are rebuilt each time the mixer is created. This gives e.g. Boss -
                // Heal(10) when the Health resolves to an object named Boss, and a fixed
                // placeholder before the command when it does not.
                var health = characterHealthClip.targetHealth.Resolve(graph.GetResolver());
                string temp = characterHealthClip.condition.ToString();
                if (characterHealthClip.condition == CharacterHealthBehavior.Condition.Damage || characterHealthClip.condition == CharacterHealthBehavior.Condition.Heal ||
                    characterHealthClip.condition == CharacterHealthBehavior.Condition.SetHealth)
                {
                    temp += $"({characterHealthClip.value})";
                }

                if (health != null)
                {
                    clip.displayName = $"{health.name} - {temp}";
                }
                else
                {
                    clip.displayName = $"!Health 필요! - {temp}";
                }
            }
            
            return ScriptPlayable<CharacterHealthMixerBehavior>.Create(graph, inputCount);
        }
    }
}
