/*
 * Add form for a distance. It is bound to a DistanceAddViewModel created from the owning inner
 * list view model and the new distance model, and it has only this constructor.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Distances;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Distances
{
    /// <summary>
    /// Interaction logic for DistanceAdd
    /// </summary>
    public partial class DistanceAdd : UserControl
    {
        public DistanceAdd(BaseInnerEditableListViewModel<DistanceModel, ERP.Database.Distance> innerEditableListViewModel, DistanceModel entityModel)
        {
            // Set before InitializeComponent so XAML bindings find the view model as elements are
            // built.
            DataContext = new DistanceAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
