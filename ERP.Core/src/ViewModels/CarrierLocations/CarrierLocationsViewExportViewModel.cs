/*
 * Defines the carrier location columns that can be exported, for the items collection the list
 * view model passes in. LoadExportableFields builds the field set on top of the base class's work.
 * The constructor then calls LoadUserBaseViewExportableFields, so the export settings start from
 * this class's column set.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.CarrierLocations
{
    public class CarrierLocationsViewExportViewModel : BaseViewExportViewModel<CarrierLocationItem>
    {
        #region Constructors

        public CarrierLocationsViewExportViewModel(ObservableCollection<CarrierLocationItem> itemsCollection) : base(itemsCollection)
        {
            // Runs after the base constructor has taken the items collection.
            LoadUserBaseViewExportableFields();
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Calls the base version first and then assigns ExportableFields, so the seven columns
        /// below are what this view ends up with.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // Each field pairs a localized header with a selector on the item. Each one gets a
            // distinct index from 0 to 6 that matches its place in the list, and each gets the
            // same false flag. The Sequence header reuses a resource key from another entity.
            ObservableCollection<BaseViewExportableField<CarrierLocationItem>> exportableFields = new ObservableCollection<BaseViewExportableField<CarrierLocationItem>>
            {
                new BaseViewExportableField<CarrierLocationItem>(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), x => x.Code, 0, false),
                new BaseViewExportableField<CarrierLocationItem>(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), x => x.Description, 1, false),
                new BaseViewExportableField<CarrierLocationItem>(App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatus.Properties.Sequence.Label"), x => x.Sequence, 2, false),
                new BaseViewExportableField<CarrierLocationItem>(App.Resources.GetByKey("Entities.CarrierLocation.Properties.CanLoadTruckString.Label"), x => x.CanLoadTruckString, 3, false),
                new BaseViewExportableField<CarrierLocationItem>(App.Resources.GetByKey("Entities.CarrierLocation.Properties.MustApplySealString.Label"), x => x.MustApplySealString, 4, false),
                new BaseViewExportableField<CarrierLocationItem>(App.Resources.GetByKey("Entities.CarrierLocation.Properties.IsStartLoadingString.Label"), x => x.IsStartLoadingString, 5, false),
                new BaseViewExportableField<CarrierLocationItem>(App.Resources.GetByKey("Entities.CarrierLocation.Properties.IsEndLoadingString.Label"), x => x.IsEndLoadingString, 6, false)
            };

            ExportableFields = exportableFields;
        }
        #endregion Methods
    }
}
