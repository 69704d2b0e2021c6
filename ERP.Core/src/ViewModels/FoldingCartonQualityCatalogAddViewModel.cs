/*
 * Backs the window that creates a new quality catalog of a given quality type. The customer,
 * supplier and measure unit lookups and the editable list of quality rows are built lazily on
 * first binding and kept for the view model's life. The rows list shares this view model's
 * DbContext, so row changes are tracked by the same context that SaveAsync hands to the model.
 * Choosing a measure unit raises a change on CanSeeDecimalsNumber, whose getter queries the unit
 * type and clears the decimals count for caliper units. Dispose releases whichever child list view
 * models were actually created.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Enums;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class FoldingCartonQualityCatalogAddViewModel : BaseAddViewModel<QualityCatalogModel, QualityCatalog>
    {
        private CustomersView.CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;

        public CustomersView.CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                // Built once, with the entity's current customer id (or 0 when none is set) and
                // this view model's window.
                if (_customersDynaSearchListViewModel == null)
                    _customersDynaSearchListViewModel = new CustomersView.CustomersDynaSearchListViewModel(this.Model.Entity.CustomerId.GetValueOrDefault(), this.Window);
                return _customersDynaSearchListViewModel;
            }
        }

        private SuppliersView.SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;

        public SuppliersView.SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get
            {
                // Built once, with the entity's current supplier id (or 0 when none is set) and
                // this view model's window.
                if (_suppliersDynaSearchListViewModel == null)
                    _suppliersDynaSearchListViewModel = new SuppliersView.SuppliersDynaSearchListViewModel(this.Model.Entity.SupplierId.GetValueOrDefault(), this.Window);
                return _suppliersDynaSearchListViewModel;
            }
        }

        private FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel _qualityCatalogQualityRowsInnerEditableListViewModel;

        public FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel QualityCatalogQualityRowsInnerEditableListViewModel
        {
            get
            {
                if (_qualityCatalogQualityRowsInnerEditableListViewModel == null)
                {
                    // Wraps the entity's own row collection, so rows added or removed through the
                    // list land directly on the catalog entity. The type is read from the entity,
                    // which the constructor has already set.
                    _qualityCatalogQualityRowsInnerEditableListViewModel = new FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel(this.Model.Entity.QualityCatalogQualityRows, this.DbContext, Model.Entity.Type);
                }
                return _qualityCatalogQualityRowsInnerEditableListViewModel;
            }
        }

        private Dictionary<int, string> _measureUnitComboItems;

        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (_measureUnitComboItems == null)
                {
                    // Only non-deleted units of the weight or caliper type are offered, keyed by
                    // id with the description as display text. The model is disposed once the list
                    // is read, and the result stays cached until Dispose.
                    using (MeasureUnitModel materialModel = new MeasureUnitModel())
                        _measureUnitComboItems = materialModel.GetEntities(x => !x.IsDeleted && (x.Type == (int)MeasureUnitType.Weight || x.Type == (int)MeasureUnitType.Caliper)).Select(x => new { key = x.Id, value = x.Description }).ToDictionary(x => x.key, y => y.value);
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
                // The unit type decides whether decimals apply, so the binding on
                // CanSeeDecimalsNumber must be read again after every change.
                this.NotifyPropertyChanged("CanSeeDecimalsNumber");
            }
        }

        public bool CanSeeDecimalsNumber
        {
            get
            {
                // With no unit chosen (0) the decimals field is hidden without querying the
                // database.
                if (!MathExtensions.IsNullOrZero(Model.Entity.MeasureUnitId))
                {
                    // The type of the selected unit is read from the shared context each time the
                    // property is read.
                    var measureUnit = (MeasureUnitType)DbContext.MeasureUnits.Where(x => x.Id == this.MeasureUnitId).Select(x => x.Type).FirstOrDefault();
                    // Reading this property has a side effect. With a caliper unit the stored
                    // decimals count is cleared, so a value typed earlier under a weight unit does
                    // not reach the saved entity. Example: switching from a weight unit to a
                    // caliper unit returns false and sets DecimalsNumber to null.
                    if (measureUnit == MeasureUnitType.Caliper)
                        Model.Entity.DecimalsNumber = null;
                    return measureUnit != MeasureUnitType.Caliper;
                }
                else return false;
            }
        }

        public FoldingCartonQualityCatalogAddViewModel(IEditableListViewModel<QualityCatalogModel, QualityCatalog> editableListViewModel, QualityCatalogModel entityModel, QualityType qualityType) : base(editableListViewModel, entityModel)
        {
            // The type set here also drives the quality rows list, which reads it from the entity
            // when it is first built.
            this.Model.Entity.Type = qualityType;
            this.Model.Entity.Code = "#######";
        }

        public async override Task<bool> SaveAsync()
        {
            // Save runs synchronously here, and a null result is treated as failure.
            var entityObj = Model.Save(this.DbContext);
            if (entityObj != null)
            {
                // Refreshes the list that opened this window so the new catalog shows up; there
                // may be no such list.
                if (this.SourceEditableListViewModel != null)
                    this.SourceEditableListViewModel.Filter();
                // The message is queued through the window's dispatcher, so it reaches the UI
                // thread whichever thread runs SaveAsync.
                this.Window.Dispatcher.Invoke(new Action(() => { this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); }));
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(new Action(() => { this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")); }));
                return false;
            }
        }

        #region IDisposable Support
        private bool disposedValue = false; // Per rilevare chiamate ridondanti

        protected override void Dispose(bool disposing)
        {
            // The base is disposed first. The flag below guards only this class's own cleanup
            // against a second call.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_measureUnitComboItems != null)
                        _measureUnitComboItems = null;
                    // Child view models are created lazily, so each one is disposed only if a
                    // binding ever built it.
                    if (_customersDynaSearchListViewModel != null)
                    {
                        _customersDynaSearchListViewModel.Dispose();
                        _customersDynaSearchListViewModel = null;
                    }
                    if (_suppliersDynaSearchListViewModel != null)
                    {
                        _suppliersDynaSearchListViewModel.Dispose();
                        _suppliersDynaSearchListViewModel = null;
                    }
                    if (_qualityCatalogQualityRowsInnerEditableListViewModel != null)
                    {
                        _qualityCatalogQualityRowsInnerEditableListViewModel.Dispose();
                        _qualityCatalogQualityRowsInnerEditableListViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }
        #endregion

    }
}
