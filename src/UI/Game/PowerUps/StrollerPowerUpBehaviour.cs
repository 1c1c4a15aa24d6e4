/*
 * Applies the stroller power-up by passing its model to the unit's Ride.
 */
using SyroLio.Core;
using RBR.UI.Game.Unit;
using UnityEngine;

namespace RBR.UI.Game.PowerUps
{
    public sealed class StrollerPowerUpBehaviour : PowerUpBehaviour
    {
        protected override void OnApply(UnitController unitController)
        {
            unitController.Ride(Model);
        }
    }
}
