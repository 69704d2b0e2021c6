/*
 * Backs the screen that edits an existing quality catalog. The constructor loads the entity by id
 * together with its child collections. The same lazily built search and row-list view models used
 * by the add screen wrap that loaded Model.Entity and the shared DbContext. Setting MeasureUnitId
 * raises a change notice for CanSeeDecimalsNumber, whose getter queries the unit's type and can
 * clear DecimalsNumber. SaveAsync persists and refreshes the source list, and CancelAsync closes
 * the dialog and reloads the entity from the database. Duplicate copies the catalog into a new add
 * window and closes this one, and Dispose releases every child that was built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.SuppliersView;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.QualityCatalogs;

namespace ERP.Core.ViewModels
{
    public class QualityCatalogEditViewModel : BaseEditViewModel<QualityCatalogModel, QualityCatalog>
    {
        /// <summary>
        /// Set from the constructor argument; nothing here copies it onto the entity.
        /// </summary>
        public QualityType QualityType { get; set; }

        /// <summary>
        /// Built on first read from the loaded CustomerId, or 0 when it is null, and not rebuilt if
        /// CustomerId changes later.
        /// </summary>
        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                return _customersDynaSearchListViewModel ?? (_customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Model.Entity.CustomerId.GetValueOrDefault(), Window));
            }
        }

        /// <summary>
        /// Same lazy pattern, seeded with SupplierId, or 0 when it is null.
        /// </summary>
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get
            {
                return _suppliersDynaSearchListViewModel ?? (_suppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Model.Entity.SupplierId.GetValueOrDefault(), Window));
            }
        }
        private QualityCatalogPaperTypeRowsInnerEditableListViewModel _qualityCatalogPaperTypeRowsInnerEditableListViewModel;
        public QualityCatalogPaperTypeRowsInnerEditableListViewModel QualityCatalogPaperTypeRowsInnerEditableListViewModel
        {
            get
            {
                return _qualityCatalogPaperTypeRowsInnerEditableListViewModel ?? (_qualityCatalogPaperTypeRowsInnerEditableListViewModel = new QualityCatalogPaperTypeRowsInnerEditableListViewModel(Model.Entity.QualityCatalogPaperTypeRows, DbContext));
            }
        }

        /// <summary>
        /// Also receives Model.Entity itself, unlike the other row lists.
        /// </summary>
        private QualityCatalogQualityRowsInnerEditableListViewModel _qualityCatalogQualityRowsInnerEditableListViewModel;
        public QualityCatalogQualityRowsInnerEditableListViewModel QualityCatalogQualityRowsInnerEditableListViewModel
        {
            get
            {
                return _qualityCatalogQualityRowsInnerEditableListViewModel ?? (_qualityCatalogQualityRowsInnerEditableListViewModel = new QualityCatalogQualityRowsInnerEditableListViewModel(Model.Entity.QualityCatalogQualityRows, DbContext, Model.Entity));
            }
        }

        private QualityCatalogFluteDefinitionRowsInnerEditableListViewModel _qualityCatalogFluteDefinitionRowsInnerEditableListViewModel;
        public QualityCatalogFluteDefinitionRowsInnerEditableListViewModel QualityCatalogFluteDefinitionRowsInnerEditableListViewModel
        {
            get
            {
                return _qualityCatalogFluteDefinitionRowsInnerEditableListViewModel ?? (_qualityCatalogFluteDefinitionRowsInnerEditableListViewModel = new QualityCatalogFluteDefinitionRowsInnerEditableListViewModel(Model.Entity.QualityCatalogFluteDefinitionRows, DbContext));
            }
        }

        private QualityCatalogMinimumQuantitiesInnerEditableListViewModel _qualityCatalogMinimumQuantitiesInnerEditableListViewModel;
        public QualityCatalogMinimumQuantitiesInnerEditableListViewModel QualityCatalogMinimumQuantitiesInnerEditableListViewModel
        {
            get
            {
                return _qualityCatalogMinimumQuantitiesInnerEditableListViewModel ?? (_qualityCatalogMinimumQuantitiesInnerEditableListViewModel = new QualityCatalogMinimumQuantitiesInnerEditableListViewModel(Model.Entity.QualityCatalogMinimumQuantities, DbContext));
            }
        }

        /// <summary>
        /// Cached after the first read and cleared only in Dispose.
        /// </summary>
        private Dictionary<int, string> _measureUnitComboItems;
        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (_measureUnitComboItems == null)
                {
                    using (var measureUnitModel = new MeasureUnitModel())
                    {
                        // Only undeleted units of type Area or Unidad are offered, keyed by Id
                        // with Description as the text.
                        _measureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && (x.Type == MeasureUnitTypes.Area || x.Type == MeasureUnitTypes.Unidad)).Select(x => new KeyValuePair<int, string>(x.Id, x.Description)).ToDictionary(x => x.Key, x => x.Value);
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
                // Notifying CanSeeDecimalsNumber makes the view re-run its getter, which may clear
                // DecimalsNumber.
                Model.Entity.MeasureUnitId = value;
                NotifyPropertyChanged("CanSeeDecimalsNumber");
            }
        }

        public bool CanSeeDecimalsNumber
        {
            get
            {
                // A unit that is null or 0 hides the field without any query.
                if (Model.Entity.MeasureUnitId.IsNullOrZero())
                    return false;
                // Runs a query on every read. If no unit matches, FirstOrDefault returns the
                // enum's default value.
                var isUnitType = DbContext.MeasureUnits.Where(x => x.Id == MeasureUnitId).Select(x => x.Type).FirstOrDefault();
                // This getter has a side effect: choosing a Unidad unit wipes any stored
                // DecimalsNumber before the next save. For example, a value of 3 becomes null.
                if (isUnitType == MeasureUnitTypes.Unidad)
                    Model.Entity.DecimalsNumber = null;
                return isUnitType != MeasureUnitTypes.Unidad;
            }
        }

        public QualityCatalogEditViewModel(IEditableListViewModel<QualityCatalogModel, QualityCatalog> editableListViewModel, int qualityCatalogId, QualityType qualityType) : base(editableListViewModel, qualityCatalogId)
        {
            QualityType = qualityType;

            // Replaces the Model with one loaded by id on the shared DbContext. The path list
            // names the four child collections that the row-list view models wrap, and the dotted
            // entry reaches one level deeper, from each quality row to its quantity rows.
            Model = new QualityCatalogModel(qualityCatalogId, DbContext, new List<string>
                    { 
                        nameof(QualityCatalog.QualityCatalogPaperTypeRows),
                        nameof(QualityCatalog.QualityCatalogFluteDefinitionRows),
                        nameof(QualityCatalog.QualityCatalogMinimumQuantities),
                        nameof(QualityCatalog.QualityCatalogQualityRows) + "." +
                            nameof(QualityCatalogQualityRow.QualityCatalogQualityRowQuantities)
                    });

            // Called after the Model assignment, so anything it reads from Model sees the loaded
            // catalog.
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result means the save failed.
            var saved = Model.Save(DbContext);
            if (saved != null)
            {
                // Re-filters the list this screen was opened from, if there is one.
                SourceEditableListViewModel?.Filter();
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null));
                });
                return true;
            }
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null));
            });
            return false;
        }

        public override async Task CancelAsync()
        {
            // The dialog is closed on the application's UI thread before the reload runs.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
            // A new entity has no stored row to reload, so it is left as it is.
            if (!Model.Entity.IsNew)
            {
                // Entity Framework's Reload overwrites the tracked entity's scalar values with the
                // stored ones. This discards unsaved edits that would otherwise linger in the
                // shared DbContext. Child collections are not refreshed by this call.
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
        /// <summary>
        /// The duplicate action is always available on this screen.
        /// </summary>
        public override bool CanDuplicate()
        {
            return true;
        }

        public override void Duplicate(QualityCatalogModel model)
        {
            // Model.Duplicate builds the copy through the shared DbContext, and the copy is
            // wrapped in a fresh model.
            var duplicate = new QualityCatalogModel(Model.Duplicate(DbContext), true);

            // The copy opens in a maximized add window, using its own Type.
            // SourceEditableListViewModel is cast with as, so the add screen receives null when
            // the source is not a QualityCatalogsEditableListViewModel.
            WindowsManager.OpenWindow(new AddWindow(new UserControls.QualityCatalogs.QualityCatalogAdd(SourceEditableListViewModel as QualityCatalogsEditableListViewModel, duplicate, duplicate.Entity.Type))
            { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, ERP.Core.Properties.Resources.PurchaseOrders_PurchaseOrderAdd_Title_Label);

            // This edit window closes only after the add window has been opened.
            Window.Close();
        }

        #region IDisposable Support

        private bool disposedValue = false; // Para detectar llamadas redundantes

        /// <summary>
        /// Base cleanup runs first, on every call. The flag guards only the cleanup below, so
        /// repeated calls skip it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Disposes only the children that were actually built, then nulls each field
                    // so that a later read would create a new instance.
                    if (_measureUnitComboItems != null)
                    {
                        _measureUnitComboItems = null;
                    }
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
                    if (_qualityCatalogPaperTypeRowsInnerEditableListViewModel != null)
                    {
                        _qualityCatalogPaperTypeRowsInnerEditableListViewModel.Dispose();
                        _qualityCatalogPaperTypeRowsInnerEditableListViewModel = null;
                    }
                    if (_qualityCatalogQualityRowsInnerEditableListViewModel != null)
                    {
                        _qualityCatalogQualityRowsInnerEditableListViewModel.Dispose();
                        _qualityCatalogQualityRowsInnerEditableListViewModel = null;
                    }
                    if (_qualityCatalogFluteDefinitionRowsInnerEditableListViewModel != null)
                    {
                        _qualityCatalogFluteDefinitionRowsInnerEditableListViewModel.Dispose();
                        _qualityCatalogFluteDefinitionRowsInnerEditableListViewModel = null;
                    }
                    if (_qualityCatalogMinimumQuantitiesInnerEditableListViewModel != null)
                    {
                        _qualityCatalogMinimumQuantitiesInnerEditableListViewModel.Dispose();
                        _qualityCatalogMinimumQuantitiesInnerEditableListViewModel = null;
                    }
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
