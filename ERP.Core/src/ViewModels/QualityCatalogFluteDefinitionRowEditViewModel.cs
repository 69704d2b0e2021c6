/*
 * Edits a flute-definition row inside a parent's inner editable list, changing the entity that the
 * list and its shared DbContext already hold rather than a copy. Saving writes nothing to the
 * database here; it only raises a ModelsList change so the list redraws, and the real write is
 * left to whatever later saves that shared context. Cancel reloads stored values, and Delete takes
 * the row out of the parent collection and either queues its removal or detaches it when it was
 * never stored.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class QualityCatalogFluteDefinitionRowEditViewModel : BaseEditViewModel<QualityCatalogFluteDefinitionRowModel, QualityCatalogFluteDefinitionRow>
    {
        #region Define Properties and Backing field

        private Dictionary<int, string> _fluteDefinitionComboItems;

        #endregion

        #region Binding Properties

        public Dictionary<int, string> FluteDefinitionComboItems
        {
            get
            {
                // Loaded on first read and kept for the life of this view model, so flute
                // definitions added or deleted afterwards do not show until a new one is made;
                // each key is a definition Id and its text is the Code.
                if (_fluteDefinitionComboItems == null)
                {
                    using FluteDefinitionModel fluteDefinitionModel = new();
                    _fluteDefinitionComboItems = fluteDefinitionModel.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { Key = x.Id, Value = x.Code })
                        .ToDictionary(x => x.Key, x => x.Value);
                }
                return _fluteDefinitionComboItems;
            }
        }

        #endregion

        #region Constructors
        public QualityCatalogFluteDefinitionRowEditViewModel(BaseInnerEditableListViewModel<QualityCatalogFluteDefinitionRowModel, QualityCatalogFluteDefinitionRow> editableListViewModel, QualityCatalogFluteDefinitionRowModel model)
            : base(editableListViewModel, model)
        {
            canDuplicate = false;
            InitializeViewModel();
        }
        #endregion

        #region Public Override Methods

        public override async Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        public override async Task CancelAsync()
        {
            // Discards unsaved edits by reloading the entity's values from the list's context.
            // A new row has no stored values to reload from.
            if (!Model.Entity.IsNew) await SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).ReloadAsync();
        }

        public override void Delete()
        {
            // The row leaves the parent collection first; a stored row is then marked for removal
            // in the context, while a new one is detached, since no database row exists to delete.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            if (!Model.Entity.IsNew) SourceInnerEditableListViewModel.DbContext.QualityCatalogFluteDefinitionRows.Remove(Model.Entity);
            else SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State = System.Data.Entity.EntityState.Detached;
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        #endregion
    }
}
