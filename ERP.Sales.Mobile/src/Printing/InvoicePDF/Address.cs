/*
 * Holds the text lines of one party's address; City and State are carried, but AddressComponent
 * does not print them.
 */
namespace ERP.Sales.Mobile.Printing.InvoicePDF
{
    public class Address
    {
        public string ThirdName { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
    }
}
