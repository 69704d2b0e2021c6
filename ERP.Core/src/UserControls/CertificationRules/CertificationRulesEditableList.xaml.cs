/*
 * Shows the certification rules list, creating its own list view model with a fixed true flag
 * before the markup loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CertificationRules;

public partial class CertificationRulesEditableList : DynaUserControl
{
    public CertificationRulesEditableList()
    {
        DataContext = new CertificationRulesEditableListViewModel(true);
        InitializeComponent();
    }
}
