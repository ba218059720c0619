/*
 * Keeps a minimap of registered MinimapMarker objects around the hero. Each marker added gets an
 * image created from a prefab, keyed by the marker's instance ID. Every 0.3 seconds an interval
 * pushes into a subject, and the subject's subscriber repositions every marker image. Targets
 * inside SearchRadius are placed by scaled offset from the hero, and targets outside it are pinned
 * to the minimap rim in their direction. The dictionary is created in Start, so markers can only
 * be added after Start has run.
 */
using TALNENIX.Manager;
using TALNENIX.World;
using System;
using System.Collections.Generic;
using R3;
using R3.Triggers;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using UnityEngine.Device;

namespace TALNENIX.UI
{
    public class MinimapController : MMSingleton<MinimapController>
    {
        private struct Marker
        {
            public Transform MarkerTargetTransform;
            public Image MarkerImage;
        }

        #region Control Variables
        /// <summary>
        /// The hero's world position is read fresh on each use, and casting to Vector2 drops z.
        /// </summary>
        private Vector2 HeroPosition => HeroManager.Instance.Hero.transform.position;
        #endregion

        #region Inspector
        public RectTransform MinimapRectTransform;

        public Image MarkerPrefab;
        public Transform MarkerAttachment;
        public float SearchRadius;

        public float MinimapMaginification;
        #endregion

        #region Private
        private readonly Subject<Unit> _minimapUpdate = new();

        private Dictionary<int, Marker> _markerDictionary;
        private float _minimapRadius;
        private float _sqrRadius;
        #endregion

        #region System Method
        void Start()
        {
            _markerDictionary = new Dictionary<int, Marker>();
            // The rim radius keeps a marker inside the map. For example, a 200-wide map with a
            // 20-wide marker gives (200 - 20) / 2 = 90.
            _minimapRadius = (MinimapRectTransform.rect.width - MarkerPrefab.rectTransform.rect.width) / 2;
            // Squared radius is compared with squared distance, which avoids a square root. For
            // example, a SearchRadius of 10 gives 100.
            _sqrRadius = Mathf.Pow(SearchRadius, 2);

            // AddTo ties both subscriptions to this component, so they end when it is destroyed.
            _minimapUpdate.Subscribe(_ =>
            {
                foreach (var marker in _markerDictionary)
                {
                    var itemPosition = (Vector2)marker.Value.MarkerTargetTransform.position;
                    if (DistanceItemToPlayer(itemPosition) < _sqrRadius)
                    {
                        DrawInRangeMarker(marker.Value.MarkerImage, itemPosition);
                    }
                    else
                    {
                        DrawOutRangeMarker(marker.Value.MarkerImage, itemPosition);
                    }
                }
            }).AddTo(this);

            // R3 style Interval using TimeSpan
            var timeInterval = System.TimeSpan.FromSeconds(0.3f);

            Observable.Interval(timeInterval)
                .Subscribe(_ =>
                {
                    _minimapUpdate.OnNext(Unit.Default);
                }).AddTo(this);
        }

        #endregion

        #region Public Method

        #endregion

        #region Control Method
        private float DistanceItemToPlayer(Vector2 itemPosition)
        {
            return (itemPosition - HeroPosition).sqrMagnitude;
        }

        private void DrawInRangeMarker(Image marker, Vector2 itemPosition)
        {
            var distance = itemPosition - HeroPosition;
            // The world offset is divided by the magnification. For example, an offset of (20,
            // -10) with magnification 2 places the marker at (10, -5).
            marker.rectTransform.anchoredPosition = new Vector2(distance.x / MinimapMaginification, distance.y / MinimapMaginification);
        }

        private void DrawOutRangeMarker(Image marker, Vector2 itemPosition)
        {
            var direction = (itemPosition - HeroPosition).normalized;
            // Only the direction is kept, so every out-of-range target sits on the rim at distance
            // _minimapRadius from the centre.
            marker.rectTransform.anchoredPosition = new Vector2(direction.x * _minimapRadius, direction.y * _minimapRadius);
        }

        public void AddMarker(MinimapMarker marker)
        {
            var markerImage = Instantiate(MarkerPrefab, MarkerAttachment);
            markerImage.name = $"{marker.name}_marker";
            markerImage.color = marker.MarkerColor;
            markerImage.transform.localScale = Vector3.one * marker.Scale;
            // This sets the sorting order on the canvas that holds the new image.
            markerImage.canvas.sortingOrder = marker.Order;
            // Dictionary.Add throws if the same marker is added twice.
            _markerDictionary.Add(marker.GetInstanceID(), new Marker
            {
                MarkerTargetTransform = marker.transform,
                MarkerImage = markerImage
            });
        }

        public void RemoveMarker(MinimapMarker marker)
        {
            var markerID = marker.GetInstanceID();
            // Removing a marker that was never added does nothing.
            if (_markerDictionary.TryGetValue(markerID, out var markerItem))
            {
                Destroy(markerItem.MarkerImage.gameObject);
                _markerDictionary.Remove(markerID);
            }
        }
        #endregion
    }
}
