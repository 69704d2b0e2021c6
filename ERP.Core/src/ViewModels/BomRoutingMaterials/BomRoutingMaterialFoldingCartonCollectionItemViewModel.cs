/*
 * Row view model for one folding carton material of a routing step. Besides the base row data, it
 * carries an optional callback for updating the BOM weight.
 */
using System;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;

namespace ERP.Core.ViewModels.BomRoutingMaterials
{
    /// <summary>
    /// One folding carton material of a laminating step, in the step's folding carton list.
    /// </summary>
    public class BomRoutingMaterialFoldingCartonCollectionItemViewModel : BaseCollectionItemViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        public BomRoutingMaterialFoldingCartonCollectionItemViewModel(BomRoutingMaterialModel model, DynaWindow window, ErpDatabaseContainer dbContext,
            BomRoutingMaterialsFoldingCartonsInnerEditableListViewModel sourceEditableList, Action updateBomWeight = null)
            : base(model, window, dbContext, sourceEditableList)
        {
            UpdateBomWeight = updateBomWeight;
        }

        /// <summary>
        /// Given by the owner at construction; null when none is passed.
        /// </summary>
        public Action UpdateBomWeight { get; set; }
    }
}
