/*
 * Backs the dialog that creates a new subcontractor work catalog entry, editing Model.Entity in
 * place. The date properties guard the effective/expiration range, and the constructor seeds it
 * with today and one year later. The adjustments tree, supplier search and the works and
 * measure-unit lookups are each built on first read and then reused. SaveAsync saves the model
 * through the view model's DbContext and reports success or failure on the window.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.SubcontractorWorkCatalogAdjustments;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Domain.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.SubcontractorWorkCatalogs
{
    public class SubcontractorWorkCatalogAddViewModel : BaseAddViewModel<SubcontractorWorkCatalogModel, SubcontractorWorkCatalog>
    {

        #region Fields
        private SubcontractorWorkCatalogAdjustmentsTreeViewViewModel _subcontractorWorkCatalogAdjustmentsTreeViewViewModel;
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        private Dictionary<int, string> _subcontractorWorksComboItems;
        private Dictionary<int, string> _measureUnitsComboItems;
        #endregion Fields

        #region Props
        /// <summary>
        /// A start later than the current expiration is not kept: the entity gets today instead.
        /// For example, with expiration one year ahead, a value two years ahead becomes today.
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
        /// Mirrors EffectiveDate: an expiration earlier than the current effective date is replaced
        /// by today. Listeners are notified either way.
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
        /// Built on first access over the entity's own adjustments collection and this view model's
        /// DbContext, so the tree edits the same entity that SaveAsync saves.
        /// </summary>
        public SubcontractorWorkCatalogAdjustmentsTreeViewViewModel SubcontractorWorkCatalogAdjustmentsTreeViewViewModel {
            get {
                if (_subcontractorWorkCatalogAdjustmentsTreeViewViewModel == null)
                    _subcontractorWorkCatalogAdjustmentsTreeViewViewModel = new SubcontractorWorkCatalogAdjustmentsTreeViewViewModel(Model.Entity.SubcontractorWorkCatalogAdjustments, DbContext);
                return _subcontractorWorkCatalogAdjustmentsTreeViewViewModel;
            }
        }
        /// <summary>
        /// Created once, with the add option switched off so the search can only pick existing
        /// suppliers.
        /// </summary>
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
        /// Queried once and then cached. Works with IsDeleted set are left out. Each key is the
        /// work Id and each label is "Code - Description", so code "W01" with description "Paint"
        /// shows as "W01 - Paint".
        /// </summary>
        public Dictionary<int, string> SubcontractorWorksComboItems
        {
            get
            {
                if (_subcontractorWorksComboItems == null)
                {
                    using (SubcontractorWorkModel model = new SubcontractorWorkModel())
                    {
                        _subcontractorWorksComboItems = model.GetEntities(x => !x.IsDeleted, null).Select(x => new { x.Id, Text = x.Code + " - " + x.Description })
                                                             .ToDictionary(x => x.Id, x => x.Text);
                    }
                }
                return _subcontractorWorksComboItems;
            }
        }

        /// <summary>
        /// Queried once and cached. Only measure units that are not deleted and whose Type is Piece
        /// or General are kept, each labelled by its Code alone.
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

        #endregion

        #region Constructors

        /// <summary>
        /// The defaults are written straight to the entity, so they skip the property range checks
        /// and raise no change notification.
        /// </summary>
        public SubcontractorWorkCatalogAddViewModel(IEditableListViewModel<SubcontractorWorkCatalogModel, SubcontractorWorkCatalog> editableListViewModel, SubcontractorWorkCatalogModel model) : base(editableListViewModel, model)
        {
            Model.Entity.EffectiveDate = DateTime.Today;
            Model.Entity.ExpirationDate = DateTime.Today.AddYears(1);
        }

        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        /// A non-null result from Model.Save counts as success. The messages are queued through the
        /// window's Dispatcher because the window must be touched on its UI thread. The method has
        /// no await, so it completes synchronously.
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

        /// <summary>
        /// Only closes the dialog on the application's UI dispatcher. Nothing on the new entity is
        /// undone here.
        /// </summary>
        public override async Task CancelAsync() => System.Windows.Application.Current.Dispatcher.Invoke(() => CloseDialog());
        #endregion

        #endregion

    }
}
