/*
 * Certification report filter control that gives each instance a fresh report view model before
 * its markup loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.Certifications;

namespace ERP.Core.UserControls.Certifications.Filters;

public partial class CertificationReportFilter : DynaUserControl
{
    public CertificationReportFilter()
    {
        DataContext = new CertificationReportViewModel();
        InitializeComponent();
    }
}
