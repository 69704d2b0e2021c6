using System.Windows.Input;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// An add entry that carries the command it runs, for lists whose entries each add something
    /// different.
    /// </summary>
    public class CustomAddType : AddType
    {
        public ICommand Command { get; set; }

        public CustomAddType(string name, object commandParam, PackIconKind? packIcon, ICommand command) : base(name, commandParam, packIcon)
        {
            Command = command;
        }
    }
}
