/*
 * Backs the window that edits an existing quality catalog, loaded by id together with its related
 * rows. As in the add window, the customer, supplier and measure unit lookups and the quality rows
 * list are built lazily and share this view model's DbContext. Edits made in row dialogs are
 * therefore tracked by the same context that SaveAsync hands to the model. The quality type comes
 * from the caller and is kept in QualityType rather than read from the loaded entity. Duplicate
 * copies the catalog, opens the copy in an add window and closes this one; Dispose releases
 * whichever child lists were created.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.QualityCatalogs;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class FoldingCartonQualityCatalogEditViewModel : BaseEditViewModel<QualityCatalogModel, QualityCatalog>
    {
        private CustomersView.CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;

        public CustomersView.CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                // Built once, with the loaded catalog's customer id (or 0 when none is set) and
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
                // Built once, with the loaded catalog's supplier id (or 0 when none is set) and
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
                    // Uses the type passed to the constructor, not the entity's stored Type, to
                    // decide which qualities the row editors may pick. The list works directly on
                    // the loaded entity's row collection.
                    _qualityCatalogQualityRowsInnerEditableListViewModel = new FoldingCartonQualityCatalogQualityRowsInnerEditableListViewModel(this.Model.Entity.QualityCatalogQualityRows, this.DbContext, this.QualityType);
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
                    // id. The result is cached until Dispose.
                    using (MeasureUnitModel materialModel = new MeasureUnitModel())
                        _measureUnitComboItems = materialModel.GetEntities(x => !x.IsDeleted && (x.Type == (int)Domain.Enums.MeasureUnitType.Weight || x.Type == (int)Domain.Enums.MeasureUnitType.Caliper)).Select(x => new { key = x.Id, value = x.Description }).ToDictionary(x => x.key, y => y.value);
                }
                return _measureUnitComboItems;
            }
        }

        /// <summary>
        /// Set by the constructor before any binding can build the rows list, so that list always
        /// receives it.
        /// </summary>
        public QualityType QualityType { get; set; }

        public int MeasureUnitId
        {
            get => this.Model.Entity.MeasureUnitId;
            set
            {
                this.Model.Entity.MeasureUnitId = value;
                // The unit type decides whether decimals apply, so the decimals visibility must be
                // read again after every change.
                this.NotifyPropertyChanged("CanSeeDecimalsNumber");
            }
        }

        public bool CanSeeDecimalsNumber
        {
            get
            {
                // With no unit chosen (0) the decimals field is hidden without a database query.
                if (!MathExtensions.IsNullOrZero(Model.Entity.MeasureUnitId))
                {
                    var measureUnit = (Domain.Enums.MeasureUnitType)DbContext.MeasureUnits.Where(x => x.Id == this.MeasureUnitId).Select(x => x.Type).FirstOrDefault();
                    // Reading the property clears the stored decimals count for caliper units.
                    // Example: a catalog saved with decimals under a weight unit loses them once a
                    // caliper unit is selected and this property is read.
                    if (measureUnit == Domain.Enums.MeasureUnitType.Caliper)
                        Model.Entity.DecimalsNumber = null;
                    return measureUnit != Domain.Enums.MeasureUnitType.Caliper;
                }
                else return false;
            }
        }

        public FoldingCartonQualityCatalogEditViewModel(IEditableListViewModel<QualityCatalogModel, QualityCatalog> editableListViewModel, int qualityCatalogId, QualityType qualityType) : base(editableListViewModel, qualityCatalogId)
        {
            this.QualityType = qualityType;
            // Replaces the model with one loaded through this view model's DbContext. It eagerly
            // includes the paper type, flute definition, minimum quantity and quality row
            // collections, plus the quantities of each quality row, which the row and quantity
            // editors work on.
            Model = new QualityCatalogModel(qualityCatalogId, DbContext, new List<string>() { "QualityCatalogPaperTypeRows", "QualityCatalogFluteDefinitionRows", "QualityCatalogMinimumQuantities", "QualityCatalogQualityRows.QualityCatalogQualityRowQuantities" });
            this.InitializeViewModel();
        }
        public async override Task<bool> SaveAsync()
        {
            // Save runs synchronously here, and a null result is treated as failure.
            var entityObj = Model.Save(this.DbContext);
            if (entityObj != null)
            {
                // Refreshes the list that opened this window, when there is one, so the edited
                // values show there.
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

        public override bool CanDuplicate()
        {
            // Duplicating is offered for every catalog.
            return true;
        }

        public override void Duplicate(QualityCatalogModel model)
        {
            // Model.Duplicate builds a copy of the current catalog through the shared context, and
            // the copy is wrapped in a new model for the add window.
            QualityCatalogModel DuplicatedQualityCatalogModel = new QualityCatalogModel(Model.Duplicate(this.DbContext), true);
            // The add window receives the copy's own type and the source list cast to the catalog
            // list type. The cast yields null when the source is a list of another type. The
            // window opens maximized with manual sizing.
            WindowsManager.OpenWindow(new AddWindow(new UserControls.QualityCatalogs.QualityCatalogAdd(SourceEditableListViewModel as QualityCatalogsEditableListViewModel, DuplicatedQualityCatalogModel, DuplicatedQualityCatalogModel.Entity.Type)) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, Properties.Resources.PurchaseOrders_PurchaseOrderAdd_Title_Label);
            // This edit window closes once the copy is open, so the user carries on in the add
            // window.
            this.Window.Close();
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
                    // Each child view model is created lazily, so it is disposed only if a binding
                    // ever built it.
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
