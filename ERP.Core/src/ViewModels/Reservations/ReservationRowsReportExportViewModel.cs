/*
 * Defines the columns for exporting reservation rows. LoadExportableFields lets the base class
 * load first, then replaces ExportableFields with twelve columns, each pairing a localized header
 * with a selector that reads one value from a ReservationRowModel. ModelBuilder wraps an entity in
 * a ReservationRowModel. The constructor passes forceShow false to the base and calls
 * LoadUserDynaExportableFields only after base construction has finished.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;

namespace ERP.Core.ViewModels.Reservations
{
    internal class ReservationRowsReportExportViewModel : DynaExportViewModel<ReservationRowModel, ReservationRow>
    {
        #region Constructors

        public ReservationRowsReportExportViewModel(IEnumerable<ReservationRowModel> modelsList) : base(modelsList, forceShow: false)
        {
            LoadUserDynaExportableFields();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The default argument passes null straight through to the ReservationRowModel constructor
        /// when no entity is given.
        /// </summary>
        public override ReservationRowModel ModelBuilder(ReservationRow entity = null)
        {
            return new ReservationRowModel(entity);
        }

        /// <summary>
        /// Carregar todos os campos exportáveis.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base call runs first, but any value it leaves in ExportableFields is replaced at
            // the end, so only the columns built here remain afterwards.
            base.LoadExportableFields();

            // Columns are gathered in a local collection and assigned in one step, so
            // ExportableFields changes once rather than once per added column.
            ObservableCollection<DynaExportableField<ReservationRow, ReservationRowModel>> localExportableFields = new ObservableCollection<DynaExportableField<ReservationRow, ReservationRowModel>>();

            // The trailing integers run from 0 to 11 in the same order the columns are added. Each
            // selector walks navigation properties from the row entity, here Reservation, so the
            // entity must carry those related objects when values are read.
            localExportableFields.Add(new DynaExportableField<ReservationRow, ReservationRowModel>(header: Resources.Entities_Order_Properties_DocumentNumber_Label,
                                                                              model => model.Entity.Reservation.DocumentNumber, 0));

            // The customer is reached through the production order row's order rather than through
            // the reservation.
            localExportableFields.Add(new DynaExportableField<ReservationRow, ReservationRowModel>(header: Resources.Entities_Default_Properties_Customer_Label,
                                                                              model => model.Entity.ProductionOrderRow.Order.Customer.Name1, 1));

            localExportableFields.Add(new DynaExportableField<ReservationRow, ReservationRowModel>(header: Resources.Entities_Product_Properties_ProductGroup_Label,
                                                                              model => model.Entity.Product.ProductGroup.Description, 2));

            localExportableFields.Add(new DynaExportableField<ReservationRow, ReservationRowModel>(header: Resources.Entities_Quality_Properties_Product_Label,
                                                                              model => model.Entity.Product.Code, 3));

            localExportableFields.Add(new DynaExportableField<ReservationRow, ReservationRowModel>(header: Resources.Entities_Default_Properties_Descriptions_Label,
                                                                              model => model.Entity.Description1, 4));

            // Dimensions is read from the model itself rather than from the entity, unlike most
            // columns.
            localExportableFields.Add(new DynaExportableField<ReservationRow, ReservationRowModel>(header: Resources.Entities_Default_Properties_Dimensions_Label,
                                                                              model => model.Dimensions, 5));

            localExportableFields.Add(new DynaExportableField<ReservationRow, ReservationRowModel>(header: Resources.Entities_Default_Properties_Quantity_Label,
                                                                              model => model.Entity.MainQuantity, 6));

            // Main and alternative quantities each sit next to the code of their own measure unit.
            localExportableFields.Add(new DynaExportableField<ReservationRow, ReservationRowModel>(header: Resources.Entities_Product_Properties_MainMeasureUnit_Label,
                                                                              model => model.Entity.MainMeasureUnit.Code, 7));

            localExportableFields.Add(new DynaExportableField<ReservationRow, ReservationRowModel>(header: Resources.Entities_ProductTransaction_Properties_AlternativeQuantity_Label,
                                                                              model => model.Entity.AlternativeQuantity, 8));

            localExportableFields.Add(new DynaExportableField<ReservationRow, ReservationRowModel>(header: Resources.Entities_Product_Properties_AlternativeMeasureUnit_Label,
                                                                              model => model.Entity.AlternativeMeasureUnit.Code, 9));

            // The two stock columns come from the model's ProductModel, not from entity
            // navigation.
            localExportableFields.Add(new DynaExportableField<ReservationRow, ReservationRowModel>(header: Resources.Entities_Requirements_Properties_AdministrativeStock_Label,
                                                                              model => model.ProductModel.AdministrativeStock, 10));

            localExportableFields.Add(new DynaExportableField<ReservationRow, ReservationRowModel>(header: Resources.Entities_ProductStocks_Properties_AvailableStock_Label,
                                                                              model => model.ProductModel.AvailableStock, 11));

            ExportableFields = localExportableFields;
        }

        #endregion Methods
    }
}
