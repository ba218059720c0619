/*
 * Keeps a registry of camera controllers addressed by integer id and forwards follow, stop and
 * move requests to the matching one. A request for an id with no registered controller does
 * nothing, and IsFollowingHero then reports false. AddController drops destroyed entries before
 * adding a new one.
 */
using System.Collections.Generic;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Manages multiple TALNENIXCinemachineCameraController instances across the entire game.
    /// Provides centralized access and control for camera follow and movement functionality.
    /// </summary>
    public class TALNENIXCinemachineCameraManager : MMSingleton<TALNENIXCinemachineCameraManager>
    {
        public List<TALNENIXCinemachineCameraController> controllers = new();

        public virtual TALNENIXCinemachineCameraController GetController(int id = 0)
        {
            // Find returns the first controller whose id matches, so with duplicate ids the later
            // ones are unreachable; it returns null when none matches.
            return controllers.Find(x => x.id == id);
        }

        public virtual bool IsFollowingHero(int id = 0)
        {
            var controller = GetController(id);
            return controller && controller.FollowsAPlayer;
        }

        public virtual void AddController(TALNENIXCinemachineCameraController controller)
        {
            if (controllers.Count > 0)
            {
                // Unity's overloaded null check also matches destroyed controllers, so this
                // removes them from the list.
                controllers.RemoveAll(x => x == null);
            }

            if (controllers.Contains(controller))
            {
                return;
            }

            controllers.Add(controller);
        }

        public virtual void StartFollowing(int id, Transform target, float moveDuration)
        {
            var controller = GetController(id);
            if (controller)
            {
                controller.StartFollowing(target, moveDuration);
            }
        }

        public virtual void StopFollowing(int id)
        {
            var controller = GetController(id);

            if (controller)
            {
                controller.StopFollowing();
            }
        }

        public virtual void MoveTo(int id, Transform target, float moveDuration)
        {
            var controller = GetController(id);
            if (controller)
            {
                controller.MoveTo(target, moveDuration);
            }
        }
    }
}
