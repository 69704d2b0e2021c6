/*
 * Describes one similar requirement row: display strings for scores, quality and dimensions, a
 * selection flag and a tri-state dimension match. Customer, product and order labels are read
 * through the Requirement navigation chain. The first delivery date is loaded on demand.
 */
using System;
using System.Linq;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
  public class SimilarRequirementItem : BaseViewItem
  {
    private string _firstDeliveryDate;

    public bool? HasSameDimensions { get; set; }
    public Requirement Requirement { get; set; } 
    
    public string VerticalScores { get; set; }
    public string HorizontalScores { get; set; }
    public string ProductionQualityString { get; set; }
    public string Dimensions { get; set; }
    /// <summary>
    /// Each of these three getters walks the Requirement navigation chain on every read.
    /// </summary>
    public string Customer => Requirement.ProductionOrderRow.Order.Customer.Code + " - " + Requirement.ProductionOrderRow.Order.Customer.Name1;
    public string RequirementProduct => Requirement.Product.Code + " - " + Requirement.Product.Description1;
    /// <summary>
    /// RowNumber is zero-based and padded to two digits, so document "X" with RowNumber 4 gives
    /// "X.05".
    /// </summary>
    public string OrderFullName => Requirement.ProductionOrderRow.Order.DocumentNumber + "." + (Requirement.ProductionOrderRow.RowNumber + 1).ToString("00");

    public string FirstDeliveryDate
    {
      get
      {
        // Opens a new context on the selected connection string while nothing is cached. For an
        // unlocked order it queries nothing, returns null, and goes through this again on the next
        // read.
        if (_firstDeliveryDate == null)
        {
          using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            if (Requirement.ProductionOrderRow.Order.IsLocked)
            {
              // The query has no ordering, and with no delivery nothing is
              // formatted or cached.
              this._firstDeliveryDate = erpDatabaseContainer.Deliveries
                .Where(x => !x.IsDeleted && x.SalesOrderRow.SalesOrderId == Requirement.ProductionOrderRow.ProductionOrderId && x.SalesOrderRow.RowNumber == Requirement.ProductionOrderRow.RowNumber)
                .Select(x => (DateTime?)x.ShippingDate).FirstOrDefault()?.ToString("dd/MM/yyyy");
            }
          }
        }
        return _firstDeliveryDate;
      }
    }
  }
}
