/*
 * One row of a trip: a sequence number, a shipping quantity and a destination model.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
  public class TripRowObjectModel : IObjectModel
  {
    [DefaultValue(default(int))]
    public string _id { get; set; }
    public int sequence { get; set; }
    public decimal shippingQuantity { get; set; }
    public DestinationObjectModel destination { get; set; }
  }
}
