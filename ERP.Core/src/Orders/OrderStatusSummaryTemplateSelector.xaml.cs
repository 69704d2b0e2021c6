/*
 * Shows a dialog listing order status summary templates and records which one the user picks. The
 * dialog builds its view model from the given paths, and the view model turns each path into a
 * TemplateItem carrying a display name. The select command stores the chosen template in
 * SelectedTemplate and hides the dialog. The cancel command only hides it, so SelectedTemplate
 * keeps its previous value, which is null unless something else set it. Both commands hide the
 * dialog through the MetroWindow and dialog instance passed in, so those must be the pair that
 * showed it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;
using System;

namespace ERP.Core.Orders
{
    public partial class OrderStatusSummaryTemplateSelector : CustomDialog
    {
        public OrderStatusSummaryTemplateSelector(List<string> templates, MetroWindow window)
        {
            // The DataContext is set before InitializeComponent, so the bindings in the markup
            // resolve against the view model as soon as they are created.
            DataContext = new OrderStatusSummaryTemplateSelectorViewModel(templates, window, this);
            InitializeComponent();
        }

    }

    public class OrderStatusSummaryTemplateSelectorViewModel
    {
        private Interfaces.DelegateCommand _closeDialogAndSetTemplateCommand;
        private Interfaces.DelegateCommand _closeCrystalTemplateSelectorCommand;

        public Interfaces.DelegateCommand CloseDialogAndSetTemplateCommand
        {
            get
            {
                // The command is created on first access and then reused. The parameter is cast to
                // string, so a non-string parameter throws InvalidCastException, and a null
                // parameter stores null as the selection.
                if (_closeDialogAndSetTemplateCommand == null) _closeDialogAndSetTemplateCommand = new Interfaces.DelegateCommand(
                     param => CloseDialogAndSetTemplate((string)param)
                     );
                return _closeDialogAndSetTemplateCommand;
            }
        }
        public Interfaces.DelegateCommand CloseCrystalTemplateSelectorCommand
        {
            get
            {
                if (_closeCrystalTemplateSelectorCommand == null) _closeCrystalTemplateSelectorCommand = new Interfaces.DelegateCommand(
                     param => CloseCrystalTemplateSelector()
                     );
                return _closeCrystalTemplateSelectorCommand;
            }
        }
        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }
        public List<TemplateItem> Templates { get; set; }
        public string SelectedTemplate { get; set; }

        public OrderStatusSummaryTemplateSelectorViewModel(List<string> templates, MetroWindow window, CustomDialog customDialog)
        {
            // Items keep the order of the incoming list. A null entry in that list throws when its
            // TemplateItem splits the path.
            Templates = new List<TemplateItem>();
            foreach(var t in templates)
            {
                Templates.Add(new TemplateItem(t));
            }
            Window = window;
            CustomDialog = customDialog;
        }

        private void CloseDialogAndSetTemplate(string template)
        {
            // The selection is stored before the dialog is hidden, so it is already set by the
            // time the dialog closes.
            SelectedTemplate = template;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        public void CloseCrystalTemplateSelector()
        {
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        public class TemplateItem
        {
            public string FullPath { get; set; }
            public string Name { get; set; }
            public string FullName { get; set; }

            public TemplateItem(string fullPath)
            {
                FullPath = fullPath;
                // The text after the last backslash. For example,
                // "C:\T\OrderStatusSummary_Compact" gives "OrderStatusSummary_Compact". A path
                // ending in a backslash gives an empty string.
                FullName = fullPath.Split('\\').LastOrDefault();
                // The text after the last underscore becomes the display name, so
                // "OrderStatusSummary_Compact" shows "Compact". A name with no underscore is shown
                // whole. An empty name, a blank name or exactly "OrderStatusSummary" shows
                // "Standard".
                Name = !string.IsNullOrWhiteSpace(FullName) && FullName != "OrderStatusSummary" ? FullName.Split('_').LastOrDefault() : "Standard";
            }
        }
    }
}
