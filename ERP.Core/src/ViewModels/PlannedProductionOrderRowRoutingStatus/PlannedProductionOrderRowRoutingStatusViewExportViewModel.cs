/*
 * Sets up the export of a collection of planned production order routing status items as ten
 * labelled columns, each pairing a localized header with a selector over an item and a number from
 * 0 to 9. The constructor defines the columns first, then stores the source collection, and
 * finally restores the user's saved column choice.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.PlannedProductionOrderRowRoutingStatus
{
    /// <summary>
    /// Specializes the generic export view model for routing status items and supplies this view's
    /// column list.
    /// </summary>
    public class PlannedProductionOrderRowRoutingStatusViewExportViewModel : BaseViewExportViewModel<PlannedProductionOrderRowRoutingStatusItem>
    {
        public PlannedProductionOrderRowRoutingStatusViewExportViewModel(ObservableCollection<PlannedProductionOrderRowRoutingStatusItem> itemsCollection) : base(itemsCollection)
        {
            // Order matters: the field definitions must exist before the user's saved selection is
            // applied to them.
            LoadExportableFields();
            // The collection passed in is kept as the export source, so later changes to it are
            // included in the export.
            ItemsCollection = itemsCollection;
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// The third argument of each field runs from 0 to 9 in the order listed, so machine code
        /// gets 0 and the late flag gets 9.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base setup runs first, and any ExportableFields value it sets is replaced at the
            // end of this method. Only the ten fields below remain.
            base.LoadExportableFields();

            // Each label is read from resources once, when this method runs, so a later language
            // change does not rename the columns.
            ObservableCollection<BaseViewExportableField<PlannedProductionOrderRowRoutingStatusItem>> exportableFields = new ObservableCollection<BaseViewExportableField<PlannedProductionOrderRowRoutingStatusItem>>()
            {
                new BaseViewExportableField<PlannedProductionOrderRowRoutingStatusItem>(App.Resources.GetByKey("Entities.Machine.Properties.Code.Label"), x => x.MachineCode, 0),
                new BaseViewExportableField<PlannedProductionOrderRowRoutingStatusItem>(App.Resources.GetByKey("Entities.Machine.Properties.Description.Label"), x => x.MachineDescription, 1),
                new BaseViewExportableField<PlannedProductionOrderRowRoutingStatusItem>(App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatus.Properties.Sequence.Label"), x => x.Sequence, 2),
                new BaseViewExportableField<PlannedProductionOrderRowRoutingStatusItem>(App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OrderDocumentNumber.Label"), x => x.OrderNumber, 3),
                new BaseViewExportableField<PlannedProductionOrderRowRoutingStatusItem>(App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"), x => x.CustomerCode, 4),
                new BaseViewExportableField<PlannedProductionOrderRowRoutingStatusItem>(App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label"), x => x.CustomerName1, 5),
                new BaseViewExportableField<PlannedProductionOrderRowRoutingStatusItem>(App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatusReport.Properties.SchedulingOrderDate.Label"), x => x.ScheduledStartTime, 6),
                new BaseViewExportableField<PlannedProductionOrderRowRoutingStatusItem>(App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatusReport.Properties.ChildProductionOrderEndTime.Label"), x => x.ScheduledEndTime, 7),
                new BaseViewExportableField<PlannedProductionOrderRowRoutingStatusItem>(App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatusReport.Properties.ProductionOrderQuantity.Label"), x => x.ScheduledQuantity, 8),
                new BaseViewExportableField<PlannedProductionOrderRowRoutingStatusItem>(App.Resources.GetByKey("Entities.CronJob.Properties.LateDeliveries.Label"), x => x.IsLate, 9),
            };

            // The property is assigned once, after the whole list is built, so it changes in a
            // single step rather than field by field.
            ExportableFields = exportableFields;
        }
    }
}
