using SyroLio.Core;
using UnityEngine;

namespace SyroLio.UI
{
    /// <summary>A singleton that makes live copies of product prefabs.</summary>
    public abstract class PrefabFactory<TFactory, TProduct> : MonoSingleton<TFactory>
        where TFactory : PrefabFactory<TFactory, TProduct>
        where TProduct : Component
    {
        public TProduct Create(TProduct prefab, Transform parent)
        {
            return Instantiate(prefab, parent);
        }
    }
}
