/*
 * Renders one party's address block in a QuestPDF document. It draws a semibold title and a
 * horizontal rule, then one text line for each address field that has content. InvoiceDocument
 * uses it for both its seller block and its customer block.
 */
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace ERP.Sales.Mobile.Printing.InvoicePDF
{
    public class AddressComponent : IComponent
    {
        private string Title { get; }
        private Address Address { get; }

        public AddressComponent(string title, Address address)
        {
            Title = title;
            Address = address;
        }

        public void Compose(IContainer container)
        {
            // ShowEntire keeps the whole block together on one page instead of splitting it.
            // Spacing(2) puts two points between every line.
            container.ShowEntire().Column(column =>
            {
                column.Spacing(2);

                column.Item().Text(Title).SemiBold();
                column.Item().PaddingBottom(5).LineHorizontal(1);

                // Fields that are null, empty or whitespace are skipped rather than printed as
                // blank lines, so a party with only a name and phone prints two lines under the
                // rule.
                if (!string.IsNullOrWhiteSpace(Address.ThirdName)) column.Item().Text(Address.ThirdName);
                if (!string.IsNullOrWhiteSpace(Address.Street)) column.Item().Text(Address.Street);
                if (!string.IsNullOrWhiteSpace(Address.Email)) column.Item().Text(Address.Email);
                if (!string.IsNullOrWhiteSpace(Address.Phone)) column.Item().Text(Address.Phone);
            });
        }
    }
}
