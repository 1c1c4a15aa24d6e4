/*
 * Maps cosmetic enums to graphics: head types to sprite paths loaded with Resources.Load, body
 * types to the Spine skin names the Boy skeleton uses, and body types to the skeleton asset that
 * renders them. The shop preview uses all three to choose a skeleton, set its skin and swap in a
 * head sprite.
 */
using System.Collections.Generic;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI
{
    public sealed class SkinGraphicManager : MonoSingleton<SkinGraphicManager>
    {
        /// <summary>
        /// Paths are relative to a Resources folder; a head type missing from this map throws
        /// KeyNotFoundException in GetNewHeadSprite.
        /// </summary>
        private static Dictionary<HeadType, string> _headSprites =
            new Dictionary<HeadType, string>()
            {
                { HeadType.Afro, "Sprites/Heads/AfroHead" },
                { HeadType.Elephant, "Sprites/Heads/ElephantHead" },
                { HeadType.Frog, "Sprites/Heads/FrogHead" },
                { HeadType.Mohawk, "Sprites/Heads/MohawkHead" },
                { HeadType.NinjaHeadBeige, "Sprites/Heads/NinjaHeadBeige" },
                { HeadType.NinjaHeadBlack, "Sprites/Heads/NinjaHeadBlack" },
                { HeadType.NinjaHeadBlue, "Sprites/Heads/NinjaHeadBlue" },
                { HeadType.NinjaHeadBlueGreen, "Sprites/Heads/NinjaHeadBlueGreen" },
                { HeadType.NinjaHeadGreen, "Sprites/Heads/NinjaHeadGreen" },
                { HeadType.NinjaHeadPink, "Sprites/Heads/NinjaHeadPink" },
                { HeadType.NinjaHeadRed, "Sprites/Heads/NinjaHeadRed" },
                { HeadType.NinjaHeadWhite, "Sprites/Heads/NinjaHeadWhite" },
                { HeadType.Panda, "Sprites/Heads/PandaHead" },
                { HeadType.Standard, "Sprites/Heads/StandardHead" },
                { HeadType.TeddyBear, "Sprites/Heads/TeddyBearHead" },
                { HeadType.TopHat, "Sprites/Heads/TopHatHead" },
                { HeadType.Monkey, "Sprites/Heads/MonkeyHead" },
            };

        /// <summary>
        /// Values must equal skin names in the skeleton data, since ApplyCombinedOutfit passes them
        /// to SetSkin; a missing body type throws on lookup.
        /// </summary>
        private static Dictionary<BodyType, string> _costumeNames = new Dictionary<BodyType, string>()
        {
            { BodyType.BoyStandard, "standart" },
            { BodyType.Biker, "biker" },
            { BodyType.ClassicBlack, "classic_black" },
            { BodyType.ClassicBlue, "classic_blue" },
            { BodyType.ClassicGreen, "classic_green" },
            { BodyType.ClassicPink, "classic_pink" },
            { BodyType.ClassicRed, "classic_red" },
            { BodyType.ClassicWhite, "classic_white" },
            { BodyType.Clown, "clown" },
            { BodyType.DjKal, "djKal" },
            { BodyType.Girl, "girl" },
            { BodyType.LilSnoopy, "lilSnoopy" },
            { BodyType.NinjaBlue, "ninja_blue" },
            { BodyType.NinjaGreen, "ninja_green" },
            { BodyType.NinjaPink, "ninja_pink" },
            { BodyType.NinjaRed, "ninja_red" },
            { BodyType.NinjaWhite, "ninja_white" },
            { BodyType.Overalls, "overalls" },
        };

        /// <summary>
        /// Loads from Resources on each call; Resources.Load returns null when no sprite exists at
        /// the path.
        /// </summary>
        public Sprite GetNewHeadSprite(HeadType type)
        {
            return Resources.Load<Sprite>(_headSprites[type]);
        }

        public string GetBodyName(BodyType type)
        {
            return _costumeNames[type];
        }
        
        /// <summary>
        /// DjKal, Girl and LilSnoopy each have their own skeleton; every other body type, Clown and
        /// the Classic and Ninja colors included, falls back to the Boy skeleton, the only one that
        /// takes skins and head swaps.
        /// </summary>
        public BodyAsset GetBodyAsset(BodyType type)
        {
            if (type == BodyType.DjKal)
            {
                return BodyAsset.DjKal;
            }
            
            if (type == BodyType.Girl)
            {
                return BodyAsset.Girl;
            }
            
            if (type == BodyType.LilSnoopy)
            {
                return BodyAsset.Snoopy;
            }
            
            return BodyAsset.Boy;
        }
    }
}
