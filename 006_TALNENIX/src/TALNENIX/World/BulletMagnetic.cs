/*
 * Subclasses Magnetic without adding or overriding any member.
 */
using Dradaria;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class BulletMagnetic : Magnetic
    {
    }
}
