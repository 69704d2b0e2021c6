/*
 * Holds a place's city, region, province and country, along with province and country codes, all
 * as strings, with an empty constructor and an id whose DefaultValue attribute is the literal 0.
 */
using ERP.Domain.Interfaces;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
  public class CityEventObjectModel : IObjectModel
  {
    public CityEventObjectModel()
    {
    }

    [System.ComponentModel.DefaultValue(0)]
    public string _id { get; set; }
    public string city { get; set; }
    public string region { get; set; }
    public string province { get; set; }
    public string provinceCode { get; set; }
    public string country { get; set; }
    public string countryCode { get; set; }
  }
}
