/*
 * Builds explicit keyboard and gamepad navigation for the active Selectable children of a
 * GridLayoutGroup. The children are treated, in hierarchy order, as rows of constraintCount
 * columns. Moves off the grid's edges go to the configured exit Selectables. Navigation is rebuilt
 * only when ApplyNavigation is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MoreMountains.TopDownEngine;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(GridLayoutGroup))]
    [DisallowMultipleComponent]
    public class GridUINavigationRestrictor : MonoBehaviour
    {
        /// <summary>
        /// Edge targets: leftExit is used for column 0, rightExit for the last column or the last
        /// item, upExit for row 0, and downExit for the last row. Any of them may be left null.
        /// </summary>
        public Selectable leftExit;
        public Selectable rightExit;
        public Selectable upExit;
        public Selectable downExit;

        public void ApplyNavigation() 
        {
            GridLayoutGroup grid = GetComponent<GridLayoutGroup>();
            List<Selectable> activeButtons = new List<Selectable>();

            // Gather all active and selectable buttons
            foreach (Transform child in transform)
            {
                Selectable selectable = child.GetComponent<Selectable>();
                if (selectable != null && selectable.gameObject.activeInHierarchy) // 활성화된 오브젝트만 추가
                {
                    activeButtons.Add(selectable);
                }
            }           


            int columns = grid.constraintCount;

            for (int i = 0; i < activeButtons.Count; i++)
            {
                Navigation nav = new Navigation();
                nav.mode = Navigation.Mode.Explicit;

                int row = i / columns;
                int col = i % columns;

                // Up
                if (row > 0) nav.selectOnUp = activeButtons[i - columns];
                else nav.selectOnUp = upExit;

                // Down
                if (row < (activeButtons.Count - 1) / columns) nav.selectOnDown = activeButtons[Mathf.Min(i + columns, activeButtons.Count - 1)];
                else nav.selectOnDown = downExit;

                // Left
                if (col > 0) nav.selectOnLeft = activeButtons[i - 1];
                else nav.selectOnLeft = leftExit;

                // Right
                if (col < columns - 1 && i + 1 < activeButtons.Count) nav.selectOnRight = activeButtons[i + 1];
                else nav.selectOnRight = rightExit;

                // The whole Navigation struct is replaced, so any navigation set on the button
                // beforehand is overwritten.
                activeButtons[i].navigation = nav;
            }
        }
    }
}
