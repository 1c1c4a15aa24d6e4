/*
 * Declares a coin prefab factory, adding nothing to PrefabFactory.
 */
using UnityEngine;
using SyroLio.UI;

namespace RBR.UI.Game.Components
{
    public sealed class CoinFactory : PrefabFactory<CoinFactory, MonoBehaviour>
    {
    }
}
