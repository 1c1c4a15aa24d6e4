/*
 * JSON config read from resources as templates.json, listing templates; each template has a type
 * and a list of items, and each item gives its item, platform and lego types and a position.
 */
using System;
using System.Collections.Generic;
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using UnityEngine;

namespace RBR.Config
{
    [Serializable]
    public sealed class TemplateItemInfo
    {
        public TemplateItemType ItemType;
        public PlatformType Platform;
        public LegoType LegoType;
        /// <summary>
        /// A Vector2, so item positions here have two components, unlike the Vector3 positions used
        /// in the planes and rockets configs.
        /// </summary>
        public Vector2 Position;
    }

    [Serializable]
    public sealed class TemplateInfo
    {
        public TemplateType TemplateType;
        public List<TemplateItemInfo> TemplateItems = new List<TemplateItemInfo>();
    }

    [Serializable]
    public sealed class TemplatesConfig : Config<TemplatesConfig, JsonSerializationPolicy>
    {
        public const string FILE_NAME = "templates.json";
        public List<TemplateInfo> TemplateList = new List<TemplateInfo>();

        public TemplatesConfig() : base(FILE_NAME)
        {
        }
    }
}
