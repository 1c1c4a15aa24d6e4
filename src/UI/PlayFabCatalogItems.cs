/*
 * Shapes for PlayFab catalog item custom data and a singleton that holds catalog items grouped by
 * category. Cosmetic data gives a skin name with body and head types. Ability data gives a
 * power-up type, level and duration, the same fields as the model's power-up entries. The
 * singleton keeps three dictionaries, for body, head and ability items, each mapping a string key
 * to a list of PlayFab catalog items.
 */
using System.Collections.Generic;
using SyroLio.Core;
using PlayFab.ClientModels;

namespace RBR.UI
{
    public sealed class CatalogItemCustomData
    {
        public string SkinName;
        public BodyType BodyType;
        public HeadType HeadType;
    }

    public sealed class AbilityItemCustomData
    {
       public PowerUpType Type;
       public Level Level;
       public int Duration;
    }
    
    public sealed class PlayFabCatalogItems : MonoSingleton<PlayFabCatalogItems>
    {
        public Dictionary<string, List<CatalogItem>> BodyCatalogDictionary = new Dictionary<string, List<CatalogItem>>();
        public Dictionary<string, List<CatalogItem>> HeadCatalogDictionary = new Dictionary<string, List<CatalogItem>>();
        public Dictionary<string, List<CatalogItem>> AbilityCatalogDictionary = new Dictionary<string, List<CatalogItem>>();
    }
}
