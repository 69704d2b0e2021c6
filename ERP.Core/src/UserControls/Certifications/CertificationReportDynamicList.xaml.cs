/*
 * Only loads the certification report list's XAML; it sets no DataContext, so its bindings resolve
 * against the one inherited from the parent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Controls;


namespace ERP.Core.UserControls.Certifications
{
    /// <summary>
    /// Logica di interazione per CertificationReportDynamicList.xaml
    /// </summary>
    public partial class CertificationReportDynamicList : UserControl, DynaUserControl
    {
        public CertificationReportDynamicList()
        {
            InitializeComponent();
        }
    }
}
