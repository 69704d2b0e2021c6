/*
 * Loads only its XAML. With no DataContext of its own, its bindings resolve against the one
 * inherited from where it is placed.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Distances;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Distances
{
    /// <summary>
    /// Interaction logic for DistancesInnerEditableList
    /// </summary>
    public partial class DistancesInnerEditableList : UserControl
    {
        public DistancesInnerEditableList() =>
            InitializeComponent();
    }
}
