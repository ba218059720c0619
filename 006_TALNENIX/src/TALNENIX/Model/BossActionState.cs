/*
 * ScriptableObject pairing a timeline with an optional follow-up pattern; chaining needs both
 * pattern and action.
 */
using UnityEngine;
using UnityEngine.Timeline;

namespace TALNENIX.Model {
    public class BossActionState : ScriptableObject{
    	public TimelineAsset anim;
    	public BossPattern nextPattern;

    	public bool hasNextAction => nextPattern != null && nextPattern.action != null;
    }
}
