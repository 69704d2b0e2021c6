/*
 * Dialog that lists the given templates, backed by a CrystalTemplateSelectorViewModel that holds
 * the list, the owning window and this dialog so it can hide it.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.Generic;
using ERP.Domain.Components.Exporter;

namespace ERP.Core.DynaReports.Base
{
    /// <summary>
    /// Interaction logic for CrystalTemplateSelector.xaml
    /// </summary>
    public partial class CrystalTemplateSelector : CustomDialog
    {
        public CrystalTemplateSelector(List<CrystalTemplate> crystalTemplates, MetroWindow window)
        {
            // The data context is assigned before InitializeComponent, so XAML bindings resolve
            // against the view model as the markup loads.
            DataContext = new CrystalTemplateSelectorViewModel(crystalTemplates, window, this);

            InitializeComponent();
        }
    }
}
