/*
 * Public methods switch an assigned SpriteAnimator between the "Walking" and "Idle" states; with
 * no animator assigned they only call D.Warn.
 */
using Dradaria.SpriteAnimators;
using UnityEngine;

public class KikiTimelineAnimationController : MonoBehaviour
{
	[SerializeField] private SpriteAnimator spriteAnimator;

	private void Awake()
	{
		// Only the inspector reference is checked; no component is searched for.
		if (spriteAnimator == null)
		{
			Dradaria.D.Warn("SpriteAnimator를 찾을 수 없습니다!");
		}
	}

	public void PlayWalkAnimation()
	{
		if (spriteAnimator != null)
		{
			spriteAnimator.Play("Walking");
		}
		else
		{
			Dradaria.D.Warn("spriteAnimator가 null입니다");
		}
	}

	public void PlayIdleAnimation()
	{
		if (spriteAnimator != null)
		{
			spriteAnimator.Play("Idle");
		}
		else
		{
			Dradaria.D.Warn("spriteAnimator가 null입니다");
		}
	}
}
