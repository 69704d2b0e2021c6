/*
 * Code-behind for the garbage collection window's action bar; it only loads its XAML.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.GarbageCollections;

public partial class GarbageCollectionWindowActions : UserControl
{
    public GarbageCollectionWindowActions()
    {
        InitializeComponent();
    }
}
