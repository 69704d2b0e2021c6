/*
 * Converts a purchase request view row into its object model. It copies user, customer, machine,
 * order job, product and supplier fields along with the quantities and values, without any
 * database access. A null row returns null.
 */
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class PurchaseRequestMelsaNexParser : BaseMelsaNexParser
    {
        public static PurchaseRequestObjectModel Encode(PurchaseRequestItem item)
        {
            if (item == null)
            {
                return null;
            }

            // Names come from the view's full-name columns, and the product description from its
            // first description column. The id is sent as its string form.
            return new PurchaseRequestObjectModel
            {
                applicantUserInformations = item.ApplicantUserInformations,
                customerName = item.CustomerFullName,
                grantingUserInformations = item.GrantingUserInformations,
                inChargeUserInformations = item.InChargeUserInformations,
                machineName = item.MachineFullName,
                orderJobName = item.OrderJobFullName,
                productCode = item.ProductCode,
                productDescription = item.ProductDescription1,
                supplierName = item.SupplierFullName,
                valuePerUnit = item.ValuePerUnit,
                invoiceValuePerUnit = item.InvoiceValuePerUnit,
                mainQuantity = item.MainQuantity,
                invoiceQuantity = item.InvoiceQuantity,
                measureUnitCode = item.MainMeasureUnitCode,
                amount = item.Amount,
                _id = item.Id.ToString()
            };
        }
    }
}
