/*
 * Rate edit control that, given the owning list's view model and a rate id, builds its edit view
 * model before the markup loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Rates;

public partial class RateEdit : DynaUserControl
{
    public RateEdit()
    {
        InitializeComponent();
    }

    public RateEdit(RatesEditableListViewModel editableListViewModel, int rateId)
    {
        DataContext = new RateEditViewModel(editableListViewModel, rateId);
        InitializeComponent();
    }
}
