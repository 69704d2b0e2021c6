/*
 * Code-behind for the advanced filter panel of the garbage collection search. It is bound to a
 * view model that wraps the shared search filter view model.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.GarbageCollections;
using ERP.Database.DynaSearchs;

namespace ERP.Core.UserControls.GarbageCollections;

public partial class GarbageCollectionsDynaSearchAdvancedFilter : DynaUserControl
{
    /// <summary>
    /// Without a filter view model, no DataContext is set here.
    /// </summary>
    public GarbageCollectionsDynaSearchAdvancedFilter()
    {
        InitializeComponent();
    }

    public GarbageCollectionsDynaSearchAdvancedFilter(BaseDynaSearchFilterViewModel<GarbageCollectionDynaSearchItem> filterViewModel)
    {
        DataContext = new GarbageCollectionsDynaSearchAdvancedFilterViewModel(filterViewModel);
        InitializeComponent();
    }
}
