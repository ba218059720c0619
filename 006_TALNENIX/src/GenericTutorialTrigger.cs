/*
 * Raises the generic tutorial event with this trigger's id once a collider passes the inherited
 * availability check; single-use triggers then deactivate their GameObject.
 */
using TALNENIX.Common;
using TALNENIX.World;
using UnityEngine;

public class GenericTutorialTrigger : GenericTrigger
{
    public int id = 1;

    protected override void Colliding(GameObject collider)
    {
        if (!EvaluateAvailability(collider))
        {
            return;
        }

        GenericTutorialTriggerEvent.Trigger(id);
        if (useOnce)
        {
            gameObject.SetActive(false);
        }
    }
}
