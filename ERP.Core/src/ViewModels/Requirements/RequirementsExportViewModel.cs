/*
 * Defines the columns an export of requirement records can contain, binding each column to a
 * localized header and a selector that reads a value from a RequirementModel wrapper. The base
 * export view model gets a paginator of Requirement entities, and ModelBuilder wraps an entity in
 * a RequirementModel so the selectors can reach both wrapper properties and the raw entity through
 * Entity. The constructor calls LoadUserDynaExportableFields at once. LoadExportableFields runs
 * the base logic first and then installs this type's own column list, replacing the
 * ExportableFields collection as a whole.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels.Requirements
{
    /// <summary>
    /// Closes the generic export base over the RequirementModel wrapper and the
    /// Database.Requirement entity, so every column below is a DynaExportableField of that pair.
    /// </summary>
    public class RequirementsExportViewModel : DynaExportViewModel<RequirementModel, Database.Requirement>
    {
        /// <summary>
        /// The paginator goes to the base unchanged, and this type keeps no reference of its own to
        /// it.
        /// </summary>
        public RequirementsExportViewModel(Paginator<Database.Requirement> paginator) : base(paginator)
        {
            // Runs only after the base constructor has received the paginator, so the field
            // loading starts from a fully constructed base.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Overrides the base factory that turns an entity into the wrapper the column selectors
        /// read from; the entity argument defaults to null.
        /// </summary>
        public override RequirementModel ModelBuilder(Database.Requirement entity = null)
        {
            // No check or lookup happens here: any entity that arrives, including null, goes
            // straight into a new RequirementModel, and each call builds a fresh wrapper.
            return new RequirementModel(entity);
        }

        #region ExportableFields
        /// <summary>
        /// Builds the full column set for requirements. Columns mix wrapper properties such as
        /// OrderJobFullName or SupplierFullName with paths through Entity; for example,
        /// x.Entity.ProductionOrderRow.Order.Customer.Code takes four navigation steps from the
        /// requirement to its customer.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base implementation runs before the local list is built. Any collection it
            // assigns to ExportableFields is then replaced, not extended, by the assignment at the
            // end of this method.
            base.LoadExportableFields();
            // Each entry pairs a resource label, a selector and an integer that climbs from 0 to
            // 22 in list order. Labels are not unique: the product description label heads three
            // columns (ProductDescription1 to 3) and the customer label heads two (customer Code
            // and Name1), so those columns cannot be told apart by header alone. A new column
            // keeps the numbering unbroken if it takes 23 and goes at the end.
            ObservableCollection<DynaExportableField<Database.Requirement, RequirementModel>> exportableFields =
                new ObservableCollection<DynaExportableField<Database.Requirement, RequirementModel>>()
                {
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_SalesOrder_Properties_ProductionOrder_Label,
                        production => production.OrderJobFullName,
                        0),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Product_Properties_Product_Label,
                        req => req.ProductModel.Entity.Code,
                        1),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Order_Properties_ProductCustomerReference_Label,
                        x => x.BomFirstCustomerReference,
                        2),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Default_Properties_Dimensions_Label,
                        x => x.ProductDimensions,
                        3),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Product_Properties_Description_Label,
                        x => x.ProductDescription1,
                        4),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Product_Properties_Description_Label,
                        x => x.ProductDescription2,
                        5),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Product_Properties_Description_Label,
                        x => x.ProductDescription3,
                        6),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Bom_Properties_FirstTool_Label,
                        requirement => requirement.CutterFullName,
                        7),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Product_Properties_MainMeasureUnit_Label,
                        x => x.Entity.MainMeasureUnit.Description,
                        8),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_ProductTransaction_Properties_MainQuantity_Label,
                        x => x.Entity.MainQuantity,
                        9),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_ProductTransaction_Properties_ShortInvoiceMeasureUnit_Label,
                        x => x.Entity.InvoiceMeasureUnit.Code,
                        10),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_ProductTransaction_Properties_InvoiceQuantity_Label,
                        x => x.Entity.InvoiceQuantity,
                        11),
                    new DynaExportableField<Database.Requirement, RequirementModel>( Resources.Entities_Requirements_Properties_ApplicantUser_Label,
                        x => x.ApplicantUser,
                        12),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Requirements_Properties_GrantingUser_Label,
                        x => x.GrantingUser,
                        13),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_ProductTransaction_Properties_DeliveryDate_Label,
                        x => x.Entity.DeliveryDate,
                        14),
                    new DynaExportableField<Database.Requirement, RequirementModel>( Resources.Entities_Default_Properties_Discount1_Label,
                        x => x.Entity.Discount1,
                        15),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Default_Properties_Discount2_Label,
                        x => x.Entity.Discount2,
                        16),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Requirements_Properties_ReservationQuantity_Label,
                        x => x.Entity.RequestedQuantity,
                        17),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Default_Properties_Status_Label,
                        x => x.Entity.StatusIdComboBoxItem.Name,
                        18),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Product_Properties_Supplier_Label,
                        x => x.SupplierFullName,
                        19),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Default_Properties_Customer_Label,
                        x => x.Entity.ProductionOrderRow.Order.Customer.Code,
                        20),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_Default_Properties_Customer_Label,
                        x => x.Entity.ProductionOrderRow.Order.Customer.Name1,
                        21),
                    new DynaExportableField<Database.Requirement, RequirementModel>(
                        Resources.Entities_ProductTransaction_Properties_ValuePerUnit_Label,
                        x => x.Entity.ValuePerUnit,
                        22),
                };
            // Assigning a new collection swaps the whole list in one step instead of adding to
            // what ExportableFields held before.
            ExportableFields = exportableFields;
        }
        #endregion ExportableFields
    }
}
