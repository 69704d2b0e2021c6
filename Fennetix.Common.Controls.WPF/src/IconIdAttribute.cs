/*
 * Attribute holding one Id string, allowed once per target and not inherited by derived types.
 */
using System;
using System.Linq;

namespace Fennetix.Common.Controls.WPF
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class IconIdAttribute : Attribute
    {
        public string Id { get; set; }
        public IconIdAttribute(String id)
        {
            this.Id = id;
        }
    }
}
