/*
 * Code-behind for the garbage collection add control. Its DataContext is a
 * GarbageCollectionAddViewModel wrapping the given model, assigned before the XAML loads.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels.GarbageCollections;

namespace ERP.Core.UserControls.GarbageCollections;

public partial class GarbageCollectionAdd : UserControl
{
    public GarbageCollectionAdd(GarbageCollectionModel garbageCollectionModel)
    {
        DataContext = new GarbageCollectionAddViewModel(garbageCollectionModel);
        InitializeComponent();
    }
}
