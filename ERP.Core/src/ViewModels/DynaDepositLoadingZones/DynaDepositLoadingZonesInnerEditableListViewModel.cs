/*
 * Editable list of the loading zones of one Deposit, kept in an in-memory collection that the
 * caller passes in together with the database context. Add and Edit open windows hosting the Dyna*
 * add and edit controls, and Delete goes through a confirmation dialog. ModelBuilder wraps each
 * entity in a DepositLoadingZoneModel. The add and edit view models report their changes back
 * through FatherCollection and the ModelsList notification.
 */
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaDepositLoadingZones;
using ERP.Core.UserControls.Dialogs;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.DynaDepositLoadingZones
{
    public class DynaDepositLoadingZonesInnerEditableListViewModel : BaseInnerEditableListViewModel<DepositLoadingZoneModel, DepositLoadingZone>
    {
        #region Variables

        /// <summary>
        /// Owning deposit, stored and exposed for bindings; no method of this class reads it.
        /// </summary>
        private Deposit _fatherEntity;

        #endregion

        #region Properties

        public Deposit FatherEntity
        {
            get { return _fatherEntity; }
            set
            {
                _fatherEntity = value;
                NotifyPropertyChanged("FatherEntity");
            }
        }

        #endregion

        #region Constructor

        public DynaDepositLoadingZonesInnerEditableListViewModel(ObservableCollection<DepositLoadingZone> fatherCollection, ErpDatabaseContainer dbContext, Deposit fatherEntity) : base(fatherCollection, dbContext)
        {
            FatherEntity = fatherEntity;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The new DepositLoadingZone is wrapped in a model here but is not put into
        /// FatherCollection; DynaDepositLoadingZoneAddViewModel.SaveAsync is what appends an entity
        /// to it.
        /// </summary>
        public override void Add(object param)
        {
            var window = new AddWindow(new DynaDepositLoadingZoneAdd(this, new DepositLoadingZoneModel(new DepositLoadingZone())), false)
            {
                MinHeight = 200,
                MinWidth = 650
            };

            WindowsManager.OpenWindowDialog(window, Window, App.Resources.GetByKey("Entities.DepositLoadingZone.Properties.Add.Label"));
        }

        /// <summary>
        /// Same window setup as Add, but it is given the existing model.
        /// </summary>
        public override void Edit(DepositLoadingZoneModel model)
        {
            var window = new EditWindow(new DynaDepositLoadingZoneEdit(this, model), false)
            {
                MinHeight = 200,
                MinWidth = 650
            };

            WindowsManager.OpenWindowDialog(window, Window, App.Resources.GetByKey("Entities.DepositLoadingZone.Properties.Edit.Label"));
        }

        /// <summary>
        /// Shows the confirmation dialog, then raises FatherCollection and ModelsList so bindings
        /// reflect any removal made by it.
        /// </summary>
        public override void Delete(DepositLoadingZoneModel depositLoadingZoneModel)
        {
            ShowDialog(new ConfirmDeletionDialog { DataContext = new DynaDepositLoadingZonesDeleteViewModel(depositLoadingZoneModel) }.BuildContentPresenterTemplate(), string.Empty);

            NotifyPropertyChanged("FatherCollection");
            NotifyPropertyChanged("ModelsList");
        }

        /// <summary>
        /// Each call creates a new wrapper, so the same entity gets a distinct model instance on
        /// every call.
        /// </summary>
        public override DepositLoadingZoneModel ModelBuilder(DepositLoadingZone entity)
        {
            return new DepositLoadingZoneModel(entity);
        }

        #endregion
    }
}
