/*
 * Hosts the quote rows report: a QuoteRowsReportViewModel built with a fixed code becomes
 * DataContext before the XAML and its filter controls load.
 */
using ERP.Core.ViewModels.DynaReports.QuoteRowsReport;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.QuoteRowsReport;

public partial class QuoteRowsReport : UserControl
{
    #region Constructors

    /// <summary>
    /// Default Constructor
    /// </summary>
    public QuoteRowsReport()
    {
        DataContext = new QuoteRowsReportViewModel("YYY");

        InitializeComponent();
    }

    #endregion
}
