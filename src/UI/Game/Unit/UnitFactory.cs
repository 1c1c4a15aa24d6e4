/*
 * Turns a body type into one of four prefab families through SkinGraphicManager, then loads and
 * instantiates that prefab from Resources and returns its UnitController. Only the Boy prefab has
 * a skin applied to it.
 */
using System.Collections.Generic;

using SyroLio.Core;

using UnityEngine;


namespace RBR.UI.Game.Unit
{
    public sealed class UnitFactory : MonoBehaviour
    {
        private Dictionary<BodyAsset, string> _unitTypeToPrefab;

        private UnitFactory()
        {
            _unitTypeToPrefab = new Dictionary<BodyAsset, string>
            {
                { BodyAsset.Boy, "Units/Boy" },
                { BodyAsset.Girl, "Units/Girl" },
                { BodyAsset.MelviRel, "Units/MelviRel" },
                { BodyAsset.Snoopy, "Units/Snoopy" }
            };
        }

        public UnitController CreateInstance(BodyType bodyType, HeadType headType)
        {
            BodyAsset bodyAsset = MonoSingleton<SkinGraphicManager>.Instance.GetBodyAsset(bodyType);

            // An asset missing from _unitTypeToPrefab throws KeyNotFoundException here.
            GameObject prefab = (GameObject)Resources.Load(_unitTypeToPrefab[bodyAsset]);
            UnitController unit = Instantiate<GameObject>(prefab).GetComponent<UnitController>();

            if (bodyAsset == BodyAsset.Boy)
            {
                unit.ApplySkin(bodyType, headType);
            }

            return unit;
        }
    }
}
