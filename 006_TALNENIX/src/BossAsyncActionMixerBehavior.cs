/*
 * Empty mixer behaviour; it adds no per-frame logic to the track.
 */
using TALNENIX.World;
using UnityEngine;
using UnityEngine.Playables;

public class BossAsyncActionMixerBehavior :  PlayableBehaviour
{
    public BossAsyncActionMixerBehavior()
    {
    }
}
