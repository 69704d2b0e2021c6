/*
 * Code-behind for the garbage collection edit control, whose view model is created from the record
 * id alone.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.GarbageCollections;

namespace ERP.Core.UserControls.GarbageCollections;

public partial class GarbageCollectionEdit
{
    public GarbageCollectionEdit(int garbageCollectionId)
    {
        DataContext = new GarbageCollectionEditViewModel(garbageCollectionId);
        InitializeComponent();
    }
}
