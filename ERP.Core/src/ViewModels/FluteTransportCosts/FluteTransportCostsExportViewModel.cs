/*
 * Defines the export columns for flute transport costs, with models built from FluteTransportCost
 * entities. Rows come from a paginator given to the base export view model, after which the user's
 * field settings are loaded. LoadExportableFields runs the base version first and then sets
 * ExportableFields to three columns: cost, flute code and customer name.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.FluteTransportCosts
{
    public class FluteTransportCostsExportViewModel : DynaExportViewModel<FluteTransportCostModel, FluteTransportCost>
    {
        /// <summary>
        /// Unlike a fixed model list, the paginator supplies the entities, so what gets exported
        /// depends on the paginator's current query.
        /// </summary>
        public FluteTransportCostsExportViewModel(Paginator<FluteTransportCost> paginator) : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Wraps the entity in a new model; with the default argument, null is passed straight to
        /// the model constructor.
        /// </summary>
        public override FluteTransportCostModel ModelBuilder(FluteTransportCost entity = null)
        {
            return new FluteTransportCostModel(entity);
        }

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // Every selector reads through Entity, and two of them follow navigations
            // (FluteDefinition.Code and Customer.Name1), so those related entities must be
            // reachable at export time. The indexes 0 to 2 follow list order, so a new column
            // needs the next free index.
            ObservableCollection<DynaExportableField<FluteTransportCost, FluteTransportCostModel>> tmp = new ObservableCollection<DynaExportableField<FluteTransportCost, FluteTransportCostModel>>
            {
                new DynaExportableField<FluteTransportCost, FluteTransportCostModel>(Resources.Entities_FluteTransportCost_Properties_CostPerM2_Label, p => p.Entity.Cost, 0),
                new DynaExportableField<FluteTransportCost, FluteTransportCostModel>(Resources.Entities_FluteDefinition_Properties_Flute_Label, p => p.Entity.FluteDefinition.Code, 1),
                new DynaExportableField<FluteTransportCost, FluteTransportCostModel>(Resources.Entities_Default_Properties_Customer_Label, p => p.Entity.Customer.Name1, 2)
            };

            ExportableFields = tmp;
        }
    }
}
