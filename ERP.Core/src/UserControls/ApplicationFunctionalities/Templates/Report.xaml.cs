/*
 * Turns off the Report control's input bindings while a MaterialDesign dialog is open. On opening,
 * the bindings are saved into InputBindingsLocal and cleared from the control. On closing, each
 * saved binding is added back.
 */
using MaterialDesignThemes.Wpf;
using System.Collections.Generic;
using System.Windows.Input;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class Report
    {
        /// <summary>
        /// Holds the saved copy of the bindings. It keeps its contents across dialogs after the
        /// first one it is filled in.
        /// </summary>
        public List<InputBinding> InputBindingsLocal { get; set; } = new List<InputBinding>();

        public Report()
        {
            InitializeComponent();
            // A local null value takes precedence over a context menu that a style would set.
            ContextMenu = null;
        }

        private void DialogHost_DialogOpened(object sender, DialogOpenedEventArgs eventArgs)
        {
            // The copy happens only while the list is empty, so reopening does not add the same
            // bindings twice.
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
