/*
 * Lists and edits the hourly cost entries tied to one machine catalog. The shared entity
 * collection and database context go to the base class. Add and Edit each open a modal dialog
 * whose user control receives this view model and the model to work on, and ModelBuilder wraps
 * each entity in a HourlyMachineCatalogCostModel.
 */
using System.Collections.ObjectModel;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.HourlyMachineCatalogCosts;
using ERP.Database;

namespace ERP.Core.ViewModels.ToolsMachines
{
    public class HourlyMachineCatalogCostsInnerEditableListViewModel : BaseInnerEditableListViewModel<HourlyMachineCatalogCostModel, HourlyMachineCatalogCost>
    {
        private MachineCatalog _machineCatalog;
        /// <summary>
        /// The catalog is stored on the view model with change notification, so the dialogs, which
        /// receive this view model, can reach it.
        /// </summary>
        public MachineCatalog MachineCatalog
        {
            get { return _machineCatalog; }
            set { _machineCatalog = value; this.NotifyPropertyChanged("MachineCatalog"); }
        }

        public HourlyMachineCatalogCostsInnerEditableListViewModel(ObservableCollection<HourlyMachineCatalogCost> fatherCollection, ErpDatabaseContainer dbContext, MachineCatalog machineCatalog)
            : base(fatherCollection, dbContext)
        {
            this.MachineCatalog = machineCatalog;
        }
        public override void Add(object param)
        {
            // Add starts from a fresh, unsaved entity wrapped in a new model; the dotted key
            // passed last names the dialog's title label.
            WindowsManager.OpenWindowDialog(new AddWindow(new HourlyMachineCatalogCostAdd(this, new HourlyMachineCatalogCostModel(new HourlyMachineCatalogCost()))), this.Window, "HourlyMachineCatalogCosts.HourlyMachineCatalogCostAdd.Title.Label");
        }

        public override void Delete(HourlyMachineCatalogCostModel model)
        {
        }

        public override void Edit(HourlyMachineCatalogCostModel model)
        {
            // Edit passes the existing model instance itself, not a copy, so whatever the dialog
            // changes lands on the object already shown in the list.
            WindowsManager.OpenWindowDialog(new EditWindow(new HourlyMachineCatalogCostEdit(this, model)), this.Window, "HourlyMachineCatalogCosts.HourlyMachineCatalogCostEdit.Title.Label");
        }

        public override HourlyMachineCatalogCostModel ModelBuilder(HourlyMachineCatalogCost entity)
        {
            return new HourlyMachineCatalogCostModel(entity);
        }
    }
}
