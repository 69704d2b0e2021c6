/*
 * Edits a paper-type row in place inside a parent's inner editable list, working on the entity
 * tracked by that list's shared DbContext. Paper-type and flute-definition combo lists are read
 * once on first use. Saving only raises a ModelsList change so the list redraws; persisting is
 * left to whatever saves the shared context. Cancel reloads stored values from that context, and
 * Delete takes the row out of the parent collection, then queues its removal if it was stored or
 * detaches it if it was new.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class QualityCatalogPaperTypeRowEditViewModel : BaseEditViewModel<QualityCatalogPaperTypeRowModel, QualityCatalogPaperTypeRow>
    {
        #region Define Properties and Backing field

        private Dictionary<int, string> _paperTypeComboItems;
        private Dictionary<int, string> _fluteDefinitionComboItems;

        #endregion

        #region Binding Properties

        public Dictionary<int, string> PaperTypeComboItems
        {
            get
            {
                // Built once on first read from non-deleted paper types, keyed by Id with Code as
                // text; later changes to paper types are not picked up by this view model.
                if (_paperTypeComboItems == null)
                {
                    using PaperTypeModel paperTypeModel = new();
                    _paperTypeComboItems = paperTypeModel.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { Key = x.Id, Value = x.Code })
                        .ToDictionary(x => x.Key, x => x.Value);
                }
                return _paperTypeComboItems;
            }
        }

        public Dictionary<int, string> FluteDefinitionComboItems
        {
            get
            {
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

        public QualityCatalogPaperTypeRowEditViewModel(BaseInnerEditableListViewModel<QualityCatalogPaperTypeRowModel, QualityCatalogPaperTypeRow> editableListViewModel, QualityCatalogPaperTypeRowModel model)
            : base(editableListViewModel, model)
        {
            InitializeViewModel();
            canDuplicate = false;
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
            // Reloading overwrites the entity's edited values with the stored ones; a new row has
            // nothing stored, so it is left as it is.
            if (!Model.Entity.IsNew) await SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).ReloadAsync();
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // A stored row is marked for removal on the context; a new row is only detached, so no
            // pending insert of it remains.
            if (!Model.Entity.IsNew) SourceInnerEditableListViewModel.DbContext.QualityCatalogPaperTypeRows.Remove(Model.Entity);
            else SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State = System.Data.Entity.EntityState.Detached;
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        #endregion
    }
}
