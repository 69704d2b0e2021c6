/*
 * Describes one routing step of a production order row: sequence, in and out counts, machine, and
 * in and out product groups. It matches the leading fields of BomRoutingObjectModel without the
 * pallet data.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class ProductionOrderRowRoutingObjectModel : IObjectModel
    {


        #region Constructors

        public ProductionOrderRowRoutingObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        public int sequence { get; set; }
        public int numberIn { get; set; }
        public int numberOut { get; set; }

        public MachineObjectModel machine { get; set; }
        public ProductGroupObjectModel productGroupIn { get; set; }
        public ProductGroupObjectModel productGroupOut { get; set; }


        #endregion Properties

    }


}
