/*
 * Shows the queued power-up sprites in a fixed row of slot images, one sprite per slot, and hides
 * the whole queue object when the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.Game.Components
{
    public sealed class PowerUpQueueBehaviour : MonoBehaviour
    {
        [SerializeField] private List<Image> _images = new List<Image>();

        public void UpdateQueue(List<Sprite> sprites)
        {
            gameObject.SetActive(sprites.Count > 0);
            
            for (int i = 0; i < _images.Count; i++)
            {
                _images[i].gameObject.SetActive(false);
            }
            
            // Every slot was hidden first, so slots left over from a longer earlier queue don't
            // stay visible. The clamp drops sprites past the last slot: with 5 sprites and 3
            // images, only slots 0 to 2 are filled.
            for (int i = 0; i < Mathf.Clamp(sprites.Count, 0, _images.Count); i++)
            {
                _images[i].gameObject.SetActive(true);
                _images[i].sprite = sprites[i];
            }
        }
    }
}
