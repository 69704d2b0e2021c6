/*
 * Code-behind for the qualities advanced filter over view items. Without arguments it sets no
 * DataContext; given a filter view model, it wraps it in a QualitiesViewAdvancedFilterViewModel.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database.Views;

namespace ERP.Core.UserControls.QualitiesView;

/// <summary>
///     Interaction logic for QualitiesViewAdvancedFilter.xaml
/// </summary>
public partial class QualitiesViewAdvancedFilter : DynaUserControl
{
    #region Constructors and Destructors

    public QualitiesViewAdvancedFilter()
    {
        InitializeComponent();
    }

    #endregion

    #region Other Methods

    /// <summary>
    /// The argument is passed through without a cast, and DataContext is set before the XAML loads
    /// so its bindings find it immediately.
    /// </summary>
    public QualitiesViewAdvancedFilter(BaseViewFilterViewModel<QualityItem> filterViewModel)
    {
        DataContext = new QualitiesViewAdvancedFilterViewModel(filterViewModel);
        InitializeComponent();
    }

    #endregion
}
