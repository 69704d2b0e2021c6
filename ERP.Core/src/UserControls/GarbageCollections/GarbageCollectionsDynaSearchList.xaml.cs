/*
 * Code-behind for the garbage collection search list; it sets no DataContext itself.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.GarbageCollections;

public partial class GarbageCollectionsDynaSearchList : DynaUserControl
{
    public GarbageCollectionsDynaSearchList()
    {
        InitializeComponent();
    }
}
