/*
 * Reports one routing step of a production order row by sequence, with planned and actual times
 * that may be null, and planned and produced quantities.
 */
using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
  public class ProductionOrderRowRoutingStatusObjectModel : IObjectModel
  {
    [DefaultValue(default(int))]
    public string _id { get; set; }
    public int sequence { get; set; }
    public DateTime? plannedTime { get; set; }
    public DateTime? productionTime { get; set; }
    public decimal plannedQuantity { get; set; }
    public decimal producedQuantity { get; set; }
  }
}
