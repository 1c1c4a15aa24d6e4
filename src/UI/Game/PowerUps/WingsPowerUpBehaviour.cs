/*
 * Applies the wings power-up by passing its model to the unit's Fly.
 */
using SyroLio.Core;
using RBR.UI.Game.Unit;
using UnityEngine;

namespace RBR.UI.Game.PowerUps
{
    public sealed class WingsPowerUpBehaviour : PowerUpBehaviour
    {
        protected override void OnApply(UnitController unitController)
        {
            unitController.Fly(Model);
        }
    }
}
