/*
 * Fills a set of resource counters from a map of guid to count, and toggles a RectMask2D while the
 * pointer is held. Show matches each counter's targetResource.guid against the map keys, and
 * counters without a match keep their current text. Pressing disables the mask so content outside
 * its rect becomes visible, and releasing enables it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Dradaria;

namespace TALNENIX.UI
{
    public class TechtreeResourceCounterListView : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
    {
        public List<TechtreeResourceCounter> counters = new List<TechtreeResourceCounter>();
        public RectMask2D mask;

        protected bool _isFoldOut;

        public virtual void Reset()
        {
            foreach (var counter in counters)
            {
                counter.Reset();
            }
        }

        /// <summary>
        /// Every counter is compared with every map entry, so the work is counters times entries.
        /// </summary>
        public virtual void Show(Dictionary<string, int> techtreeResources)
        {
            foreach (var tr in counters)
            {
                foreach (var tr2 in techtreeResources)
                {
                    if (tr.targetResource.guid == tr2.Key)
                    {
                        tr.Show(tr2.Key, tr2.Value);
                    }
                }
            }
        }

        protected virtual void FoldOut()
        {
            // Further pointer-down events while already folded out do nothing.
            if (_isFoldOut)
                return;

            _isFoldOut = true;
            {
                if (mask)
                    mask.enabled = false;
            }
            D.Log("Fold Out");
        }

        protected virtual void Fold()
        {
            // Fold has no guard, so it runs on every pointer-up.
            _isFoldOut = false;
            if (mask)
                mask.enabled = true;

            D.Log("Fold");
        }

        public virtual void OnPointerUp(PointerEventData data)
        {
            Fold();
        }

        public virtual void OnPointerDown(PointerEventData data)
        {
            FoldOut();
        }
    }
}
