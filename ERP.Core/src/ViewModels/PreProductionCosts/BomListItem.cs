/*
 * Describes one BOM entry in a list: ids, type, code, first description, status, and a last-order
 * label made from a document number and a row number.
 */
using ERP.Database.Views;

namespace ERP.Core.ViewModels.PreProductionCosts
{
    public class BomListItem : BaseViewItem
    {
        public int Id { get; set; }

        public int CustomerId { get; set; }

        public int BomType { get; set; }

        public string Code { get; set; }

        public string Description1 { get; set; }

        public string Status { get; set; }

        public string LastOrder { get; set; }

        public BomListItem(int id, int customerId, int type, string code, string description1, string status, string docnumber, int rownumber)
        {
            this.Id = id;
            this.CustomerId = customerId;
            this.BomType = type;
            this.Code = code;
            this.Description1 = description1;
            this.Status = status;

            // With a blank or null document number, LastOrder stays null. Otherwise "A12" and row
            // 3 give "A12.03", with the row padded to two digits.
            if (!string.IsNullOrWhiteSpace(docnumber))
            {
                this.LastOrder = $"{docnumber}.{rownumber:00}";
            }
        }
    }
}
