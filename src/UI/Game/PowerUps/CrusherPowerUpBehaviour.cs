/*
 * Applies the crusher power-up by running UnitCrusherCommand on the unit's GameObject with this
 * power-up's model.
 */
using SyroLio.Core;
using SyroLio.UI;
using RBR.UI.Game.Unit;
using RBR.UI.Game.Unit.Commands;
using UnityEngine;

namespace RBR.UI.Game.PowerUps
{
    public sealed class CrusherPowerUpBehaviour : PowerUpBehaviour
    {
        protected override void OnApply(UnitController unitController)
        {
            MonoCommand.ExecuteOn<UnitCrusherCommand>(unitController.gameObject, Model);
        }
    }
}
