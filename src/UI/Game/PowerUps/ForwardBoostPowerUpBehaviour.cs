/*
 * Applies the forward boost by running UnitForwardBoostCommand on the unit's GameObject with this
 * power-up's model.
 */
using SyroLio.Core;
using RBR.UI.Game.Unit;
using RBR.UI.Game.Unit.Commands;
using UnityEngine;

namespace RBR.UI.Game.PowerUps
{
    public sealed class ForwardBoostPowerUpBehaviour : PowerUpBehaviour
    {
        protected override void OnApply(UnitController unitController)
        {
            MonoCommand.ExecuteOn<UnitForwardBoostCommand>(unitController.gameObject, Model);
        }
    }
}
