/*
 * Builds a new quality row for a quality catalog: the user picks a quality, a quality supplier and
 * a measure unit, and enters quantities in a nested list. The pickers are search lists filtered by
 * the parent catalog's type and supplier, which is why the source list is cast to
 * QualityCatalogQualityRowsInnerEditableListViewModel; that cast yields null for any other list
 * type. Choosing a quality clears the supplier, and choosing a supplier derives the quality. Save
 * refuses a supplier and quality pair already in the catalog, and only then puts the entity in the
 * parent collection.
 */
using ERP.Core.Models;
using ERP.Domain.Enums;
using ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRows;
using ERP.Core.ViewModels.QualitySuppliers;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class QualityCatalogQualityRowAddViewModel : BaseAddViewModel<QualityCatalogQualityRowModel, QualityCatalogQualityRow>
    {
        #region Define Properties and Backing field

        private QualitiesSearchListViewModel _qualitiesSearchListViewModel;
        private QualitySuppliersDynaSearchListViewModel _qualitySuppliersDynaSearchListViewModel;
        private Dictionary<int, string> _measureUnitComboItems;
        private QualityCatalogQualityRowQuantitiesInnerEditableListViewModel _qualityCatalogQualityRowQuantitiesInnerEditableListViewModel;

        #endregion

        #region Binding Properties

        public QualitiesSearchListViewModel QualitiesSearchListViewModel
        {
            get
            {
                if (_qualitiesSearchListViewModel == null)
                {
                    // Created once; the added filter keeps only qualities whose Type equals the
                    // catalog's type as read at creation time.
                    _qualitiesSearchListViewModel = new(Model.Entity.QualityId, Window);
                    QualityType qualityType = (SourceInnerEditableListViewModel as QualityCatalogQualityRowsInnerEditableListViewModel).QualityCatalog.Type;
                    _qualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type == qualityType);
                }
                return _qualitiesSearchListViewModel;
            }
        }

        public QualitySuppliersDynaSearchListViewModel QualitySuppliersDynaSearchListViewModel
        {
            get
            {
                if (_qualitySuppliersDynaSearchListViewModel == null)
                {
                    _qualitySuppliersDynaSearchListViewModel = new(Model.Entity.QualitySupplierId.GetValueOrDefault(), Window);
                    _qualitySuppliersDynaSearchListViewModel.CanAddPermission = false;
                    // A catalog with no supplier gives 0 here, so the filter then matches only
                    // records whose SupplierId is 0.
                    int supplierId = (SourceInnerEditableListViewModel as QualityCatalogQualityRowsInnerEditableListViewModel).QualityCatalog.SupplierId.GetValueOrDefault();
                    _qualitySuppliersDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.SupplierId == supplierId);
                    // The lambda reads this view model's QualityId when the filter is applied, not
                    // when it is added; a QualityId of 0, meaning no quality picked, lets every
                    // quality through.
                    _qualitySuppliersDynaSearchListViewModel.DefaultWhereExpressions.Add(x => QualityId == 0 ? true : x.QualityId == QualityId);
                }
                return _qualitySuppliersDynaSearchListViewModel;
            }
        }

        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (_measureUnitComboItems == null)
                {
                    using MeasureUnitModel measureUnitModel = new();
                    _measureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && (x.Type == (int)MeasureUnitType.UnitMeasure || x.Type == (int)MeasureUnitType.PurchaseandSalesUnit))
                        .Select(x => new { Key = x.Id, Value = x.Description })
                        .ToDictionary(x => x.Key, x => x.Value);
                }
                return _measureUnitComboItems;
            }
        }

        public int MeasureUnitId
        {
            get
            {
                // A row with no unit yet gets the first combo entry, so reading this property can
                // write to the entity; First throws when no unit passes the combo filter.
                if (Model.Entity.MeasureUnitId.IsNullOrZero())
                {
                    Model.Entity.MeasureUnitId = MeasureUnitComboItems.First().Key;
                }
                return Model.Entity.MeasureUnitId;
            }
            set
            {
                Model.Entity.MeasureUnitId = value;
                Model.NotifyPropertyChanged(nameof(Model.MeasureUnit));
                NotifyPropertyChanged(nameof(MeasureUnitId));
            }
        }

        public QualityCatalogQualityRowQuantitiesInnerEditableListViewModel QualityCatalogQualityRowQuantitiesInnerEditableListViewModel
        {
            get
            {
                if (_qualityCatalogQualityRowQuantitiesInnerEditableListViewModel == null)
                {
                    QualityCatalogQualityRowsInnerEditableListViewModel qualityCatalogQualityRowsInnerEditableListViewModel = SourceInnerEditableListViewModel as QualityCatalogQualityRowsInnerEditableListViewModel;
                    // The nested list works on this row's own quantities collection and the
                    // parent's DbContext; PriceString is copied once, when the nested list is
                    // created.
                    _qualityCatalogQualityRowQuantitiesInnerEditableListViewModel = new(Model.Entity.QualityCatalogQualityRowQuantities, SourceInnerEditableListViewModel.DbContext, Model);
                    _qualityCatalogQualityRowQuantitiesInnerEditableListViewModel.PriceString = qualityCatalogQualityRowsInnerEditableListViewModel.PriceString;
                }
                return _qualityCatalogQualityRowQuantitiesInnerEditableListViewModel;
            }
        }

        public int? QualityId
        {
            get { return Model.Entity.QualityId; }
            set
            {
                // A cleared choice is stored as 0, the value the supplier filter treats as no
                // quality.
                Model.Entity.QualityId = value.GetValueOrDefault();
                // Clearing goes through the QualitySupplierId setter, so when a supplier was set,
                // that setter also runs and replaces QualityId with what Model.FindQualityId
                // returns.
                QualitySupplierId = null;
                NotifyPropertyChanged(nameof(QualityId));
                // Dropping the cached search makes its getter rebuild it with the new quality
                // filter on the next read, which the notice below triggers.
                _qualitySuppliersDynaSearchListViewModel = null;
                NotifyPropertyChanged(nameof(QualitySuppliersDynaSearchListViewModel));
            }
        }

        public int? QualitySupplierId
        {
            get { return Model.Entity.QualitySupplierId; }
            set
            {
                // Setting the same supplier again does nothing, so the search is not rebuilt and
                // no lookup runs.
                if (value != Model.Entity.QualitySupplierId)
                {
                    Model.Entity.QualitySupplierId = value;
                    NotifyPropertyChanged(nameof(QualitySupplierId));
                    _qualitySuppliersDynaSearchListViewModel = null;
                    NotifyPropertyChanged(nameof(QualitySuppliersDynaSearchListViewModel));
                    // Written to the entity directly, not through QualityId, so the supplier just
                    // chosen is not cleared again.
                    Model.Entity.QualityId = Model.FindQualityId(DbContext);
                    NotifyPropertyChanged(nameof(QualityId));
                }
            }
        }
        #endregion

        #region Constructors

        public QualityCatalogQualityRowAddViewModel(BaseInnerEditableListViewModel<QualityCatalogQualityRowModel, QualityCatalogQualityRow> editableListViewModel, QualityCatalogQualityRowModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Public Override Methods

        /// <summary>
        /// Nothing to undo: the entity is only added to the parent collection on save.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            QualityCatalogQualityRowsInnerEditableListViewModel qualityCatalogQualityRowsInnerEditableListViewModel = SourceInnerEditableListViewModel as QualityCatalogQualityRowsInnerEditableListViewModel;

            // Another non-deleted row with the same supplier and quality blocks the save. With a
            // row for supplier 5 and quality 12 present, a new row 5/12 is rejected and 5/13
            // accepted; two rows with no supplier and the same quality also match, since null
            // equals null for int?. The row itself is excluded, so a repeat save does not match
            // it.
            if (qualityCatalogQualityRowsInnerEditableListViewModel.FatherCollection.Any(x => !x.IsDeleted && x != Model.Entity && x.QualitySupplierId == Model.Entity.QualitySupplierId && x.QualityId == Model.Entity.QualityId))
            {
                NotificationAlertManager.Send("", ERP.Core.Properties.Resources.QualityCatalogQualityRow_PairDuplicated_Text, Notification.Wpf.NotificationType.Error);
                return false;
            }

            // The containment check stops a second save from adding the row twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        #endregion
    }
}
