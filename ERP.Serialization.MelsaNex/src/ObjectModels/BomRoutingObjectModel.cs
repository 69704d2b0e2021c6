/*
 * Describes one routing step as a property bag. It holds a sequence, in and out counts, the
 * machine and pallet type, the product groups going in and out, and optional pallet packing
 * figures.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class BomRoutingObjectModel : IObjectModel
    {


        #region Constructors

        public BomRoutingObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        /// <summary>
        /// Nothing here checks that sequence values are unique or ordered.
        /// </summary>
        public int sequence { get; set; }
        public int numberIn { get; set; }
        public int numberOut { get; set; }
        public MachineObjectModel machine { get; set; }
        public PalletTypeObjectModel palletType { get; set; }
        public ProductGroupObjectModel productGroupIn { get; set; }
        public ProductGroupObjectModel productGroupOut { get; set; }
        public bool isPalletWrapped { get; set; }
        public bool isPalletStrapped { get; set; }
        /// <summary>
        /// These nullable ints tell an unset packing figure apart from zero. No code here keeps
        /// quantityPerPallet in step with the bundle and layer counts.
        /// </summary>
        public int? palletOverallWidth { get; set; }
        public int? palletOverallLength { get; set; }
        public int? palletOverallHeight { get; set; }
        public string palletSchema { get; set; }
        public int? quantityPerBundle { get; set; }
        public int? bundlesPerLayer { get; set; }
        public int? layersPerPallet { get; set; }
        public int? quantityPerPallet { get; set; }


        #endregion Properties

    }


}
