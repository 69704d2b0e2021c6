/*
 * Defines the columns a purchase request export offers and how each value is read. The constructor
 * passes the paginator to the DynaExportViewModel base and then calls
 * LoadUserDynaExportableFields. ModelBuilder wraps each PurchaseRequest entity in a
 * PurchaseRequestModel, and each field selector in LoadExportableFields reads from that model.
 * LoadExportableFields lets the base run first and then replaces ExportableFields with its own
 * list of 23 columns.
 */
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using LinqKit;
using static ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels.PurchaseRequests
{
    public class PurchaseRequestsExportViewModel : DynaExportViewModel<PurchaseRequestModel, PurchaseRequest>
    {
        /// <summary>
        /// The false argument goes to the base unchanged; the user field load runs only after the
        /// base constructor has finished.
        /// </summary>
        public PurchaseRequestsExportViewModel(Domain.Components.Paginator.Paginator<PurchaseRequest> paginator) :
            base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// When called with no argument the entity is null, and that null goes to the model
        /// constructor as it is.
        /// </summary>
        public override PurchaseRequestModel ModelBuilder(PurchaseRequest entity = null)
        {
            return new PurchaseRequestModel(entity);
        }

        /// <summary>
        /// Each field pairs a resource label with a selector over the model and an integer that
        /// matches its position in the list, from 0 to 22, numbered in the same order the fields
        /// are added.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base runs first, but whatever it puts in ExportableFields is overwritten by the
            // assignment at the end of this method.
            base.LoadExportableFields();

            // The columns are gathered in a local collection and published only once the list is
            // complete.
            ObservableCollection<DynaExportableField<PurchaseRequest, PurchaseRequestModel>> exportableFields = 
                new ObservableCollection<DynaExportableField<PurchaseRequest, PurchaseRequestModel>>();

            // The first column shows the model's order job full name under the production order
            // label.
            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_SalesOrder_Properties_ProductionOrder_Label,
                purchaseRequest => purchaseRequest.OrderJobFullName, 0));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Product_Properties_Product_Label,
                purchaseRequest => purchaseRequest.ProductModel.Entity.Code, 1));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Order_Properties_ProductCustomerReference_Label,
                purchaseRequest => purchaseRequest.BomFirstCustomerReference, 2));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Default_Properties_Dimensions_Label,
                purchaseRequest => purchaseRequest.ProductDimensions, 3));

            // The three description columns share one label and differ only in which description
            // property they read.
            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Product_Properties_Description_Label,
                purchaseRequest => purchaseRequest.ProductDescription1, 4));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Product_Properties_Description_Label,
                purchaseRequest => purchaseRequest.ProductDescription2, 5));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Product_Properties_Description_Label,
                purchaseRequest => purchaseRequest.ProductDescription3, 6));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Bom_Properties_FirstTool_Label,
                purchaseRequest => purchaseRequest.CutterFullName, 7));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Product_Properties_MainMeasureUnit_Label,
                purchaseRequest => purchaseRequest.MainMeasureUnitDescription, 8));

            // Quantities, dates, discounts and unit value are read from the entity itself, while
            // unit, user and supplier columns use text properties of the model.
            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_ProductTransaction_Properties_MainQuantity_Label,
                purchaseRequest => purchaseRequest.Entity.MainQuantity, 9));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_ProductTransaction_Properties_ShortInvoiceMeasureUnit_Label,
                purchaseRequest => purchaseRequest.InvoiceMeasureUnitDescription, 10));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_ProductTransaction_Properties_InvoiceQuantity_Label,
                purchaseRequest => purchaseRequest.Entity.InvoiceQuantity, 11));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Requirements_Properties_ApplicantUser_Label,
                purchaseRequest => purchaseRequest.ApplicantUser, 12));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Requirements_Properties_GrantingUser_Label,
                purchaseRequest => purchaseRequest.GrantingUser, 13));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_ProductTransaction_Properties_DeliveryDate_Label,
                purchaseRequest => purchaseRequest.Entity.DeliveryDate, 14));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Default_Properties_Discount1_Label,
                purchaseRequest => purchaseRequest.Entity.Discount1, 15));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Default_Properties_Discount2_Label,
                purchaseRequest => purchaseRequest.Entity.Discount2, 16));

            // Status is exported as the name of the status combo box item, not as its id.
            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Default_Properties_Status_Label,
                purchaseRequest => purchaseRequest.Entity.StatusIdComboBoxItem.Name, 17));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Product_Properties_Supplier_Label,
                purchaseRequest => purchaseRequest.SupplierFullName, 18));

            // Customer code and name share one label; both walk from the entity through its
            // production order row and order to the customer.
            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Default_Properties_Customer_Label,
                purchaseRequest => purchaseRequest.Entity.ProductionOrderRow.Order.Customer.Code, 19));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_Default_Properties_Customer_Label,
                purchaseRequest => purchaseRequest.Entity.ProductionOrderRow.Order.Customer.Name1, 20));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_ProductTransaction_Properties_ValuePerUnit_Label,
                purchaseRequest => purchaseRequest.Entity.ValuePerUnit, 21));

            exportableFields.Add(new DynaExportableField<PurchaseRequest, PurchaseRequestModel>(
                Entities_ProductTransaction_Properties_ValuePerUnit_Label,
                purchaseRequest => purchaseRequest.MachineFullName, 22));

            // The whole collection is replaced in one assignment.
            ExportableFields = exportableFields;
        }
    }
}
