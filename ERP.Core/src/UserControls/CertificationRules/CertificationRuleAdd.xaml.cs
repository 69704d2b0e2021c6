/*
 * Hosts the certification rule add form, wrapping the owning list's view model and a rule model in
 * a new add view model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CertificationRules;

public partial class CertificationRuleAdd
{
    public CertificationRuleAdd()
    {
        InitializeComponent();
    }

    /// <summary>
    /// DataContext is set before InitializeComponent so bindings resolve against the view model
    /// while the markup loads.
    /// </summary>
    public CertificationRuleAdd(CertificationRulesEditableListViewModel editableListViewModel, CertificationRuleModel model)
    {
        DataContext = new CertificationRuleAddViewModel(editableListViewModel, model);
        InitializeComponent();
    }
}
