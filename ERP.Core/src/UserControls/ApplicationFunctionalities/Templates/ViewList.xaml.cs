/*
 * Focuses the mixed filter box the first time the control loads. While a MaterialDesign dialog is
 * open, it also removes all of the control's keyboard input bindings, so their shortcuts cannot
 * fire, and puts them back when the dialog closes. The bindings are copied into InputBindingsLocal
 * only on the first dialog open, and that copy is reused for every later open and close.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels;
using MaterialDesignThemes.Wpf;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using ERP.Core.ViewModels.Base;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Windows.Threading;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    /// <summary>
    /// Interaction logic for ViewList.xaml
    /// </summary>
    public partial class ViewList : ContentPresenterTemplate
    {
        public List<InputBinding> InputBindingsLocal { get; set; } = new List<InputBinding>();
        public ViewList()
        {
            InitializeComponent();
            ContextMenu = null;
            Loaded += OnLoadedEventHandler;
        }

        private void OnLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            MixedFilterTextBox.Focus();

            // Unsubscribing makes the focus call happen once, even if Loaded fires again when the
            // control re-enters the visual tree.
            Loaded -= OnLoadedEventHandler;
        }

        private void DialogHost_DialogOpened(object sender, DialogOpenedEventArgs eventArgs)
        {
            // After the first close the cache is already filled, so it is not appended to again;
            // otherwise each open would add duplicates that the close handler would then re-add.
            if (InputBindingsLocal.Count == 0)
            {
                foreach (InputBinding b in InputBindings)
                {
                    this.InputBindingsLocal.Add(b);
                }
            }

            InputBindings.Clear();
        }

        private void DialogHost_DialogClosing(object sender, DialogClosingEventArgs eventArgs)
        {
            foreach (var b in InputBindingsLocal)
            {
                this.InputBindings.Add(b);
            }
        }
    }
}
