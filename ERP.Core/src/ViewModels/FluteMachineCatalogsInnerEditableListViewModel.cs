/*
 * Lists the flute machine catalogs of a parent entity and opens dialogs to add or edit them. The
 * item view models are rebuilt from FatherCollection on every read, and each one shares this
 * list's window and DbContext and takes this list as its source. Adding seeds a new catalog with
 * one cost row per UsersCosts combo item before the add dialog opens, so the dialog starts with
 * every cost type already present.
 */
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.FluteMachineCatalogs;
using ERP.Core.ViewModels.FluteMachineCatalogs;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class FluteMachineCatalogsInnerEditableListViewModel : BaseInnerEditableListViewModel<FluteMachineCatalogModel, FluteMachineCatalog>
    {
        private ObservableCollection<FluteMachineCatalogCollectionItemViewModel> _fluteMachineCatalogCollectionItemViewModels;
        public ObservableCollection<FluteMachineCatalogCollectionItemViewModel> FluteMachineCatalogCollectionItemViewModels
        {
            get 
            {
                // A new collection is created on each get, so item view models are not kept
                // between reads; catalogs flagged IsDeleted are left out.
                this._fluteMachineCatalogCollectionItemViewModels = new ObservableCollection<FluteMachineCatalogCollectionItemViewModel>(this.FatherCollection

                    .Where(x => !x.IsDeleted)
                    .Select(x => new FluteMachineCatalogCollectionItemViewModel(model: new FluteMachineCatalogModel(x), window: this.Window, dbContext: this.DbContext, source: this)));    

                return this._fluteMachineCatalogCollectionItemViewModels;
            }
        }

        public FluteMachineCatalogsInnerEditableListViewModel(ObservableCollection<FluteMachineCatalog> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
        }

        public override void Add(object param)
        {
            // The new entity is not put into FatherCollection here; it reaches the add dialog only
            // through this model.
            var viewModel = new FluteMachineCatalogModel(new FluteMachineCatalog());

            // Include loads the ComboBox navigation needed for the Description test; this query
            // has no IsDeleted condition, and it runs against the database when the loop
            // enumerates it.
            var comboItems = this.DbContext.ComboBoxItems.Include("ComboBox")
                .Where(x => x.ComboBox.Description == "UsersCosts");

            foreach(var comboItem in comboItems)
            {
                var cost = new FluteMachineCatalogCost();
                // Setting both the navigation properties and CostId keeps the key and the linked
                // combo item in step before anything is saved.
                cost.FluteMachineCatalog = viewModel.Entity;
                cost.CostIdComboBoxItem = comboItem;
                cost.CostId = comboItem.Id;

                viewModel.Entity.FluteMachineCatalogCosts.Add(cost);
            }

            WindowsManager.OpenWindowDialog(
                new AddWindow(new FluteMachineCatalogAdd(this, viewModel)),
                this.Window,
                "FluteMachineCatalogs.FluteMachineCatalogAdd.Title.Label");
        }

        public override void Delete(FluteMachineCatalogModel model)
        {
        }

        public override void Edit(FluteMachineCatalogModel model)
        {
            WindowsManager.OpenWindowDialog(
                new EditWindow(new FluteMachineCatalogEdit(this, model)),
                this.Window,
                "FluteMachineCatalogs.FluteMachineCatalogEdit.Title.Label");
        }

        public override FluteMachineCatalogModel ModelBuilder(FluteMachineCatalog entity)
        {
            return new FluteMachineCatalogModel(entity);
        }
    }
}
