/*
 * Tracks the game mode and pauses or resumes a single timeline by setting its root playable's
 * speed to 0 or 1, switching between DialogueMoment and Gameplay.
 */
using MoreMountains.Tools;
using UnityEngine.Playables;
using UnityEngine.Events;

namespace TALNENIX.Manager
{
    public class TALNENIXManager : MMSingleton<TALNENIXManager> 
    {
        public GameMode gameMode;

        private PlayableDirector activeDirector;
        public void PauseTimeline(PlayableDirector director)
        {
            // The director is remembered so ResumeTimeline restores the same one; the mode changes
            // even when the director is null or its graph is invalid.
            activeDirector = director;

            if (activeDirector)
            {
                if (activeDirector.playableGraph.IsValid())
                {
                    activeDirector.playableGraph.GetRootPlayable(0).SetSpeed(0);
                }
            }

            gameMode = GameMode.DialogueMoment;
        }

        public void ResumeTimeline()
        {
            if (activeDirector)
            {
                if (activeDirector.playableGraph.IsValid())
                {
                    activeDirector.playableGraph.GetRootPlayable(0).SetSpeed(1);
                }
            }

            gameMode = GameMode.Gameplay;
        }
    }
}
