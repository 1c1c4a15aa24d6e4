/*
 * Marker attribute with no data.
 */
using System;

namespace SyroLio.UI
{
    public sealed class UseGesterRecognizerAttribute : Attribute
    {
        public UseGesterRecognizerAttribute()
        {

        }
    }
}
