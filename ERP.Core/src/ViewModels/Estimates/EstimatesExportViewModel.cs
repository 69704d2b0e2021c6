/*
 * Defines the columns offered when estimates are exported: each is a header taken from the
 * resources, a selector that reads a value from the estimate entity inside an EstimateModel, and a
 * number from 0 to 6 in list order. The constructor passes the paginator to the base export view
 * model and then loads the user's field selection. LoadExportableFields runs the base loading
 * first and then installs this list.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.Estimates
{
    public class EstimatesExportViewModel : DynaExportViewModel<EstimateModel, Estimate>
    {
        #region Constructor		

        public EstimatesExportViewModel(Paginator<Estimate> paginator) : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        #endregion

        #region Overrides
                
        /// <summary>
        /// The optional null entity lets a model be built without passing an estimate.
        /// </summary>
        public override EstimateModel ModelBuilder(Estimate entity = null) => new EstimateModel(entity);
            
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // Destination code and destination name share the same header label and differ only by
            // their number, 2 and 3.
            var exportableFields = new ObservableCollection<DynaExportableField<Estimate, EstimateModel>>
            {
                new DynaExportableField<Estimate, EstimateModel>(Resources.Entities_Customer_Properties_CustomerCode_Label, x => x.Entity.Customer.Code, 0),
                new DynaExportableField<Estimate, EstimateModel>(Resources.Entities_Bom_Properties_CustomerFullName_Label, x => x.Entity.Customer.Name1, 1),
                new DynaExportableField<Estimate, EstimateModel>(Resources.ComboBoxes_SubjectTypes_Items_Destination, x => x.Entity.Destination.Code, 2),
                new DynaExportableField<Estimate, EstimateModel>(Resources.ComboBoxes_SubjectTypes_Items_Destination, x => x.Entity.Destination.Name1, 3),
                new DynaExportableField<Estimate, EstimateModel>(Resources.Entities_Default_Properties_Date_Label, x => x.Entity.Date, 4),
                new DynaExportableField<Estimate, EstimateModel>(Resources.Entities_Estimate_Properties_CurrentCostId_Label, x => x.Entity.CostIdComboBoxItem.Name, 5),
                new DynaExportableField<Estimate, EstimateModel>(Resources.Entities_Default_Properties_Quantity_Label, x => x.Entity.Quantity, 6)
            };

            // This assignment comes after base.LoadExportableFields, so the list replaces whatever
            // the base set instead of adding to it.
            ExportableFields = exportableFields;
        }

        #endregion
    }
}
