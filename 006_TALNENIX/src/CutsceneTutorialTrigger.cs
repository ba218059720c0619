/*
 * When a collider passes the inherited availability check, raises the cutscene tutorial event with
 * the assigned timeline director, then deactivates itself if single-use.
 */
using UnityEngine;
using UnityEngine.Playables;

public class CutsceneTutorialTrigger : GenericTutorialTrigger
{
    public PlayableDirector targetTimelineClip;

    protected override void Colliding(GameObject collider)
    {
        if (!EvaluateAvailability(collider))
        {
            return;
        }

        CutsceneTutorialTriggerEvent.Trigger(targetTimelineClip);
        if (useOnce)
        {
            gameObject.SetActive(false);
        }
    }
}
