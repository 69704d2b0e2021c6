/*
 * Attribute holding one Category string; AllowMultiple lets a target carry several, and derived
 * types do not inherit them.
 */
using System;
using System.Linq;

namespace Fennetix.Common.Controls.WPF
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public class IconCategoryAttribute : Attribute
    {
        public String Category { get; set; }
        public IconCategoryAttribute(String category)
        {
            this.Category = category;
        }
    }
}
