/*
 * Data shape of a region for serialization. Its properties can all be set and its constructor
 * takes no arguments, so a serializer can create and fill it. The country object is nested inside,
 * the same way provinces nest their region.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    /// <summary>
    /// A region with its code, name and country.
    /// </summary>
    public class RegionObjectModel : IObjectModel
    {
        #region Constructors

        public RegionObjectModel()
        {
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public CountryObjectModel country { get; set; }

        #endregion Properties
    }
}
