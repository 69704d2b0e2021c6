/*
 * Backs the form that edits an existing rebate. The constructor replaces Model with one loaded by
 * id through the inherited DbContext, using RebateModel.DefaultIncludes, and only then calls
 * InitializeViewModel. The combo lists and inner list view models are built lazily from
 * Model.Entity, so they always wrap the loaded rebate's collections rather than the model given to
 * the base constructor. SaveAsync persists through Model.Save and reports the result on the
 * window's dispatcher thread. Duplicate copies the rebate through Model.Duplicate and opens the
 * copy in a separate add window. Dispose releases whichever child view models were created.
 */
using ERP.Core.Exceptions;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.Rebates;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Clase RebateEditViewModel
    /// Se usa como capa de lógica de presentación para la UserControl RebateEdit que sirve para editar una entidad existente del tipo
    /// Rebate.
    /// </summary>
    public class RebateEditViewModel : BaseEditViewModel<RebateModel, Rebate>
    {
        #region Campos

        /// <summary>
        /// Created by the CustomersSearchListViewModel getter on first read. Dispose disposes it
        /// and sets it back to null.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private Dictionary<int, string> _rebateTypesComboItems;
        private Dictionary<RebateRecurringEffectivenessEnum, string> _rebateRecurringEffectivenessComboItems;
        private ViewModels.RebateRows.RebateRowsInnerEditableListViewModel _rebateRowsInnerEditableListViewModel;
        private ViewModels.RebateTransactionTypes.RebateTransactionTypesInnerEditableListViewModel _rebateTransactionTypesInnerEditableListViewModel;
        private ViewModels.RebateProductGroups.RebateProductGroupsInnerEditableListViewModel _rebateProductGroupsInnerEditableListViewModel;
        private ViewModels.RebateProductCategories.RebateProductCategoriesInnerEditableListViewModel _rebateProductCategoriesInnerEditableListViewModel;
        /// <summary>
        /// Makes the guarded disposal of child view models happen at most once per instance.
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
                    // The loaded rebate's CustomerId, or 0 when it has none, is passed once when
                    // this property is first read. Later customer changes on the entity are not
                    // pushed into this search list.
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
                    // Keys are the RebateTypEnum values cast to int, and labels come from
                    // localized resources read at first access.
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
                    // Keyed by the enum itself, so the bound selection is a
                    // RebateRecurringEffectivenessEnum value, not an int.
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
                    // Because the constructor assigns Model before anything can read this
                    // property, the list wraps the RebateRows of the loaded rebate together with
                    // the same DbContext.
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
                    // Wraps the loaded rebate's RebateTransactionTypes collection and the shared
                    // DbContext, created on first read.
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
                    // Wraps the loaded rebate's RebateProductGroups collection and the shared
                    // DbContext, created on first read.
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
                    // Wraps the loaded rebate's RebateProductCategories collection and the shared
                    // DbContext, created on first read.
                    _rebateProductCategoriesInnerEditableListViewModel = new ViewModels.RebateProductCategories.RebateProductCategoriesInnerEditableListViewModel(Model.Entity.RebateProductCategories, DbContext);
                }
                return _rebateProductCategoriesInnerEditableListViewModel;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor de la clase RebateEditViewModel
        /// </summary>
        /// <param name="editableListViewModel">ViewModel Lista Editable</param>
        /// <param name="rebateId">Identificador de la entidad</param>
        public RebateEditViewModel(IEditableListViewModel<RebateModel, Rebate> editableListViewModel, int rebateId)
            : base(editableListViewModel, rebateId)
        {
            // Loads the rebate by id with RebateModel.DefaultIncludes through the inherited
            // DbContext. This must come before InitializeViewModel and before any lazy property
            // reads Model.Entity, or they would see the model set by the base constructor.
            Model = new RebateModel(rebateId, DbContext, RebateModel.DefaultIncludes);
            // Sets the inherited canDuplicate flag for this view before InitializeViewModel runs.
            canDuplicate = true;
            // Called last, once Model and canDuplicate hold their final values.
            InitializeViewModel();
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Método SaveAsync
        /// Botón para guardar la edición de la entidad.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            // Runs synchronously, since nothing is awaited. Unlike the add form, no source list is
            // refreshed after a successful save.
            var rebate = Model.Save(DbContext);
            if (rebate != null)
            {
                // Dispatcher.Invoke queues the success message on the window's UI thread and waits
                // for it before returning true.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            // The same blocking dispatch posts the failure message, and the method returns false.
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        public override void Duplicate(RebateModel model)
        {
            // Model.Duplicate is given this view's DbContext, and its result is wrapped in a new
            // RebateModel that becomes the data for the add form.
            RebateModel rebateModel = new RebateModel(Model.Duplicate(DbContext));
            // Opens the copy in an AddWindow hosting RebateAdd. The window is maximized, and
            // SizeToContent.Manual stops the content's size from overriding that. The title comes
            // from the given resource key.
            ERP.Core.UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(
                    new AddWindow(new RebateAdd(rebateModel))
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    },
                    "Rebates.RebateAdd.Title.Label"
                );
        }

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first on every call. The child release below runs only on the
            // first call and only when disposing is true.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {

                    // Each child is disposed and then nulled, so a lazy getter read after disposal
                    // would create a new instance.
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
                // Set whether or not disposing was true, so the guarded block never runs again for
                // this instance.
                disposedValue = true;
            }
        }

        #endregion
    }
}
