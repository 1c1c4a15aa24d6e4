/*
 * Attribute that records a scene name given in its constructor.
 */
using System;

namespace SyroLio.UI
{
    public sealed class UISceneNameAttribute : Attribute
    {
        public readonly string Name;

        public UISceneNameAttribute(string name)
        {
            Name = name;
        }
    }
}
