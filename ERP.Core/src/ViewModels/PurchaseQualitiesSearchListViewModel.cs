/*
 * Lists purchase qualities in a paged, sortable search list and, when a request quality and a
 * production quality are both set, ranks them by how far each one differs from that pair.
 * InitializeViewModel must run first: it builds the filter view model, the query with its forced
 * includes, the sorter and the paginator. Each entity loaded by the paginator passes through
 * ModelBuilder, which computes the discrepancy against the two chosen qualities.
 * OnModelsListAsyncResult then reorders the loaded models by those differences before the base
 * handling runs. Sorting a column rebuilds the whole list through the same ModelBuilder.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseQualities;
using ERP.Core.ViewModels.PurchaseQualities;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class PurchaseQualitiesSearchListViewModel : BaseSearchListViewModel<PurchaseQualityModel, PurchaseQuality>
    {
        //PROPERTIES//

        private int? _requestQualityId;
        /// <summary>
        /// One of the two ids that switch on discrepancy scoring; ModelBuilder and
        /// OnModelsListAsyncResult only act when this one and ProductionQualityId are both non-null
        /// and nonzero.
        /// </summary>
        public int? RequestQualityId
        {
            get { return _requestQualityId; }
            set
            {
                _requestQualityId = value;
                // The string passed must match the property name exactly, or bindings on
                // RequestQualityId are not refreshed.
                NotifyPropertyChanged("RequestQualityId");
            }
        }

        private int? _productionQualityId;
        /// <summary>
        /// The other id of the pair; setting it alone changes nothing in scoring or ordering.
        /// </summary>
        public int? ProductionQualityId
        {
            get { return _productionQualityId; }
            set
            {
                _productionQualityId = value;
                NotifyPropertyChanged("ProductionQualityId");
            }
        }

        //CONSTRUCTORS//

        public PurchaseQualitiesSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow) { }

        public PurchaseQualitiesSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The callback hands filter changes back to this view model's Filter, so a filter edit
            // reloads this list.
            FilterViewModel = new PurchaseQualitiesFilterViewModel(() => { Filter(); });

            // Propriedades que devem ser carregadas nas queries mas que não estão nos cabeçalhos do SearchList.
            var mandatoryIncludes = new List<string>()
            {
                "Supplier",
                "OuterlinerColorIdComboBoxItem",
                "InnerlinerColorIdComboBoxItem"
            };

            var queryBuilder = new QueryBuilder<PurchaseQuality>(DbContext.PurchaseQualities, null, null, null, mandatoryIncludes);
            // A predicate that accepts every row, so the default conditions exclude nothing.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Covers the columns shown in the list; the Supplier and colour-name fields reach into
            // related entities that the include list loads.
            var sortableFields = new List<SortableField<PurchaseQuality>>
            {
                new SortableField<PurchaseQuality>(entity => entity.Code, 1, 0),
                new SortableField<PurchaseQuality>(entity => entity.Supplier.Code, 0, 0),
                new SortableField<PurchaseQuality>(entity => entity.Description, 0, 0),
                new SortableField<PurchaseQuality>(entity => entity.Ect, 0, 0),
                new SortableField<PurchaseQuality>(entity => entity.Grammage, 0, 0),
                new SortableField<PurchaseQuality>(entity => entity.Thickness, 0, 0),
                new SortableField<PurchaseQuality>(entity => entity.OuterlinerColorIdComboBoxItem.Name, 0, 0),
                new SortableField<PurchaseQuality>(entity => entity.InnerlinerColorIdComboBoxItem.Name, 0, 0),
                new SortableField<PurchaseQuality>(entity => entity.Price, 0, 0)
            };

            var sorter = new Sorter<PurchaseQuality>(sortableFields);
            Paginator = new Paginator<PurchaseQuality>(queryBuilder, 5, 7, sorter);
        }

        public override PurchaseQualityModel ModelBuilder(PurchaseQuality entity)
        {
            var model = new PurchaseQualityModel(entity);

            // Both ids are checked before the int casts below, so the casts never meet a null.
            if (!RequestQualityId.IsNullOrZero() && !ProductionQualityId.IsNullOrZero())
                model.CalculateDiscrepancy((int)RequestQualityId, (int)ProductionQualityId, DbContext);

            return model;
        }

        public override void OnModelsListAsyncResult()
        {
            if (!RequestQualityId.IsNullOrZero() && !ProductionQualityId.IsNullOrZero())
            {
                // ToList is needed here: it copies the ordering before Clear, which would
                // otherwise empty the sequence being read. Example: grammage differences 3, 1, 1
                // with ECT differences 0, 5, 2 come out in the order (1, 2), (1, 5), (3, 0).
                var orderedModels = ModelsList.OrderBy(x => x.DifferenceGrammage).ThenBy(x => x.DifferenceEct).ThenBy(x => x.DifferenceThickness).ToList();
                // The existing collection is cleared and refilled rather than replaced, so
                // anything already holding ModelsList sees the new order.
                ModelsList.Clear();
                foreach (var orderedModel in orderedModels)
                    ModelsList.Add(orderedModel);
            }

            base.OnModelsListAsyncResult();
        }

        //METHODS//

        public override SearchListWindow GetSearchListWindow()
        {
            // The view gets this view model as its DataContext, so its bindings read the
            // properties and ModelsList above.
            return new SearchListWindow(new PurchaseQualitiesSearchList() { DataContext = this });
        }

        private bool disposedValue;

        /// <summary>
        /// The base disposal always runs first; the flag only records that disposal happened.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
                disposedValue = true;
        }

        public override bool CanOpenWindow(PurchaseQualityModel model)
        {
            // Returns false for every model, so no row can open a detail window from this list.
            return false;
        }

        public override void Sort(SortableField<PurchaseQuality> sortableField)
        {
            // The direction is stored in the paginator's sorter first, so the rebuild below
            // queries with the new ordering.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
