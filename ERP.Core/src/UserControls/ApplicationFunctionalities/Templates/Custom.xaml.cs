/*
 * Turns off the control's input bindings while a MaterialDesign dialog is open, and turns them
 * back on when it closes. When the dialog opens, the bindings are copied into InputBindingsLocal
 * and removed from the control. When it closes, every stored binding is added back.
 */
using MaterialDesignThemes.Wpf;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class Custom
    {
        /// <summary>
        /// Holds the copy that the closing handler adds back. It is filled once and kept for later
        /// dialogs.
        /// </summary>
        public List<InputBinding> InputBindingsLocal { get; set; } = new List<InputBinding>();

        public Custom()
        {
            InitializeComponent();
            // A local null value overrides any context menu that a style would supply.
            ContextMenu = null;
        }

        private void DialogHost_DialogOpened(object sender, DialogOpenedEventArgs eventArgs)
        {
            // The copy is skipped when the list already has items, so a second opening does not
            // store each binding twice. If the control had no bindings, the list stays empty and
            // the next opening copies again.
            if (this.InputBindingsLocal.Count == 0)
            {
                foreach (var binding in this.InputBindings)
                {
                    this.InputBindingsLocal.Add(binding as InputBinding);
                }
            }

            this.InputBindings.Clear();
        }

        private void DialogHost_DialogClosing(object sender, DialogClosingEventArgs eventArgs)
        {
            foreach (var local in this.InputBindingsLocal)
            {
                this.InputBindings.Add(local);
            }
        }
    }
}
