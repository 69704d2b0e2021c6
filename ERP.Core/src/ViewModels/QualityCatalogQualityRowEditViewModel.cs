/*
 * Edits an existing quality row of a quality catalog in place, on the entity tracked by the parent
 * list's shared DbContext. Its pickers match the add form: qualities filtered by the catalog's
 * type, quality suppliers filtered by the catalog's supplier and the chosen quality, and measure
 * units of two types. Unlike the add form, reading MeasureUnitId never fills in a default. Saving
 * checks that no other active row has the same supplier and quality pair, then only raises a
 * ModelsList change; Cancel reloads stored values and Delete removes or detaches the entity.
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
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class QualityCatalogQualityRowEditViewModel : BaseEditViewModel<QualityCatalogQualityRowModel, QualityCatalogQualityRow>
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
                    // catalog's type as read at creation time, and the cast yields null if the
                    // source list is of another type.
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
                    // Only non-deleted units whose type is UnitMeasure or PurchaseandSalesUnit are
                    // offered, shown by Description, and the list is read once.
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
                // Returns the stored id as is, even 0; no default unit is chosen here.
                return Model.Entity.MeasureUnitId;
            }
            set
            {
                Model.Entity.MeasureUnitId = value;
                // The model's MeasureUnit is announced too, since it follows from the id just set.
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
                NotifyPropertyChanged(nameof(QualityId));
                // Clearing goes through the QualitySupplierId setter, so when a supplier was set,
                // that setter also replaces QualityId with the result of Model.FindQualityId and
                // announces it again.
                QualitySupplierId = null;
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

        public QualityCatalogQualityRowEditViewModel(BaseInnerEditableListViewModel<QualityCatalogQualityRowModel, QualityCatalogQualityRow> editableListViewModel, QualityCatalogQualityRowModel model)
            : base(editableListViewModel, model)
        {
            InitializeViewModel();
            canDuplicate = false;
        }

        #endregion

        #region Public Override Methods

        public override async Task<bool> SaveAsync()
        {
            QualityCatalogQualityRowsInnerEditableListViewModel qualityCatalogQualityRowsInnerEditableListViewModel = SourceInnerEditableListViewModel as QualityCatalogQualityRowsInnerEditableListViewModel;

            // Another non-deleted row with the same supplier and quality blocks the save. With a
            // row for supplier 5 and quality 12 present, editing this row to 5/12 is rejected and
            // 5/13 accepted; two rows with no supplier and the same quality also match, since null
            // equals null for int?. The row itself is excluded, so keeping its own values passes.
            if (qualityCatalogQualityRowsInnerEditableListViewModel.FatherCollection.Any(x => !x.IsDeleted && x != Model.Entity && x.QualitySupplierId == Model.Entity.QualitySupplierId && x.QualityId == Model.Entity.QualityId))
            {
                NotificationAlertManager.Send("", ERP.Core.Properties.Resources.QualityCatalogQualityRow_PairDuplicated_Text, Notification.Wpf.NotificationType.Error);
                return false;
            }

            // The entity is already in the parent collection, so a successful save only asks the
            // list to redraw.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        public override async Task CancelAsync()
        {
            // A new row has no stored values to reload.
            if (!Model.Entity.IsNew) await SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).ReloadAsync();
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // A stored row is marked for removal on the context; a new row is only detached, so no
            // pending insert of it remains.
            if (!Model.Entity.IsNew) SourceInnerEditableListViewModel.DbContext.QualityCatalogQualityRows.Remove(Model.Entity);
            else SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State = System.Data.Entity.EntityState.Detached;
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        #endregion
    }
}
