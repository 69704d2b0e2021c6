/*
 * Rate add control; the two-argument constructor wraps the owning list's view model and a rate
 * model in a new add view model before the markup loads.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Rates;

public partial class RateAdd : DynaUserControl
{
    public RateAdd()
    {
        InitializeComponent();
    }

    public RateAdd(RatesEditableListViewModel editableListViewModel, RateModel model)
    {
        DataContext = new RateAddViewModel(editableListViewModel, model);
        InitializeComponent();
    }
}
