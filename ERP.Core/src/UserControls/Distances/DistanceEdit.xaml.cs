/*
 * Edit form for a distance. It is bound to a DistanceEditViewModel created from the owning inner
 * list view model and the edited model, and it has only this constructor.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Distances;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Distances
{
    /// <summary>
    /// Interaction logic for DistanceEdit
    /// </summary>
    public partial class DistanceEdit : UserControl
    {
        public DistanceEdit(BaseInnerEditableListViewModel<DistanceModel, ERP.Database.Distance> innerEditableListViewModel, DistanceModel model)
        {
            // Set before InitializeComponent so bindings resolve against it from the start.
            DataContext = new DistanceEditViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
