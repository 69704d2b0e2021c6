/*
 * Edits the volume bands held in an area transport cost's collection. Rows are built over the
 * entities of that collection, and the add and edit forms open as dialogs owned by the current
 * window.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.AreaTransportCostQuantities;
using ERP.Database;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.AreaTransportCostQuantities
{
    /// <summary>
    /// The volume bands of an area transport cost. Add and edit open dialog windows, whose view
    /// models write into the parent collection; deleting is done from the edit dialog.
    /// </summary>
    public class AreaTransportCostQuantitiesInnerEditableListViewModel : BaseInnerEditableListViewModel<AreaTransportCostQuantityModel, AreaTransportCostQuantity>
    {
        /// <summary>
        /// The parent's collection and the context go to the base class; nothing else is set up
        /// here.
        /// </summary>
        public AreaTransportCostQuantitiesInnerEditableListViewModel(ObservableCollection<AreaTransportCostQuantity> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        public override void Add(object param)
        {
            // The add form gets a model over a new, empty band and this list as its target.
            var window = new AddWindow(new AreaTransportCostQuantityAdd(this, new AreaTransportCostQuantityModel(new AreaTransportCostQuantity())), false);
            WindowsManager.OpenWindowDialog(window, Window, "AreaTransportCostQuantities.AreaTransportCostQuantitiesAdd.Title.Label");
        }

        public override void Edit(AreaTransportCostQuantityModel model)
        {
            // The edit form gets the row model itself, not an Id, so it works on the entity
            // already held in the parent collection.
            var window = new EditWindow(new AreaTransportCostQuantityEdit(this, model), false);
            WindowsManager.OpenWindowDialog(window, Window, "AreaTransportCostQuantities.AreaTransportCostQuantitiesEdit.Title.Label");
        }

        public override void Delete(AreaTransportCostQuantityModel model) { }

        public override AreaTransportCostQuantityModel ModelBuilder(AreaTransportCostQuantity entity)
        {
            return new AreaTransportCostQuantityModel(entity);
        }
    }
}
