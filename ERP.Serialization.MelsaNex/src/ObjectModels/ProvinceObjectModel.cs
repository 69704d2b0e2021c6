/*
 * Data shape of a province for serialization. Its properties can all be set and its constructor
 * takes no arguments, so a serializer can create and fill it. The region is nested, and the region
 * nests its country, so one province carries its whole location chain.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    /// <summary>
    /// A province with its code, name and region.
    /// </summary>
    public class ProvinceObjectModel : IObjectModel
    {
        #region Constructors

        public ProvinceObjectModel()
        {
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public RegionObjectModel region { get; set; }

        #endregion Properties
    }
}
