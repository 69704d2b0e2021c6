/*
 * Hosts the exportable-fields manager for one report template, with two grids in its XAML.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaReports;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports;

public partial class DynaReportTemplateExportableFieldsManager : UserControl
{
    #region Constructors

    /// <summary>
    /// Parameterized Constructor
    /// </summary>
    public DynaReportTemplateExportableFieldsManager(DynaReportMapDynaReportTemplate template)
    {
        // The given template is wrapped in its own view model, and that view model is set before
        // InitializeComponent so the grids' bindings find it on load.
        DataContext = new DynaReportTemplateExportableFieldsManagerViewModel(template);

        InitializeComponent();
    }

    #endregion
}
