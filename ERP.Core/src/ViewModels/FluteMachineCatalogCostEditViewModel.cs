/*
 * Edits one machine catalog cost row inside a parent catalog's inner list and never saves to the
 * database itself. Saving puts the entity into the parent's FatherCollection. Deleting takes it
 * out and removes already persisted rows from the shared DbContext set. Both raise a ModelsList
 * change so the bound list redraws. The cost type choices are loaded once, on first read.
 */
namespace ERP.Core.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Database;
    using ERP.Domain.Utilities.MathExtensions;

    public class FluteMachineCatalogCostEditViewModel : BaseEditViewModel<FluteMachineCatalogCostModel, FluteMachineCatalogCost>
    {
        private Dictionary<int, string> _costsComboItems = null;

        public Dictionary<int, string> CostsComboItems
        {
            get
            {
                // Built on first read and then reused; a null field means not yet loaded.
                if (this._costsComboItems is null)
                {
                    using (var itemModel = new ComboBoxItemModel())
                    {
                        // Only non-deleted items of the UsersCosts combo box are kept, and
                        // ComboBox is included so its Description can be tested; keys are combo
                        // item ids, values the label looked up by NameResourceKey with Name passed
                        // as the second argument.
                        var items = itemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "UsersCosts", new List<string> { "ComboBox" });
                        this._costsComboItems = items
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return this._costsComboItems;
            }
        }

        public FluteMachineCatalogCostEditViewModel(IEditableListViewModel<FluteMachineCatalogCostModel, FluteMachineCatalogCost> editableListViewModel, FluteMachineCatalogCostModel model)
            : base(editableListViewModel, model)
        {
        }

        public FluteMachineCatalogCostEditViewModel(BaseInnerEditableListViewModel<FluteMachineCatalogCostModel, FluteMachineCatalogCost> innerEditableListViewModel, FluteMachineCatalogCostModel model)
            : base(innerEditableListViewModel, model)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check keeps an edited row that is already listed from being added
            // twice; only rows not yet in the collection are appended.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            }

            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            // The result is true in every case, since no database save happens here.
            return true;
        }

        public override async Task CancelAsync()
        {
            // Dispatcher.Invoke runs CloseDialog on the UI thread and waits for it to finish.
            Application.Current.Dispatcher.Invoke(
                () => this.CloseDialog());
        }

        public override void Delete()
        {
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);
            // Rows still new are only dropped from the collection; saved ones are also removed
            // from the context set, so the next SaveChanges deletes them.
            if (!this.Model.Entity.IsNew)
            {
                this.SourceInnerEditableListViewModel.DbContext.FluteMachineCatalogCosts.Remove(this.Model.Entity);
            }

            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
