/*
 * Points the TutorialPanel's highlight at a target found by a transform path. Hightlight resolves
 * the path, stops tutorial updates, shows the panel and then places the highlight. A target on the
 * UI layer uses its position in the panel's local space and its scaled rect size. Any other target
 * has its world position projected through the panel camera into canvas coordinates and uses
 * highlightSize. A click on the panel's highlight button, if there is one, resets the panel,
 * resumes tutorial updates and forwards the click to the target's Button.
 */
namespace TALNENIX.UI
{
    using TALNENIX.Manager;
    using MoreMountains.Tools;
    using UnityEngine;
    using UnityEngine.UI;

    public class Highlighter : MonoBehaviour
    {
        /// <summary>
        /// This path is resolved by TransformUtils.GetTransformByPath; if it finds nothing,
        /// Hightlight does nothing at all.
        /// </summary>
        public string targetPath;
        public Vector3 highlightLocalPosition = Vector3.zero;
        public Vector3 highlightLocalRotation = Vector3.zero;
        public Vector2 highlightSize = new Vector2(100, 100);
        /// <summary>
        /// Set by each Hightlight call and read by the helpers and the click listener, so all of
        /// them rely on a prior lookup.
        /// </summary>
        protected Transform _targetTF;
        
        private bool IsTargetUI
            => _targetTF.gameObject.layer == LayerMask.NameToLayer("UI");

        /// <summary>
        /// Converts the target's world position into the panel's local space, in which the UI
        /// highlight offset is expressed.
        /// </summary>
        private Vector3 GetFollowTargetUIOffset()
            => MMSingleton<TutorialPanel>.Instance.transform.InverseTransformPoint(_targetTF.position);
        
        private Vector3 GetFollowTargetUIPosition()
        {
            // Transform the unit's world position to the guide's canvas rect position
            var guideCamera = MMSingleton<TutorialPanel>.Instance.Camera;

            // Only the position is copied from the main camera, so the projection below uses the
            // guide camera's own rotation and settings.
            guideCamera.transform.position = Camera.main.transform.position;

            var viewportPosition = guideCamera.WorldToViewportPoint(_targetTF.position);
            var canvasRectTF = MMSingleton<TutorialPanel>.Instance.Canvas.GetComponent<RectTransform>();

            // Maps viewport 0..1 to canvas coordinates centred on zero. For example, on a
            // 1920x1080 canvas, viewport (0.75, 0.5) becomes (480, 0).
            return new Vector2(
                viewportPosition.x * canvasRectTF.sizeDelta.x - canvasRectTF.sizeDelta.x * 0.5f,
                viewportPosition.y * canvasRectTF.sizeDelta.y - canvasRectTF.sizeDelta.y * 0.5f);
        }

        public virtual void Hightlight()
        {
            _targetTF = TransformUtils.GetTransformByPath(targetPath);
            if (_targetTF)
            {
                // Cleared here; it is set back to true only by the highlight button's listener
                // below.
                TutorialManager.updatePermitted = false;
                MMSingleton<TutorialPanel>.Instance.gameObject.SetActive(true);
                MMSingleton<TutorialPanel>.Instance.TogglePanel(true);
                MMSingleton<TutorialPanel>.Instance.ToggleHighlight(true);
                
                var localPos = highlightLocalPosition;
                if (IsTargetUI)
                {
                    // Target is UI
                    localPos = GetFollowTargetUIOffset() + highlightLocalPosition;
                    var targetUI = _targetTF.gameObject.GetComponent<RectTransform>();
                    // The highlight size takes the target's scale into account: a sizeDelta of
                    // (200, 50) with localScale (2, 2, 1) gives (400, 100).
                    MMSingleton<TutorialPanel>.Instance.SetHighlightTransform(localPos, highlightLocalRotation, targetUI.sizeDelta * (Vector2)targetUI.localScale);
                }
                else
                {
                    // If target is world unit
                    MMSingleton<TutorialPanel>.Instance.SetHighlightPosition(GetFollowTargetUIPosition());
                    MMSingleton<TutorialPanel>.Instance.SetHighlightTransform(localPos, highlightLocalRotation, highlightSize);
                }
                
                // If has button on highlight then follow button
                var button = MMSingleton<TutorialPanel>.Instance.GetHighlightButton();
                if (button)
                {
                    // The listener reads the _targetTF field at click time rather than a captured
                    // local, so a later Hightlight call changes which target receives the
                    // forwarded click.
                    button.onClick.AddListenerOnce(() =>
                    {
                        MMSingleton<TutorialPanel>.Instance.Reset(true);
                        TutorialManager.updatePermitted = true;
                        var targetButton = _targetTF.GetComponent<Button>();
                        if (targetButton)
                        {
                            targetButton.onClick.Invoke();
                        }
                    });
                }
            }
        }
    }
}
