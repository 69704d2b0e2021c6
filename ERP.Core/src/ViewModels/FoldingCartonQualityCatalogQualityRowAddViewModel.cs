/*
 * Edits one quality row of a folding-carton quality catalog that belongs to a parent inner
 * editable list. The quality search list, the measure-unit combo items and the nested quantities
 * list are each built on first access and then cached. The search list is filtered by the parent's
 * rows and quality type, and the quantities list shares the parent's database context and price
 * string. Saving only puts the entity into the parent's in-memory collection and notifies the
 * parent; nothing is written to the database here.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels;

public class FoldingCartonQualityCatalogQualityRowAddViewModel : BaseAddViewModel<QualityCatalogQualityRowModel, QualityCatalogQualityRow>
{
    #region Properties, Indexers

    private QualitiesSearchListViewModel _qualitiesSearchListViewModel;

    public QualitiesSearchListViewModel QualitiesSearchListViewModel
    {
        get
        {
            if (_qualitiesSearchListViewModel == null)
            {
                _qualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);

                // The row's own quality is left out of the exclusion so it stays selectable while
                // editing, and deleted rows block nothing. For example, siblings on qualities 3
                // and 5 with this row on 5 exclude only 3. The query is deferred, so it is
                // enumerated each time the filter runs.
                IEnumerable<int> toExclude =
                    (SourceInnerEditableListViewModel as FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel).FatherCollection
                    .Where(x => x.QualityId != Model.Entity.QualityId && !x.IsDeleted)
                    .Select(x => x.QualityId);

                // These default filters are added only once, because the null check above guards
                // the whole block.
                _qualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !toExclude.Contains(x.Id));

                // The quality type is read into a local when the list is created, so later changes
                // on the parent do not alter this filter.
                QualityType qualityType = (SourceInnerEditableListViewModel as FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel).QualityType;
                _qualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type == qualityType);
            }

            return _qualitiesSearchListViewModel;
        }
        set
        {
            _qualitiesSearchListViewModel = value;
        }
    }

    private Dictionary<int, string> _measureUnitComboItems;

    public Dictionary<int, string> MeasureUnitComboItems
    {
        get
        {
            if (_measureUnitComboItems == null)
            {
                // The units are loaded once per view model, and the model is disposed straight
                // after the query.
                using (MeasureUnitModel measureUnitModel = new MeasureUnitModel())
                {
                    // Only non-deleted units of the two listed types are offered, keyed by Id with
                    // the description shown.
                    _measureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && (x.Type == (int)Domain.Enums.MeasureUnitType.Confection || x.Type == (int)Domain.Enums.MeasureUnitType.Higiaenic))
                        .Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                }
            }

            return _measureUnitComboItems;
        }
    }

    public int MeasureUnitId
    {
        get => Model.Entity.MeasureUnitId;
        set
        {
            Model.Entity.MeasureUnitId = value;
            // The model is notified about MeasureUnit as well, so anything bound to the derived
            // unit refreshes when the id changes.
            Model.NotifyPropertyChanged(nameof(QualityCatalogQualityRowModel.MeasureUnit));

            NotifyPropertyChanged(nameof(MeasureUnitId));
        }
    }

    private ViewModels.QualityCatalogRows.QualityCatalogQualityRows.QualityCatalogQualityRowQuantitiesInnerEditableListViewModel _qualityCatalogQualityRowQuantitiesInnerEditableListViewModel;

    public ViewModels.QualityCatalogRows.QualityCatalogQualityRows.QualityCatalogQualityRowQuantitiesInnerEditableListViewModel QualityCatalogQualityRowQuantitiesInnerEditableListViewModel
    {
        get
        {
            if (_qualityCatalogQualityRowQuantitiesInnerEditableListViewModel == null)
            {
                FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel father = SourceInnerEditableListViewModel as FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel;

                // The nested list works on the entity's own quantities collection and reuses the
                // parent's DbContext, so its edits share that context.
                _qualityCatalogQualityRowQuantitiesInnerEditableListViewModel = new ViewModels.QualityCatalogRows.QualityCatalogQualityRows.QualityCatalogQualityRowQuantitiesInnerEditableListViewModel(Model.Entity.QualityCatalogQualityRowQuantities, SourceInnerEditableListViewModel.DbContext, Model);
                // The price string is copied once at creation, so later changes on the parent are
                // not picked up.
                _qualityCatalogQualityRowQuantitiesInnerEditableListViewModel.PriceString = father.PriceString;
            }

            return _qualityCatalogQualityRowQuantitiesInnerEditableListViewModel;
        }
    }

    #endregion

    #region Constructors

    public FoldingCartonQualityCatalogQualityRowAddViewModel(BaseInnerEditableListViewModel<QualityCatalogQualityRowModel, QualityCatalogQualityRow> editableListViewModel, QualityCatalogQualityRowModel entityModel) : base(editableListViewModel, entityModel)
    {
        // A new row with no unit gets the first combo entry; First throws if no unit of those
        // types exists.
        if (MathExtensions.IsNullOrZero(MeasureUnitId))
        {
            MeasureUnitId = MeasureUnitComboItems.First().Key;
        }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Cancelling does nothing, so the row and the parent collection stay as they are.
    /// </summary>
    public override async Task CancelAsync() { }

    public override async Task<bool> SaveAsync()
    {
        // The Contains check stops an already-listed row from being added twice when it is edited
        // again.
        if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
        {
            SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
        }

        // The property is raised on the parent so its displayed list refreshes.
        SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

        return true;
    }

    #endregion
}
