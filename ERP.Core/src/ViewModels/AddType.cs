/*
 * Holds a name, an untyped command parameter and an optional Material Design icon; the constructor
 * sets all three, and each remains publicly settable afterwards.
 */
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels
{
    public class AddType
    {
        public string Name { get; set; }
        public object CommandParam { get; set; }
        public PackIconKind? Icon { get; set; }

        /// <summary>
        /// Stores the arguments unchecked, so a null name, parameter or icon is kept as given.
        /// </summary>
        public AddType(string name, object commadParam, PackIconKind? packIcon)
        {
            Name = name;
            CommandParam = commadParam;
            Icon = packIcon;
        }
    }
}
