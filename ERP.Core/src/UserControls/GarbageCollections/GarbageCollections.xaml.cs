/*
 * Code-behind for the garbage collections view. The constructor creates its own
 * GarbageCollectionsViewModel before InitializeComponent, so bindings resolve against it as the
 * XAML loads.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.GarbageCollections;

namespace ERP.Core.UserControls.GarbageCollections
{
    /// <summary>
    /// Logica di interazione per GarbageCollections.xaml
    /// </summary>
    public partial class GarbageCollections : UserControl
    {
        #region Constructors

        public GarbageCollections()
        {
            this.DataContext = new GarbageCollectionsViewModel();
            InitializeComponent();
        }

        #endregion

    }

}
