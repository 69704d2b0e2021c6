/*
 * Describes a transport trip by document number and transport time, with its rows in tripRows, a
 * list that stays null until assigned.
 */
using ERP.Domain.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
  public class TripObjectModel : IObjectModel
  {
    [DefaultValue(default(int))]
    public string _id { get; set; }
    public string documentNumber { get; set; }
    public DateTime transportDateTime { get; set; }
    public List<TripRowObjectModel> tripRows { get; set; }
  }
}
