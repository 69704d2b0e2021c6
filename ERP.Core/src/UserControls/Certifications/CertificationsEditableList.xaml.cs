/*
 * Shows the certifications list, creating its own list view model with a fixed true flag before
 * the markup loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Certifications;

public partial class CertificationsEditableList : DynaUserControl
{
    public CertificationsEditableList()
    {
        DataContext = new CertificationsEditableListViewModel(true);
        InitializeComponent();
    }
}
