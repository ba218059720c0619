/*
 * Partial piece of IMMHealthWrapper that exposes a read-only IMovementAgent property alongside the
 * interface's other members.
 */
using Dradaria.Extensions;
using UnityEngine;

namespace Dradaria.Extensions.Wrappers
{
    public partial interface IMMHealthWrapper
    {
        IMovementAgent MovementAgent { get; }
    }
}
