/*
 * Describes the head row of a group of similar requirements. It carries the same display data and
 * lazily loaded first delivery date as a single similar item, plus the child items. A tri-state
 * property reports and sets the selection of every child at once. The child list is created empty
 * on first read, so the selection logic never sees null.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
  public class SimilarRequirementMainItem : BaseViewItem
  {
    private string _firstDeliveryDate;
    private List<SimilarRequirementItem> _similarRequirementItems;

    public Requirement Requirement { get; set; } 
    
    public string VerticalScores { get; set; }
    public string HorizontalScores { get; set; }
    public string ProductionQualityString { get; set; }
    public string Dimensions { get; set; }
    /// <summary>
    /// These getters re-read the Requirement navigation chain on every access. For the order name,
    /// RowNumber 0 gives the suffix ".01".
    /// </summary>
    public string Customer => Requirement.ProductionOrderRow.Order.Customer.Code + " - " + Requirement.ProductionOrderRow.Order.Customer.Name1;
    public string RequirementProduct => Requirement.Product.Code + " - " + Requirement.Product.Description1;
    public string OrderFullName => Requirement.ProductionOrderRow.Order.DocumentNumber + "." + (Requirement.ProductionOrderRow.RowNumber + 1).ToString("00");

    public string FirstDeliveryDate
    {
      get
      {
        if (_firstDeliveryDate == null)
        {
          // Opens a new context each time the value is not yet cached, and only locked orders
          // trigger a query.
          using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            if (Requirement.ProductionOrderRow.Order.IsLocked)
            {
              // Uses the first non-deleted delivery with no ordering, so "first" is whatever the
              // database returns first. If none is found, nothing is formatted or cached.
              this._firstDeliveryDate = erpDatabaseContainer.Deliveries
                .Where(x => !x.IsDeleted && x.SalesOrderRow.SalesOrderId == Requirement.ProductionOrderRow.ProductionOrderId && x.SalesOrderRow.RowNumber == Requirement.ProductionOrderRow.RowNumber)
                .Select(x => (System.DateTime?)x.ShippingDate).FirstOrDefault()?.ToString("dd/MM/yyyy");
            }
          }
        }
        return _firstDeliveryDate;
      }
    }

    /// <summary>
    /// Returns true when every child is selected, false when none is, and null when the selection
    /// is mixed. An empty list gives true, because All holds on no items.
    /// </summary>
    public bool? AreAllSimilarRequirementsSelected
    {
      get
      {
        if (SimilarRequirementItems.All(x => x.IsSelected))
        {
          return true;
        }
        if (SimilarRequirementItems.All(x => !x.IsSelected))
        {
          return false;
        }
        return null;
      }
      // A null value leaves the children unchanged but still raises the notification. Changing a
      // child's IsSelected on its own does not raise a change for this property here.
      set
      {
        if (value.HasValue)
        {
          foreach (SimilarRequirementItem similarRequirementItem in SimilarRequirementItems)
          {
            similarRequirementItem.IsSelected = value.Value;
          }
        }
        NotifyPropertyChanged(nameof(this.AreAllSimilarRequirementsSelected));
      }
    }

    public List<SimilarRequirementItem> SimilarRequirementItems
    {
      get
      {
        if (_similarRequirementItems == null)
        {
          _similarRequirementItems = new List<SimilarRequirementItem>();
        }

        return _similarRequirementItems;
      }
      // Replaces the list without raising a change notification, and assigning null brings back a
      // fresh empty list on the next read.
      set
      {
        _similarRequirementItems = value;
      }
    }
  }
}
