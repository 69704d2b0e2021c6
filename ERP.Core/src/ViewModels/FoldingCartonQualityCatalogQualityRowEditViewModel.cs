/*
 * Drives the dialog that edits one quality row of a quality catalog, working on the tracked row
 * entity held by the parent rows list and its DbContext. Nothing is written to the database here.
 * Saving only refreshes the parent list, cancelling reloads stored values, and deleting removes
 * the row from the parent collection and then either marks it for deletion or detaches it, so the
 * catalog's own save persists the outcome. The quality search offers only qualities of the list's
 * type that no other live row already uses. The nested quantities list takes its price label from
 * the parent list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRows;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class FoldingCartonQualityCatalogQualityRowEditViewModel : BaseEditViewModel<QualityCatalogQualityRowModel, QualityCatalogQualityRow>
    {
        private QualitiesSearchListViewModel _qualitiesSearchListViewModel;

        public QualitiesSearchListViewModel QualitiesSearchListViewModel
        {
            get
            {
                if (_qualitiesSearchListViewModel == null)
                {
                    // Starts from the row's current quality.
                    _qualitiesSearchListViewModel = new QualitiesSearchListViewModel(this.Model.Entity.QualityId, this.Window);
                    // Qualities of other non-deleted rows are excluded, while this row's own
                    // quality stays available so the current choice remains valid. Example: with
                    // rows on qualities 5 and 7, editing the row on 7 excludes only 5. The
                    // sequence is not materialized here; it is enumerated over the parent
                    // collection when the search query uses it.
                    var toExclude = (this.SourceInnerEditableListViewModel as FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel).FatherCollection
                            .Where(x => x.QualityId != this.Model.Entity.QualityId && !x.IsDeleted).Select(x => x.QualityId);
                    _qualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !toExclude.Contains(x.Id));
                    
                    // Limits the search to the quality type the parent list was built with.
                    var qualityType = (this.SourceInnerEditableListViewModel as FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel).QualityType;
                    _qualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type == qualityType);
                }
                return _qualitiesSearchListViewModel;
            }
            set => _qualitiesSearchListViewModel = value;
        }

        private Dictionary<int, string> _measureUnitComboItems;

        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (_measureUnitComboItems == null)
                {
                    // Only non-deleted weight or caliper units are offered, keyed by id and cached
                    // for the dialog's life.
                    using (MeasureUnitModel materialModel = new MeasureUnitModel())
                        _measureUnitComboItems = materialModel.GetEntities(x => !x.IsDeleted && (x.Type == (int)Domain.Enums.MeasureUnitType.Weight || x.Type == (int)Domain.Enums.MeasureUnitType.Caliper)).Select(x => new { key = x.Id, value = x.Description }).ToDictionary(x => x.key, y => y.value);
                }
                return _measureUnitComboItems;
            }
        }

        public int MeasureUnitId
        {
            get => this.Model.Entity.MeasureUnitId;
            set
            {
                this.Model.Entity.MeasureUnitId = value;
                // Raised on the model as well, so views bound to its MeasureUnit property read it
                // again.
                this.Model.NotifyPropertyChanged("MeasureUnit");
                this.NotifyPropertyChanged("MeasureUnitId");
            }
        }

        private ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRows.QualityCatalogQualityRowQuantitiesInnerEditableListViewModel _qualityCatalogQualityRowQuantitiesInnerEditableListViewModel;

        public ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRows.QualityCatalogQualityRowQuantitiesInnerEditableListViewModel QualityCatalogQualityRowQuantitiesInnerEditableListViewModel
        {
            get
            {
                if (_qualityCatalogQualityRowQuantitiesInnerEditableListViewModel == null)
                {
                    // The parent list is needed for its price label and must be the folding carton
                    // rows list.
                    var source = SourceInnerEditableListViewModel as FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel;
                    // The quantities list edits the row's own quantity collection in the parent
                    // list's context and also receives the row model.
                    _qualityCatalogQualityRowQuantitiesInnerEditableListViewModel = new ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRows.QualityCatalogQualityRowQuantitiesInnerEditableListViewModel(Model.Entity.QualityCatalogQualityRowQuantities, this.SourceInnerEditableListViewModel.DbContext, Model);
                    // The price column label is copied from the parent list, whose text depends on
                    // an application setting.
                    _qualityCatalogQualityRowQuantitiesInnerEditableListViewModel.PriceString = source.PriceString;
                }
                return _qualityCatalogQualityRowQuantitiesInnerEditableListViewModel;
            }
        }

        public FoldingCartonQualityCatalogQualityRowEditViewModel(BaseInnerEditableListViewModel<QualityCatalogQualityRowModel, QualityCatalogQualityRow> editableListViewModel, QualityCatalogQualityRowModel model) : base(editableListViewModel, model)
        {
            this.InitializeViewModel();
            // Rows cannot be duplicated from this dialog.
            this.canDuplicate = false;
        }

        public async override Task<bool> SaveAsync()
        {
            // Changes already sit on the tracked entity, so saving only tells the parent list to
            // refresh. The changes reach the database when the catalog itself is saved.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        public async override Task CancelAsync()
        {
            // Reload discards unsaved edits to the row's scalar values by reading them again from
            // the database; a new row has nothing stored to reload.
            if (!this.Model.Entity.IsNew)
                await this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).ReloadAsync();
        }

        public override void Delete()
        {
            // Removed from the parent collection first, so the list no longer shows the row.
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // A stored row is marked for deletion in the context and is removed at the next
            // catalog save. A new row is detached instead, so the context will not insert it.
            if (!Model.Entity.IsNew)
                this.SourceInnerEditableListViewModel.DbContext.Set<QualityCatalogQualityRow>().Remove(Model.Entity);
            else
                this.SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State = System.Data.Entity.EntityState.Detached;
            // The parent list is told to rebuild its displayed models after the removal.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

    }
}
