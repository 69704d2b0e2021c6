/*
 * Marker attribute with no data, allowed on any target and not inherited by derived types.
 */
using System;
using System.Linq;

namespace Fennetix.Common.Controls.WPF
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class IconAliasAttribute : Attribute
    {
        public IconAliasAttribute()
        {

        }
    }
}
