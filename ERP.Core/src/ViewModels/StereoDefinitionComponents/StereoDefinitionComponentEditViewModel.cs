/*
 * Edit dialog for a stereo definition component that sits in a parent's in-memory collection and
 * is tracked by the inner list's DbContext. Edits are made on the entity itself, so saving only
 * raises a change on the inner list's ModelsList, and cancelling reloads a stored entity to undo
 * them. Deleting takes the entity out of FatherCollection and, if the context still tracks it,
 * marks it removed in StereoDefinitionComponents. The type combo box items are loaded once on
 * first read, as in the add dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.StereoDefinitionComponents
{
    public class StereoDefinitionComponentEditViewModel : BaseEditViewModel<StereoDefinitionComponentModel, StereoDefinitionComponent>
    {
        #region Properties
        private Dictionary<int, string> _stereoDefinitionComponentTypeItems;
        public Dictionary<int, string> StereoDefinitionComponentTypeItems
        {
            get
            {
                // The dictionary is cached in the field, so it is read from the database at most
                // once per dialog.
                if (_stereoDefinitionComponentTypeItems is null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _stereoDefinitionComponentTypeItems = comboBoxItemModel
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "StereoDefinitionComponentTypes", new List<string> { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _stereoDefinitionComponentTypeItems;
            }
        }
        #endregion

        #region Constructors
        public StereoDefinitionComponentEditViewModel(IEditableListViewModel<StereoDefinitionComponentModel, StereoDefinitionComponent> editableListViewModel, StereoDefinitionComponentModel model)
            : base(editableListViewModel, model)
        {
        }

        public StereoDefinitionComponentEditViewModel(BaseInnerEditableListViewModel<StereoDefinitionComponentModel, StereoDefinitionComponent> innerEditableListViewModel, StereoDefinitionComponentModel model, ErpDatabaseContainer dbContext)
            : base(innerEditableListViewModel, model, dbContext)
        {
            // Only this constructor calls InitializeViewModel; the one that takes an editable list
            // leaves it to the base.
            InitializeViewModel();
        }
        #endregion

        #region Methods
        /// <summary>
        /// No copy of the entity is kept here, so nothing is written back; the call only makes the
        /// list show the current values.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }

        public override async Task CancelAsync()
        {
            // A new entity has no stored row to reload, so its edits stay on the entity after
            // cancel.
            if (!Model.Entity.IsNew)
            {
                // Reloads through the list's DbContext, so the entity's own values are back to
                // their stored state; the parent's unsaved edits are left alone.
                await this.SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }

        public override void Delete()
        {
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State != EntityState.Detached)
                this.SourceInnerEditableListViewModel.DbContext.StereoDefinitionComponents.Remove(this.Model.Entity);

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }

        /// <summary>
        /// The empty override means this dialog does nothing when the culture changes, so the type
        /// names in the cached dictionary keep the language they were first read in.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }
        #endregion
    }
}
