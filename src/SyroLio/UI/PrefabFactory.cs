using SyroLio.Core;
using UnityEngine;

namespace SyroLio.UI
{
    /// <summary>A singleton factory of TProduct prefabs.</summary>
    public abstract class PrefabFactory<TFactory, TProduct> : MonoSingleton<TFactory>
        where TFactory : PrefabFactory<TFactory, TProduct>
        where TProduct : Component
    {
    }
}
