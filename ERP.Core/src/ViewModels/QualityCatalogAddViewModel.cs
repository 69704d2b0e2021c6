/*
 * Backs the screen that creates a quality catalog entry. The constructor stamps a type and a fixed
 * code onto the entity it is given. Lazily built child view models for customer search, supplier
 * search and the four editable row collections all wrap that same Model.Entity and the shared
 * DbContext. MeasureUnitId and CanSeeDecimalsNumber work as a pair: setting the unit raises a
 * change notice for CanSeeDecimalsNumber, whose getter queries the unit's type and may clear
 * DecimalsNumber. SaveAsync persists through the model, refreshes the source list and posts a
 * message on the window's dispatcher, and Dispose releases every child that was built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class QualityCatalogAddViewModel : BaseAddViewModel<QualityCatalogModel, QualityCatalog>
    {
        /// <summary>
        /// Created on first read with the entity's CustomerId at that moment, or 0 when it is null.
        /// Later changes to CustomerId do not rebuild it.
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
        /// Same lazy pattern as the customer search, seeded with SupplierId, or 0 when it is null.
        /// </summary>
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get
            {
                return _suppliersDynaSearchListViewModel ?? (_suppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Model.Entity.SupplierId.GetValueOrDefault(), Window));
            }
        }
        /// <summary>
        /// Receives the entity's own collection object rather than a query result, together with
        /// the shared DbContext.
        /// </summary>
        private QualityCatalogPaperTypeRowsInnerEditableListViewModel _qualityCatalogPaperTypeRowsInnerEditableListViewModel;
        public QualityCatalogPaperTypeRowsInnerEditableListViewModel QualityCatalogPaperTypeRowsInnerEditableListViewModel
        {
            get
            {
                return _qualityCatalogPaperTypeRowsInnerEditableListViewModel ?? (_qualityCatalogPaperTypeRowsInnerEditableListViewModel = new QualityCatalogPaperTypeRowsInnerEditableListViewModel(Model.Entity.QualityCatalogPaperTypeRows, DbContext));
            }
        }

        /// <summary>
        /// Unlike the other row lists, this one also receives Model.Entity itself.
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
        /// Cached after the first read and cleared only in Dispose, so units added or deleted
        /// meanwhile are not picked up.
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
                        // Offers only undeleted units of type Area or Unidad, keyed by Id with
                        // Description as the text. The MeasureUnitModel is disposed right after
                        // the query.
                        _measureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && (x.Type == MeasureUnitTypes.Area || x.Type == MeasureUnitTypes.Unidad)).Select(x => new KeyValuePair<int, string>(x.Id, x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _measureUnitComboItems;
            }
        }

        public int MeasureUnitId
        {
            get => Model.Entity.MeasureUnitId;
            // Raising CanSeeDecimalsNumber makes the view re-run that getter, which is also where
            // DecimalsNumber gets cleared for Unidad units.
            set
            {
                Model.Entity.MeasureUnitId = value;
                NotifyPropertyChanged("CanSeeDecimalsNumber");
            }
        }
        /// <summary>
        /// SaveAsync raises this property's change notice after a successful save, so the view
        /// re-reads it.
        /// </summary>
        public bool HasSaved
        {
            get => !Model.Entity.IsNew;
        }

        public bool CanSeeDecimalsNumber
        {
            get
            {
                // A unit that is null or 0 hides the field without querying the database.
                if (Model.Entity.MeasureUnitId.IsNullOrZero())
                    return false;
                // Queries the shared DbContext on every read. When no unit has this Id,
                // FirstOrDefault yields the enum's default value.
                var isUnitType = DbContext.MeasureUnits.Where(x => x.Id == MeasureUnitId).Select(x => x.Type).FirstOrDefault();
                // The getter has a side effect: for Unidad units any stored DecimalsNumber is
                // wiped, so it is not saved. Example: after switching from an Area unit with
                // DecimalsNumber 2 to a Unidad unit, DecimalsNumber becomes null as soon as the
                // view reads this property.
                if (isUnitType == MeasureUnitTypes.Unidad)
                    Model.Entity.DecimalsNumber = null;
                return isUnitType != MeasureUnitTypes.Unidad;
            }
        }

        public QualityCatalogAddViewModel(IEditableListViewModel<QualityCatalogModel, QualityCatalog> editableListViewModel, QualityCatalogModel entityModel, QualityType qualityType) : base(editableListViewModel, entityModel)
        {
            // Both Type and Code are overwritten on whatever entity the caller passed in,
            // including a duplicated one.
            Model.Entity.Type = qualityType;
            Model.Entity.Code = "#######";
        }

        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Model.Save counts as failure; any other result counts as success.
            var saved = Model.Save(DbContext);
            if (saved != null)
            {
                NotifyPropertyChanged("HasSaved");
                SourceEditableListViewModel?.Filter();
                // The message is queued through the window's dispatcher so that it runs on the UI
                // thread.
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

        #region IDisposable Support

        private bool disposedValue = false;

        /// <summary>
        /// Base cleanup runs first, on every call. The flag below guards only this class's own
        /// cleanup, so a second call does nothing further here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only children that were actually created by a read of their property are
                    // disposed. Each field is nulled, so a later read would build a fresh
                    // instance.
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
