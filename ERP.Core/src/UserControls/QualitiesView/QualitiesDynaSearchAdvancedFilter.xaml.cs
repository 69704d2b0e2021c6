/*
 * Code-behind for the qualities advanced filter over dyna-search items. Without arguments it sets
 * no DataContext; given a filter view model, it wraps it in a
 * QualitiesDynaSearchAdvancedFilterViewModel.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database.DynaSearchs;

namespace ERP.Core.UserControls.QualitiesView;

/// <summary>
///     Interaction logic for QualitiesDynaSearchAdvancedFilter.xaml
/// </summary>
public partial class QualitiesDynaSearchAdvancedFilter : DynaUserControl
{
    #region Constructors and Destructors

    public QualitiesDynaSearchAdvancedFilter()
    {
        InitializeComponent();
    }

    #endregion

    #region Other Methods

    /// <summary>
    /// The filter view model is passed as given, and the new advanced-filter view model becomes
    /// DataContext before InitializeComponent builds the elements.
    /// </summary>
    public QualitiesDynaSearchAdvancedFilter(BaseDynaSearchFilterViewModel<QualityDynaSearchItem> filterViewModel)
    {
        DataContext = new QualitiesDynaSearchAdvancedFilterViewModel(filterViewModel);
        InitializeComponent();
    }

    #endregion
}
