/*
 * A PrefabFactory for platforms; all of its behaviour comes from the base class.
 */
using SyroLio.UI;
using UnityEngine;

namespace RBR.UI.Game.Platforms
{
    public class PlatformFactory : PrefabFactory<PlatformFactory, MonoBehaviour>
    {
    }
}
