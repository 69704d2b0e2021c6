/*
 * Groups a material product of a BOM routing with its product group code, whether it is a tool or
 * a stereo, and the BomListItem entries passed in alongside it.
 */
using ERP.Database;
using ERP.Database.Views;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.PreProductionCosts
{
    public class BomRountingMaterialItem : BaseViewItem
    {
        public Product BomRoutingMaterialProduct { get; set; }

        public string BomRoutingMaterialProductGroupCode { get; set; }

        public bool IsTool { get; set; }

        public bool IsStereo { get; set; }

        public List<BomListItem> BomListItems { get; set; }

        public BomRountingMaterialItem(Product bomRoutingMaterialProduct, string bomRoutingMaterialProductGroupCode, List<BomListItem> bomList, bool isTool, bool isStereo)
        {
            this.BomRoutingMaterialProduct = bomRoutingMaterialProduct;
            this.BomRoutingMaterialProductGroupCode = bomRoutingMaterialProductGroupCode;
            // Stores the list reference passed in, so later changes made through either reference
            // show up in both.
            this.BomListItems = bomList;
            this.IsTool = isTool;
            this.IsStereo = isStereo;
        }
    }
}
