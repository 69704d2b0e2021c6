/*
 * Converts a sales order row's or quote row's stored price into a price per unit and a price per
 * square metre, using product bill-of-materials data from BomModel. OrderRowItem first turns the
 * row price into a per-unit price according to the row's measure unit, opening its own database
 * context for square-metre and CONAI-weight units, then divides that by the product's square-metre
 * unit. QuoteRowItem skips the unit step and divides the quote price directly.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;

namespace ERP.Core.ViewModels.SalesOrderRows
{
    public class OrderRowItem
    {
        #region [ PROPERTIES ]

        public SalesOrderRow SalesOrderRow { get; set; }

        public decimal PriceM2
        {
            get
            {
                decimal m2 = Models.BomModel.GetM2UnitFromProduct(SalesOrderRow.ProductId);
                // The cast to decimal? only lets the nullable IsNullOrZero check run; a zero
                // square-metre unit returns zero instead of dividing by zero.
                if (!((decimal?)m2).IsNullOrZero())
                    return PricePerUnit / m2;
                else
                    return decimal.Zero;
            }
        }

        public decimal PricePerUnit
        {
            get
            {
                // A null unit or zero quantity gives zero, and the zero check also keeps the
                // divisions below from failing.
                if (SalesOrderRow.MeasureUnit != null && SalesOrderRow.Quantity != decimal.Zero)
                {
                    switch (SalesOrderRow.MeasureUnit.Type)
                    {
                        case MeasureUnit.MeasureUnitType.PIECES:
                            return SalesOrderRow.Price;

                        case MeasureUnit.MeasureUnitType.SQUAREMETER:
                            using (var db = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                // FirstOrDefault on an int projection yields 0 when the product
                                // has no BOM, and that id is still passed to BomModel.
                                int bomId = db.Boms.Where(x => x.ProductId == SalesOrderRow.ProductId).Select(x => x.Id).FirstOrDefault();
                                // Quantity multiplies and divides out, so the result is M2Sheet
                                // times Price; for example, M2Sheet 0.5 and Price 10 give 5.
                                using (Models.BomModel bomModel = new Models.BomModel(bomId, db))
                                    return (SalesOrderRow.Quantity * bomModel.M2Sheet * SalesOrderRow.Price) / SalesOrderRow.Quantity;
                            }

                        case MeasureUnit.MeasureUnitType.CONAIWEIGHT:
                            using (var db = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                int bomId = db.Boms.Where(x => x.ProductId == SalesOrderRow.ProductId).Select(x => x.Id).FirstOrDefault();
                                // ConaiWeight is divided by 1000 before pricing, so ConaiWeight
                                // 250 and Price 4 give 0.25 × 4 = 1.
                                using (Models.BomModel bomModel = new Models.BomModel(bomId, db))
                                    return (SalesOrderRow.Quantity * bomModel.ConaiWeight / 1000 * SalesOrderRow.Price) / SalesOrderRow.Quantity;
                            }
                    }
                }
                return decimal.Zero;
            }
        }

        #endregion [ PROPERTIES ]

        #region [ CONSTRUCTORS ]

        public OrderRowItem(SalesOrderRow salesOrderRow)
        {
            SalesOrderRow = salesOrderRow;
        }

        #endregion [ CONSTRUCTORS ]
    }

    public class QuoteRowItem
    {
        #region [ PROPERTIES ]

        public QuoteRow QuoteRow { get; set; }

        public decimal PriceM2
        {
            get
            {
                // Unlike OrderRowItem, the quote price is used as is, whatever the row's measure
                // unit.
                decimal m2 = Models.BomModel.GetM2UnitFromProduct(QuoteRow.ProductId);
                if (!((decimal?)m2).IsNullOrZero())
                    return QuoteRow.Price / m2;
                else
                    return decimal.Zero;
            }
        }

        #endregion [ PROPERTIES ]

        #region [ CONSTRUCTORS ]

        public QuoteRowItem(QuoteRow quoteRow)
        {
            QuoteRow = quoteRow;
        }

        #endregion [ CONSTRUCTORS ]
    }
}
