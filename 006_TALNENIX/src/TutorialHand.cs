using Abu;
using MoreMountains.Tools;
using UnityEngine;

/// <summary>
/// Pointing hand; its animator is stepped with unscaled time so it keeps animating while the game
/// is paused.
/// </summary>
public class TutorialHand : MonoBehaviour
{
    public RectTransform handHolder;
    public Animator animator;

    /// <summary>
    /// Use this to show/hide the hand
    /// </summary>
    /// <param name="isShow"></param>
    public virtual void ToggleHand(bool isShow)
    {
        handHolder.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Gets the local position of this hand
    /// </summary>
    public Vector3 GetHandLocalPosition()
    {
        return transform.localPosition;
    }

    /// <summary>
    /// Sets the local position, rotation and scale of the hand
    /// </summary>
    public virtual void SetHandTransform(Vector3 handLocalPosition, Vector3 handLocalRotation, Vector3 handLocalScale)
    {
        handHolder.localPosition = handLocalPosition;
        handHolder.localRotation = Quaternion.Euler(handLocalRotation);
        handHolder.localScale = handLocalScale;

        // Make sure it's on top of everything so you can see it.
        handHolder.SetAsLastSibling();
    }

    public virtual void SetHandAnimation(string paramName, bool value)
    {
        if (animator == null) { return; }
        // A missing animator or empty parameter name is ignored quietly.
        if (string.IsNullOrEmpty(paramName)) { return; }

        animator.UpdateAnimatorBool(paramName, value);
    }

    public virtual void Update()
    {
        if (animator == null)
        {
            return;
        }
        if (!animator.gameObject.activeInHierarchy)
        {
            return;
        }
        // Steps the animator by hand with unscaled delta, so it keeps running at time scale 0.
        animator.Update(Time.unscaledDeltaTime);
    }
}
