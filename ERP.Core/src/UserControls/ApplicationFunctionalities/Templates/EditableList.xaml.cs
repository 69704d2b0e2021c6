/*
 * Puts keyboard focus in MixedFilterTextBox the first time the control loads. It also turns off
 * the control's input bindings while a MaterialDesign dialog is open. When the dialog opens, the
 * bindings are copied into InputBindingsLocal and cleared from the control. When it closes, the
 * stored bindings are added back.
 */
using MaterialDesignThemes.Wpf;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class EditableList
    {
        /// <summary>
        /// Holds the copy of the bindings that the closing handler restores. It is filled only
        /// while it is empty.
        /// </summary>
        public List<InputBinding> InputBindingsLocal { get; set; } = new List<InputBinding>();

        public EditableList()
        {
            this.InitializeComponent();
            this.ContextMenu = null;
            // Loaded can fire again each time the control re-enters the visual tree, so the
            // handler removes itself after its first run.
            this.Loaded += this.OnLoadedEventHandler;
        }

        private void OnLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            this.MixedFilterTextBox.Focus();
            // Unsubscribing here means focus moves to the filter box only on the first load, not
            // on later reloads.
            this.Loaded -= this.OnLoadedEventHandler;
        }

        private void DialogHost_DialogOpened(object sender, DialogOpenedEventArgs eventArgs)
        {
            // The copy is skipped when the list already has items, so repeated openings do not add
            // duplicates.
            if (this.InputBindingsLocal.Count == 0)
            {
                foreach (var binding in this.InputBindings)
                {
                    this.InputBindingsLocal.Add(binding as InputBinding);
                }
            }

            // With the bindings cleared, the control's shortcuts do not fire while the dialog is
            // open.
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
