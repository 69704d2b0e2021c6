/*
 * Backs the form that creates a new rebate. The constructor sets the new entity's validity to the
 * whole current calendar year. Properties build the combo lists and child list view models on
 * first read, then cache them. The four inner lists wrap child collections of Model.Entity and
 * receive the inherited DbContext, the same context SaveAsync passes to Model.Save. SaveAsync
 * treats a null result from Model.Save as failure and reports the outcome through the window's
 * message queue on its dispatcher thread. Dispose releases whichever cached child view models were
 * actually created.
 */
using ERP.Core.Exceptions;
using ERP.Core.Helpers;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Clase RebateAddViewModel
    /// Se usa como capa de lógica de presentación para la UserControl RebateAdd que sirve para crear una nueva entidad del tipo
    /// Rebate.
    /// </summary>
    public class RebateAddViewModel : BaseAddViewModel<RebateModel, Rebate>
    {
        #region Campos

        /// <summary>
        /// Null until the CustomersSearchListViewModel getter first runs. Dispose disposes it and
        /// sets it back to null.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private Dictionary<int, string> _rebateTypesComboItems;
        private ViewModels.RebateRows.RebateRowsInnerEditableListViewModel _rebateRowsInnerEditableListViewModel;
        private Dictionary<RebateRecurringEffectivenessEnum, string> _rebateRecurringEffectivenessComboItems;
        private ViewModels.RebateTransactionTypes.RebateTransactionTypesInnerEditableListViewModel _rebateTransactionTypesInnerEditableListViewModel;
        private ViewModels.RebateProductGroups.RebateProductGroupsInnerEditableListViewModel _rebateProductGroupsInnerEditableListViewModel;
        private ViewModels.RebateProductCategories.RebateProductCategoriesInnerEditableListViewModel _rebateProductCategoriesInnerEditableListViewModel;
        /// <summary>
        /// Lets the guarded part of Dispose run at most once per instance, however many times
        /// Dispose is called.
        /// </summary>
        private bool disposedValue;

        #endregion
        #region Propiedades

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Model.Entity.CustomerId is read only at first access and passed by value,
                    // with 0 when no customer is set. A customer chosen on the entity later does
                    // not reach this already-built search list.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId ?? 0, Window);
                }
                return _customersSearchListViewModel;
            }
        }

        public Dictionary<int, string> RebateTypesComboItems
        {
            get
            {
                if (_rebateTypesComboItems == null)
                {
                    // Built once per instance, so the localized resource text is read only at
                    // first access. Each key is the RebateTypEnum value cast to int, so the
                    // combo's selected value is an int rather than the enum.
                    _rebateTypesComboItems = new Dictionary<int, string>();
                    _rebateTypesComboItems.Add((int)RebateTypEnum.Lots, Resources.RebateTypEnum_Lots);
                    _rebateTypesComboItems.Add((int)RebateTypEnum.BestLots, Resources.RebateTypEnum_BestLots);
                    _rebateTypesComboItems.Add((int)RebateTypEnum.ProgressiveLots, Resources.RebateTypEnum_ProgressiveLots);
                }
                return _rebateTypesComboItems;
            }
        }

        public Dictionary<RebateRecurringEffectivenessEnum, string> RebateRecurringEffectivenessComboItems
        {
            get
            {
                if (_rebateRecurringEffectivenessComboItems == null)
                {
                    // Unlike RebateTypesComboItems, the keys here are the enum values themselves,
                    // so the bound selected value has type RebateRecurringEffectivenessEnum.
                    _rebateRecurringEffectivenessComboItems = new Dictionary<RebateRecurringEffectivenessEnum, string>();
                    _rebateRecurringEffectivenessComboItems.Add(RebateRecurringEffectivenessEnum.Weekly, Resources.RebateRecurringEffectivenessEnum_Weekly);
                    _rebateRecurringEffectivenessComboItems.Add(RebateRecurringEffectivenessEnum.Monthly, Resources.RebateRecurringEffectivenessEnum_Monthly);
                    _rebateRecurringEffectivenessComboItems.Add(RebateRecurringEffectivenessEnum.Yearly, Resources.RebateRecurringEffectivenessEnum_Yearly);
                }
                return _rebateRecurringEffectivenessComboItems;
            }
        }

        public ViewModels.RebateRows.RebateRowsInnerEditableListViewModel RebateRowsInnerEditableListViewModel
        {
            get
            {
                if (_rebateRowsInnerEditableListViewModel == null)
                {
                    // Wraps Model.Entity.RebateRows and the shared DbContext as they are at first
                    // access. Rows added or removed through this list act on the entity that
                    // SaveAsync later passes to Model.Save.
                    _rebateRowsInnerEditableListViewModel = new ViewModels.RebateRows.RebateRowsInnerEditableListViewModel(Model.Entity.RebateRows, DbContext);
                }
                return _rebateRowsInnerEditableListViewModel;
            }
        }

        public ViewModels.RebateTransactionTypes.RebateTransactionTypesInnerEditableListViewModel RebateTransactionTypesInnerEditableListViewModel
        {
            get
            {
                if (_rebateTransactionTypesInnerEditableListViewModel == null)
                {
                    // Same lazy pattern as the rows list, here over the entity's
                    // RebateTransactionTypes collection and the shared DbContext.
                    _rebateTransactionTypesInnerEditableListViewModel = new ViewModels.RebateTransactionTypes.RebateTransactionTypesInnerEditableListViewModel(Model.Entity.RebateTransactionTypes, DbContext);
                }
                return _rebateTransactionTypesInnerEditableListViewModel;
            }
        }

        public ViewModels.RebateProductGroups.RebateProductGroupsInnerEditableListViewModel RebateProductGroupsInnerEditableListViewModel
        {
            get
            {
                if (_rebateProductGroupsInnerEditableListViewModel == null)
                {
                    // Built over Model.Entity.RebateProductGroups the first time the view reads
                    // this property.
                    _rebateProductGroupsInnerEditableListViewModel = new ViewModels.RebateProductGroups.RebateProductGroupsInnerEditableListViewModel(Model.Entity.RebateProductGroups, DbContext);
                }
                return _rebateProductGroupsInnerEditableListViewModel;
            }
        }

        public ViewModels.RebateProductCategories.RebateProductCategoriesInnerEditableListViewModel RebateProductCategoriesInnerEditableListViewModel
        {
            get
            {
                if (_rebateProductCategoriesInnerEditableListViewModel == null)
                {
                    // Built over Model.Entity.RebateProductCategories the first time the view
                    // reads this property.
                    _rebateProductCategoriesInnerEditableListViewModel = new ViewModels.RebateProductCategories.RebateProductCategoriesInnerEditableListViewModel(Model.Entity.RebateProductCategories, DbContext);
                }
                return _rebateProductCategoriesInnerEditableListViewModel;
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor de la clase RebateAddViewModel
        /// </summary>
        /// <param name="editableListViewModel">ViewModel Lista Editable</param>
        /// <param name="entityModel">Entidad Modelo</param>
        public RebateAddViewModel(IEditableListViewModel<RebateModel, Rebate> editableListViewModel,
                                                 RebateModel entityModel) : base(editableListViewModel, entityModel)
        {

            // These assignments run after the base constructor, so they overwrite any dates
            // already on Model.Entity. Whatever year DateTime.Today falls in, the range runs from
            // January 1 to December 31 of that year.
            Model.Entity.EffectiveDate = new DateTime(DateTime.Today.Year, 1, 1);
            Model.Entity.ExpirationDate = new DateTime(DateTime.Today.Year, 12, 31);
        }

        #endregion

        #region Métodos


        /// <summary>
        /// Método SaveAsync
        /// Botón para guardar la edición de la entidad.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            // There is no await, so the whole method runs synchronously on the calling thread.
            // Model.Save persists through the inherited DbContext, and a null return is the only
            // failure signal checked here.
            var rebate = Model.Save(DbContext);
            if (rebate != null)
            {
                // Refreshes the originating list so the new rebate can appear in it. The
                // null-conditional skips the refresh when the form was not opened from a list.
                SourceEditableListViewModel?.Filter();
                // Dispatcher.Invoke runs the enqueue on the window's UI thread and blocks until it
                // completes, so the message is queued before true is returned.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            Window.Dispatcher.Invoke(() =>
            {
                // The failure message uses its own resource key. Returning false lets callers tell
                // a failed save from a successful one.
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            // The base disposal runs on every call. The block below is guarded by disposedValue,
            // so the child view models are released only on the first call.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                // Child view models are released only on an explicit dispose, not when disposing
                // is false. Each field is nulled after disposal, so a later property read would
                // build a fresh instance.
                if (disposing)
                {

                    if (_customersSearchListViewModel != null)
                    {
                        _customersSearchListViewModel.Dispose();
                        _customersSearchListViewModel = null;
                    }

                    if (_rebateRowsInnerEditableListViewModel != null)
                    {
                        _rebateRowsInnerEditableListViewModel.Dispose();
                        _rebateRowsInnerEditableListViewModel = null;
                    }

                    if (_rebateTransactionTypesInnerEditableListViewModel != null)
                    {
                        _rebateTransactionTypesInnerEditableListViewModel.Dispose();
                        _rebateTransactionTypesInnerEditableListViewModel = null;
                    }

                    if (_rebateProductGroupsInnerEditableListViewModel != null)
                    {
                        _rebateProductGroupsInnerEditableListViewModel.Dispose();
                        _rebateProductGroupsInnerEditableListViewModel = null;
                    }

                }
                // Set even when disposing is false, so a later explicit Dispose(true) would not
                // release the children.
                disposedValue = true;
            }
        }

        #endregion
    }
}
