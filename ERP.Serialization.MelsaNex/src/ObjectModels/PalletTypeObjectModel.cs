/*
 * Holds a pallet type with code, three description lines, integer width and length, and an
 * optional pallet weight. BomRoutingObjectModel.palletType refers to it.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class PalletTypeObjectModel : IObjectModel
    {


        #region Constructors


        public PalletTypeObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        
        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description1 { get; set; }
        public string description2 { get; set; }
        public string description3 { get; set; }
        /// <summary>
        /// width and length are non-nullable ints that default to 0, while palletWeight is nullable
        /// and null when not given.
        /// </summary>
        public int width { get; set; }
        public int length { get; set; }
        public decimal? palletWeight { get; set; }

        #endregion Properties

    }
}
