/*
 * Runs a wave of enemy planes. Start fills a left and a right pool, each with the serialized plane
 * and three clones. SetupPlanes then takes an inactive plane of the matching side for each entry
 * of a configured template, subscribes to its events, configures it and shows it. Each plane's
 * deactivation hides it and returns it to its pool, lowering the live count until PlanesDeactived
 * fires at zero. PlanesShot is relayed each time any plane raises Shot. Start must have run before
 * SetupPlanes, or the pools are empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RBR.Config;
using SyroLio.Core;

namespace RBR.UI.Game.Obstacles.Plane
{
    public sealed class PlaneSetController : MonoBehaviour
    {
        /// <summary>
        /// Raised once the last plane of the current wave has deactivated.
        /// </summary>
        public event Action PlanesDeactived;
        public event Action PlanesShot;

        /// <summary>
        /// Replaced by a fresh list on each SetupPlanes call, so it holds only the planes of the
        /// latest wave.
        /// </summary>
        public List<PlaneController> ActivePlanes;

        [SerializeField] private RectTransform _holder;
        [SerializeField] private PlaneController _leftPlane;
        [SerializeField] private PlaneController _rightPlane;

        /// <summary>
        /// Number of planes in the current wave that are still active; it counts down in
        /// OnDeactivated.
        /// </summary>
        private int _planesCount;

        private readonly List<PlaneController> _leftPlanesPool = new List<PlaneController>();
        private readonly List<PlaneController> _rightPlanesPool = new List<PlaneController>();

        void Start()
        {
            _leftPlanesPool.Add(_leftPlane);
            _rightPlanesPool.Add(_rightPlane);

            // Each pool ends up with four planes: the serialized one and three clones parented
            // under _holder.
            for (var i = 0; i < 3; i++)
            {
                _leftPlanesPool.Add(Instantiate(_leftPlane, _holder));
                _rightPlanesPool.Add(Instantiate(_rightPlane, _holder));
            }
        }

        public void SetupPlanes(int planeTemplateIndex, float speedMultiplier)
        {
            ActivePlanes = new List<PlaneController>();
            _planesCount = 0;
            var template = AppController.Instance.PlanesConfig.PlaneTemplates[planeTemplateIndex];
            for (int i = 0; i < template.Planes.Count; i++)
            {
                // Only inactive planes are handed out, so at most four planes of one side can be
                // active at once.
                var plane = GetInactivePlane(template.Planes[i].PlaneType);
                plane.Deactivated += OnDeactivated;
                plane.Shot += OnPlaneShot;
                plane.Setup(template.Planes[i],speedMultiplier);
                plane.gameObject.SetActive(true);
                _planesCount++;
                ActivePlanes.Add(plane);
            }
        }

        private void OnDeactivated(PlaneController plane)
        {
            // Unsubscribing before the plane goes back to the pool keeps a reused plane from
            // calling these handlers twice in a later wave.
            plane.Deactivated -= OnDeactivated;
            plane.Shot -= OnPlaneShot;
            plane.gameObject.SetActive(false);
            _planesCount--;
            // Example: a template of three planes sets the count to 3, and the third deactivation
            // brings it to 0 and raises PlanesDeactived.
            if (_planesCount == 0)
                PlanesDeactived.SafeInvoke();
        }

        private void OnPlaneShot()
        {
            PlanesShot?.Invoke();
        }

        private PlaneController GetInactivePlane(PlaneType type)
        {
            // Any type other than LeftPlane draws from the right pool.
            var pool = type == PlaneType.LeftPlane ? _leftPlanesPool : _rightPlanesPool;
            for (var i = 0; i < pool.Count; i++)
            {
                if (!pool[i].gameObject.activeSelf)
                    return pool[i];
            }
            return null;
        }
    }
}
