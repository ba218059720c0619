/*
 * Drives an EnhancedScroller from a Vector2 input action. The performed and canceled callbacks
 * store the latest axis, and an R3 per-frame subscription, alive between OnEnable and OnDisable,
 * moves the scroll position while that axis is non-zero. The y component drives vertical scrollers
 * and the x component drives every other direction.
 */
using System;
using EnhancedUI.EnhancedScroller;
using R3;
using UnityEngine;
using UnityEngine.InputSystem;

// This is an example of a class that adapts user input to
// a Scroll View.
public class ScrollControlWithInputAction : MonoBehaviour
{
	[SerializeField] private InputActionReference inputAction;

	[SerializeField] private float baseScrollSpeed = 1f;

	// This is the EnhancedScroller that we want to control
	[SerializeField] private EnhancedScroller scroller;

	private Vector2 axis = Vector2.zero;

	private IDisposable updateSubscription;

	private void OnEnable()
	{
		// These handlers are removed in OnDisable, so enabling and disabling again does not stack
		// them.
		inputAction.action.performed += OnInputPerformed;
		inputAction.action.canceled += OnInputCanceled;

		// Frames with no scroller or a zero axis are skipped, so no position is written while the
		// input is idle.
		updateSubscription = Observable.EveryUpdate()
		                                   .Where(_ => scroller != null
		                                                       && Vector2.Distance(axis, Vector2.zero) > Mathf.Epsilon)
		                                   .Subscribe(_ => UpdateScrollPosition());
	}

	private void OnDisable()
	{
		inputAction.action.performed -= OnInputPerformed;
		inputAction.action.canceled -= OnInputCanceled;

		// Disposing ends the per-frame updates until the next OnEnable.
		updateSubscription?.Dispose();
	}

	private void OnInputPerformed(InputAction.CallbackContext _context)
	{
		axis = _context.ReadValue<Vector2>();
	}

	private void OnInputCanceled(InputAction.CallbackContext _context)
	{
		axis = Vector2.zero;
	}

	private void UpdateScrollPosition()
	{
		// Unscaled time keeps scrolling at the same rate when Time.timeScale is changed or zero.
		var deltaTimeSeconds = Time.unscaledDeltaTime;
		var scrollPosition = scroller.ScrollPosition;
		var scrollSize = scroller.ScrollSize;

		if (scroller.scrollDirection == EnhancedScroller.ScrollDirectionEnum.Vertical)
		{
			// Speed is a share of the whole ScrollSize per second: axis.y 0.5, 0.02 s and
			// ScrollSize 1000 move the position by 10, lower for a positive y.
			scrollPosition -= axis.y * deltaTimeSeconds * scrollSize;
		}
		else
		{
			scrollPosition -= axis.x * deltaTimeSeconds * scrollSize;
		}
		scroller.SetScrollPositionImmediately(scrollPosition);
	}
}
