/*
 * Lists flute transport cost distances held in a parent's collection, with add and edit done in
 * dialogs. Each dialog gets this list, so its save writes back into the same collection.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.FluteTransportCostDistances;
using ERP.Database;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class FluteTransportCostDistancesInnerEditableListViewModel : BaseInnerEditableListViewModel<FluteTransportCostDistanceModel, FluteTransportCostDistance>
    {
        public FluteTransportCostDistancesInnerEditableListViewModel(ObservableCollection<FluteTransportCostDistance> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        public override void Add(object param)
        {
            // A new empty entity, wrapped in its model, goes to the add control. It joins the
            // parent collection only when the dialog saves.
            var addWindow = new AddWindow(new FluteTransportCostDistanceAdd(this, new FluteTransportCostDistanceModel(new FluteTransportCostDistance())), false);
            WindowsManager.OpenWindowDialog(addWindow, this.Window, "Destinations.DestinationAdd.Title.Label");
        }

        public override void Edit(FluteTransportCostDistanceModel model)
        {
            // The existing model is passed to the edit control, so edits act on the entity already
            // in the collection.
            var addWindow = new EditWindow(new FluteTransportCostDistanceEdit(this, model), false);
            WindowsManager.OpenWindowDialog(addWindow, this.Window, "Destinations.DestinationEdit.Title.Label");
        }

        public override void Delete(FluteTransportCostDistanceModel model)
        {
        }

        public override FluteTransportCostDistanceModel ModelBuilder(FluteTransportCostDistance entity)
        {
            // Wraps each entity of the collection in its model for display.
            return new FluteTransportCostDistanceModel(entity);
        }
    }
}
