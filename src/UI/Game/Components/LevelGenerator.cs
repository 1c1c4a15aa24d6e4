/*
 * Builds a level's spawn plan ahead of time as four parallel lists with one entry per step, each
 * step Threshold units further along. A step gets a rocket pattern, a plane wave or neither, never
 * both. An active rocket or plane blocks new ones until its on-screen length, scaled by the
 * expected unit speed, has passed. Every step also gets a power-up entry and an obstacle template
 * index. Rocket, plane and power-up entries store the chosen index plus one, leaving 0 for none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SyroLio.Core;
using RBR.Config;
using LinqTools;
using RBR.UI.Game.Unit;

namespace RBR.UI.Game.Components
{
    public sealed class LevelGenerator : MonoBehaviour
    {
        public List<int> PlaneSequence = new List<int>();
        public List<int> RocketSequence = new List<int>();
        public List<int> PowerUpSequence = new List<int>();
        public List<int> TemplateSequence = new List<int>();
        
        public int LevelLength = 100;
        public int Threshold = 150;

		private float _planesLengthOnScreen = 590f;
		private float _rocketLengthOnScreen = 110f;
        
		private float _planeProbability = 0.2f;
		private float _rocketProbability = 0.25f;
        private float _powerUpProbability = 0.2f;

		private float _unitSpeedMultiplier = 1f;

        private int _lastPlanesTemplate = -1;
        private int _lastRocketTemplate = -1;
        private int _lastPowerUpIndexFromSequence = -1;

        private List<int> _randomPowerUpSequence = new List<int>();
        
		public void SetupLevel() {
            GenerateRandomPowerUpSequence();

			var planeActive = false;
			var rocketActive = false;
			var planeEnd = 0f;
			var rocketEnd = 0f;
            for (int i = 0; i < LevelLength; i++) {
                var advance = i * Threshold;
				// The multiplier grows with distance and is held between 1 and 1.5, so later
				// threats block more distance.
				_unitSpeedMultiplier = Mathf.Clamp(1f + (advance / UnitController.SPEED_INCREASE_THRESHOLD) * UnitController.SPEED_INCREASE_PERCENT, 1f, 1.5f);
				if (advance > planeEnd) {
					planeActive = false;
				}

				if (advance > rocketEnd) {
					rocketActive = false;
				}

				if (planeActive || rocketActive) {
					PlaneSequence.Add(0);
					RocketSequence.Add(0);
				} else if (UnityEngine.Random.value <= _rocketProbability) {
					rocketActive = true;
					rocketEnd = advance + _rocketLengthOnScreen * _unitSpeedMultiplier;

					RocketSequence.Add(GetRocketIndex());
					PlaneSequence.Add(0);
                } else if (UnityEngine.Random.value <= _planeProbability) {
					planeActive = true;
					// E.g. a wave at advance 0 with multiplier 1 ends at 590, so the steps at 150,
					// 300 and 450 are blocked and the step at 600 is free again.
					planeEnd = advance + _planesLengthOnScreen * _unitSpeedMultiplier;

                    PlaneSequence.Add(GetPlanesIndex());
					RocketSequence.Add(0);
				}
				else {
					PlaneSequence.Add(0);
					RocketSequence.Add(0);
				}
				
				PowerUpSequence.Add(GetPowerUpIndex());
                // planeActive is true here on the step where a wave starts and on every step it
                // blocks.
                TemplateSequence.Add(GetTemplateIndex(planeActive));
			}
		}

        private int GetTemplateIndex(bool isPlaneActive) {
            var templates = AppController.Instance.Templates.TemplateList;
            if (!isPlaneActive) {
                return UnityEngine.Random.Range(0, templates.Count);
            }
            // During a plane wave only PlatformsAdded templates qualify, and at least one must
            // exist for the pick to succeed.
            var availableTemplates = new List<int>();
            for (int i = 0; i < templates.Count; i ++) {
                if (templates[i].TemplateType == TemplateType.PlatformsAdded) {
                    availableTemplates.Add(i);
                }
            }

            return availableTemplates[UnityEngine.Random.Range(0, availableTemplates.Count)];
        }

        private int GetRocketIndex() {
            var count = AppController.Instance.RocketsConfig.RocketTemplates.Count;
            int i = UnityEngine.Random.Range(0, count);
            // Draws again while the pick repeats the last one, unless a single template is all there is.
            while (i == _lastRocketTemplate && count > 1) {
                i = UnityEngine.Random.Range(0, count);
            }

            _lastRocketTemplate = i;
            return i + 1;
        }

        private int GetPlanesIndex() {
            var count = AppController.Instance.PlanesConfig.PlaneTemplates.Count;
            int i = UnityEngine.Random.Range(0, count);
            // Redraws while the pick repeats the last wave, unless only one template exists.
            while (i == _lastPlanesTemplate && count > 1) {
                i = UnityEngine.Random.Range(0, count);
            }

            _lastPlanesTemplate = i;
            return i + 1;
        }

        private int GetPowerUpIndex() {
            if (UnityEngine.Random.value <= _powerUpProbability) {
                _lastPowerUpIndexFromSequence++;
                return _randomPowerUpSequence[_lastPowerUpIndexFromSequence] + 1;
            }

            return 0;
        }

        private void GenerateRandomPowerUpSequence() {
            var newList = new List<int>() { 0, 1, 2, 3, 4 };
            // Each block of five holds the values 0–4 once, so power-ups go through every kind
            // before repeating; GetPowerUpIndex reads them in order.
            for (int i = 0; i < LevelLength / 5; i++) {
                newList.Shuffle();
                _randomPowerUpSequence.AddRange(newList);
            }
        }
    }
}
