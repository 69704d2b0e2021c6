/*
 * Lists the columns a sales-agent commission adjustment export can offer, each with a localized
 * header, a selector and a position. The constructor receives the models to export and then loads
 * the user's field setup. ModelBuilder wraps an entity in a SalesAgentCommissionAdjustmentModel,
 * and it also accepts no entity. LoadExportableFields runs the base setup first and then replaces
 * ExportableFields with five columns.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.SalesAgentCommissionAdjustments
{
    public class SalesAgentCommissionAdjustmentsExportViewModel : DynaExportViewModel<SalesAgentCommissionAdjustmentModel, SalesAgentCommissionAdjustment>
    {
        public SalesAgentCommissionAdjustmentsExportViewModel(IEnumerable<SalesAgentCommissionAdjustmentModel> modelsList) : base(modelsList)
        {
            // Runs after the base constructor has received modelsList, so the user field setup is
            // loaded once the models are in place.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// The entity defaults to null, so the call also works without an argument. Whatever was
        /// passed goes straight into the model constructor.
        /// </summary>
        public override SalesAgentCommissionAdjustmentModel ModelBuilder(SalesAgentCommissionAdjustment entity = null)=>
            new SalesAgentCommissionAdjustmentModel(entity);

        public override void LoadExportableFields()
        {
            // The base setup runs first because the assignment below overwrites ExportableFields.
            base.LoadExportableFields();
            // Selectors run on the model. Level, customer name and category description are read
            // through model properties, while the adjustment value and transport deduction are
            // read from the wrapped Entity. Positions run from 0 to 4 in the order written.
            ObservableCollection<DynaExportableField<SalesAgentCommissionAdjustment, SalesAgentCommissionAdjustmentModel>> _exportableFields
                = new ObservableCollection<DynaExportableField<SalesAgentCommissionAdjustment, SalesAgentCommissionAdjustmentModel>>
            {
                new DynaExportableField<SalesAgentCommissionAdjustment, SalesAgentCommissionAdjustmentModel>
                (App.Resources.GetByKey("Entities.PalletsInvetoryAdd.Properties.Level.Label"), x => x.Level, 0),
                new DynaExportableField<SalesAgentCommissionAdjustment, SalesAgentCommissionAdjustmentModel>
                (App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), x => x.Customer.Name1, 1),
                new DynaExportableField<SalesAgentCommissionAdjustment, SalesAgentCommissionAdjustmentModel>
                (App.Resources.GetByKey("Entities.Product.Properties.ProductCategory.Label"), x => x.ProductCategory.Description, 2),
                new DynaExportableField<SalesAgentCommissionAdjustment, SalesAgentCommissionAdjustmentModel>
                (App.Resources.GetByKey("Entities.BomDetail.Properties.Adjustments.Label"), x => x.Entity.AdjustmentValue, 3),
                new DynaExportableField<SalesAgentCommissionAdjustment, SalesAgentCommissionAdjustmentModel>
                (App.Resources.GetByKey("SalesAgent.Properties.TransportDeduction.Label"), x => x.Entity.TransportDeduction, 4)
            };
            // Replaces the collection, so only these five fields remain.
            ExportableFields = _exportableFields;
        }
    }
}
