/*
 * Defines the export columns for reservation rows returned as GetReservationRows_Result, each
 * wrapped in a GetReservationRowsResultExportModel whose Entity the selectors read. The view model
 * can be built either from export models already in memory or from a paginator over raw results.
 * Both constructors finish by calling LoadUserDynaExportableFields. The LoadExportableFields
 * override supplies seventeen columns in three groups: the reservation row itself, its customer,
 * and the linked production-order row dates. Headers are looked up by string key at run time
 * through App.Resources.GetByKey.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels.ProductStocks
{
    public class ReservationRowsExportViewModel : DynaExportViewModel<GetReservationRowsResultExportModel, GetReservationRows_Result>
    {
        #region Constructors

        /// <summary>
        /// Takes export models that already wrap their entities, so no paginator is involved in
        /// this path.
        /// </summary>
        public ReservationRowsExportViewModel(IEnumerable<GetReservationRowsResultExportModel> elements) : base(elements)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Takes a paginator over raw result rows; the user field loading that follows is the same
        /// as in the other constructor and runs after the base constructor returns.
        /// </summary>
        public ReservationRowsExportViewModel(Paginator<GetReservationRows_Result> paginator) : base(paginator)
        {
            LoadUserDynaExportableFields();
        }

        #endregion Constructors

        #region Override Methods

        public override void LoadExportableFields()
        {
            // The base implementation runs first, but its ExportableFields value is overwritten by
            // the list built below.
            base.LoadExportableFields();
            // Headers come from GetByKey with literal key strings rather than typed resource
            // properties, so a misspelt or renamed key is not caught at compile time. The
            // reservation group lists the main quantity and then the alternative quantity in the
            // same pattern: total, consumed, remaining, then unit code, so columns 3 to 6 mirror
            // columns 7 to 10. Customer code and name take indices 12 and 13. The last three
            // columns read the production date and the routing status start and end times.
            var exportableFields = new ObservableCollection<DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>>
            {
                #region ReservationRow

                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.Default.Properties.Order.Label", null, null), x => x.Entity.ReservationDocumentNumber, 0),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label", null, null), x => x.Entity.DocumentDate, 1),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.Default.Properties.CreatedAt.Label", null, null), x => x.Entity.CreatedAtLocalTime, 2),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label", null, null), x => x.Entity.MainQuantity, 3),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Consumed.Label", null, null), x => x.Entity.ConsumedMainQuantity, 4),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.ReservationRow.Properties.StockMainQuantity.Label", null, null), x => x.Entity.RemainingMainQuantity, 5),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.Product.Properties.ShortMainMeasureUnit.Label", null, null), x => x.Entity.MainMeasureUnitCode, 6),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeQuantity.Label", null, null), x => x.Entity.AlternativeQuantity, 7),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeConsumed.Label", null, null), x => x.Entity.ConsumedAlternativeQuantity, 8),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.ReservationRow.Properties.StockAlternativeQuantity.Label", null, null), x => x.Entity.RemainingAlternativeQuantity, 9),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.Product.Properties.ShortAlternativeMeasureUnit.Label", null, null), x => x.Entity.AlterativeMeasureUnitCode, 10),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.Default.Properties.IsClosed.Label", null, null), x => x.Entity.IsClosed, 11),

                #endregion ReservationRow

                #region Customer

                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.Default.Properties.CustomerCode.Label", null, null), x => x.Entity.CustomerCode, 12),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label", null, null), x => x.Entity.CustomerName1, 13),

                #endregion Customer

                #region ProductRowRouting

                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.ProductionDate.Label", null, null), x => x.Entity.ProductionOrderRowProductionDate, 14),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductionOrderRow.ExpectedProductionDate.Label", null, null), x => x.Entity.ProductionOrderRowRoutingStatusStartTime, 15),
                new DynaExportableField<GetReservationRows_Result, GetReservationRowsResultExportModel>(App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.ProductionEnd.Label", null, null), x => x.Entity.ProductionOrderRowRoutingStatusEndTime, 16)

                #endregion ProductRowRouting
            };

            // Replaces rather than appends, so the final column set is exactly these seventeen
            // entries, indexed 0 to 16 in listing order.
            ExportableFields = exportableFields;
        }

        #endregion Override Methods
    }
}
