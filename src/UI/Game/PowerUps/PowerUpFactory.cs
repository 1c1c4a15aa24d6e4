/*
 * Builds power-ups from Resources. The constructor maps each of five power-up types to a prefab
 * path and a sprite path. CreateInstance loads and clones the prefab and hands it the model, and
 * GetPowerUpSprite loads the matching sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RBR.UI.Game.PowerUps
{
    public sealed class PowerUpFactory : MonoBehaviour
    {
        private Dictionary<PowerUpType, string> _powerUpToPrefab;
        private Dictionary<PowerUpType, string> _powerUpSprites;

        private PowerUpFactory()
        {
            _powerUpToPrefab = new Dictionary<PowerUpType, string>{
				{PowerUpType.Wings, "PowerUps/Wings"},
                {PowerUpType.Stroller, "PowerUps/Stroller"},
                {PowerUpType.Magnet, "PowerUps/CoinsMagnet"},
                {PowerUpType.ForwardBoost, "PowerUps/ForwardBoost"},
                {PowerUpType.Crusher, "PowerUps/Crusher"}
            };
            _powerUpSprites = new Dictionary<PowerUpType, string>
            {
                {PowerUpType.Wings, "Sprites/Game/PowerUps/Vitamins (Wings PowerUp)"},
                {PowerUpType.Stroller, "Sprites/Game/PowerUps/Candies (Stroller PowerUp)"},
                {PowerUpType.Magnet, "Sprites/Game/PowerUps/Milk (CoinMagnet PowerUp)"},
                {PowerUpType.ForwardBoost, "Sprites/Game/PowerUps/Ring (ForwardBoost PowerUp)"},
                {PowerUpType.Crusher, "Sprites/Game/PowerUps/Vegetables (Crusher PowerUp)"}
            };
        }

        public PowerUpBehaviour CreateInstance(PowerUpModel model)
        {
            // The prefab's root must carry a PowerUpBehaviour. A type missing from the map throws
            // KeyNotFoundException from the dictionary lookup.
            var powerUp =
                Instantiate((GameObject) Resources.Load(_powerUpToPrefab[model.Type])).GetComponent<PowerUpBehaviour>();
            powerUp.Model = model;
            return powerUp;
        }

        public Sprite GetPowerUpSprite(PowerUpType type)
        {
            // Calls Resources.Load on every request; nothing here caches the sprite.
            return Resources.Load<Sprite>(_powerUpSprites[type]);
        }
    }
}
