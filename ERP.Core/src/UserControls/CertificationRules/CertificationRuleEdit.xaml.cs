/*
 * Hosts the certification rule edit form, building its edit view model from the owning list's view
 * model and an integer id.
 */
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CertificationRules;

public partial class CertificationRuleEdit
{
    public CertificationRuleEdit()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The id is passed on unchanged, while the parameterless constructor leaves DataContext unset
    /// here.
    /// </summary>
    public CertificationRuleEdit(CertificationRulesEditableListViewModel editableListViewModel, int quoteId)
    {
        DataContext = new CertificationRuleEditViewModel(editableListViewModel, quoteId);
        InitializeComponent();
    }
}
