/*
 * Backs the dialog that edits an existing subcontractor work catalog entry. It loads that entry
 * with its adjustments into this view model's DbContext. Edits go straight to Model.Entity through
 * date properties that keep the effective date on or before the expiration date. SaveAsync saves
 * through the same context. CancelAsync closes the dialog and reloads the entity so edits that
 * were not saved are thrown away. The adjustments tree, supplier search and lookup dictionaries
 * are built once on first read.
 */
using System;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Enums;
using ERP.Core.ViewModels.SubcontractorWorkCatalogAdjustments;
using ERP.Core.ViewModels.SuppliersView;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.SubcontractorWorkCatalogs
{
    public class SubcontractorWorkCatalogEditViewModel : BaseEditViewModel<SubcontractorWorkCatalogModel, SubcontractorWorkCatalog>
    {

        #region Fields
        private SubcontractorWorkCatalogAdjustmentsTreeViewViewModel _subcontractorWorkCatalogAdjustmentsTreeViewViewModel;
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        private Dictionary<int, string> _subcontractorWorksComboItems;
        private Dictionary<int, string> _measureUnitsComboItems;
        #endregion Fields

        /// <summary>
        /// A start later than the current expiration is replaced by today rather than kept.
        /// Listeners are notified in both cases.
        /// </summary>
        public DateTime EffectiveDate
        {
            get => Model.Entity.EffectiveDate;
            set
            {
                if (value <= ExpirationDate)
                {
                    Model.Entity.EffectiveDate = value;
                }
                else
                {
                    Model.Entity.EffectiveDate = DateTime.Today;
                }
                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }
        /// <summary>
        /// An expiration before the current effective date falls back to today. Listeners are
        /// notified either way.
        /// </summary>
        public DateTime ExpirationDate
        {
            get => Model.Entity.ExpirationDate;
            set
            {
                if (value >= EffectiveDate)
                {
                    Model.Entity.ExpirationDate = value;
                }
                else
                {
                    Model.Entity.ExpirationDate = DateTime.Today;
                }
                NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }
        /// <summary>
        /// Works on the loaded entity's adjustments collection, which the constructor includes
        /// eagerly, and shares the same DbContext.
        /// </summary>
        public SubcontractorWorkCatalogAdjustmentsTreeViewViewModel SubcontractorWorkCatalogAdjustmentsTreeViewViewModel
        {
            get
            {
                if (_subcontractorWorkCatalogAdjustmentsTreeViewViewModel == null)
                    _subcontractorWorkCatalogAdjustmentsTreeViewViewModel = new SubcontractorWorkCatalogAdjustmentsTreeViewViewModel(Model.Entity.SubcontractorWorkCatalogAdjustments, DbContext);
                return _subcontractorWorkCatalogAdjustmentsTreeViewViewModel;
            }
        }
        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get
            {
                if (_suppliersDynaSearchListViewModel == null)
                {
                    _suppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                    _suppliersDynaSearchListViewModel.CanAddPermission = false;
                }
                return _suppliersDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Loaded once, without deleted works, keyed by Id. Labels read "Code - Description", so
        /// "W01" with "Paint" becomes "W01 - Paint".
        /// </summary>
        public Dictionary<int,string> SubcontractorWorksComboItems
        {
            get
            {
                if (_subcontractorWorksComboItems == null)
                {
                    using (SubcontractorWorkModel model = new SubcontractorWorkModel())
                    {
                        _subcontractorWorksComboItems = model.GetEntities(x => !x.IsDeleted, null).Select(x => new { x.Id, Text = x.Code + " - " + x.Description})
                                                             .ToDictionary(x => x.Id, x => x.Text);
                    }
                }
                return _subcontractorWorksComboItems;
            }
        }

        /// <summary>
        /// Loaded once: only measure units that are not deleted and are of Piece or General type,
        /// labelled by Code.
        /// </summary>
        public Dictionary<int, string> MeasureUnitsComboItems
        {
            get
            {
                if (_measureUnitsComboItems == null)
                {
                    using (MeasureUnitModel model = new MeasureUnitModel())
                    {
                        List<int> types = new List<int> { (int)MeasureUnitType.Piece, (int)MeasureUnitType.General };
                        _measureUnitsComboItems = model.GetEntities(x => !x.IsDeleted && types.Contains(x.Type)).Select(x => new { x.Id, Text = x.Code })
                                                       .ToDictionary(x => x.Id, x => x.Text);
                    }
                }
                return _measureUnitsComboItems;
            }
        }

        #region Constructors

        /// <summary>
        /// After the base constructor runs, Model is replaced by one loaded by id through
        /// DbContext, with SubcontractorWorkCatalogAdjustments included. InitializeViewModel is
        /// called only after that assignment, so it sees the loaded entity.
        /// </summary>
        public SubcontractorWorkCatalogEditViewModel(IEditableListViewModel<SubcontractorWorkCatalogModel, SubcontractorWorkCatalog> editableListViewModel, int subcontractorWorkCatalogId) : base(editableListViewModel, subcontractorWorkCatalogId)
        {
            Model = new SubcontractorWorkCatalogModel(subcontractorWorkCatalogId, DbContext, 
                new List<string>
                {
                    nameof(SubcontractorWorkCatalog.SubcontractorWorkCatalogAdjustments)
                });
            InitializeViewModel();
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Success means Model.Save returned non-null. The outcome message is queued on the
        /// window's UI thread. There is no await, so the task completes synchronously.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            if (Model.Save(DbContext) != null)
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        public override async Task CancelAsync()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() => CloseDialog());
            // Reloading replaces the entity's edited values in the shared context with the stored
            // ones. New entities are skipped because they have no stored row to reload.
            if (!Model.Entity.IsNew) await DbContext.Entry(Model.Entity).ReloadAsync();
        }

        #endregion

        #endregion

    }
}
