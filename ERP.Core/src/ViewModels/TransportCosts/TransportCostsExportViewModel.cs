/*
 * Defines the columns offered when transport-cost export rows are written out, reading each value
 * through the export model's linked transport cost, its extension, or the row itself. Rows come
 * either from a paginator or from an in-memory sequence of models. Both constructors then call
 * LoadUserDynaExportableFields once the base constructor has run. ModelBuilder wraps each raw
 * export entity in a TransportCostExportModel.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using ERP.Core.Models;
using System.Collections;
using System.Windows;
using System.ComponentModel;
using ERP.Core.ViewModels.Base;
using ERP.Core.Properties;
using ERP.Database;

namespace ERP.Core.ViewModels.TransportCosts
{
    public class TransportCostsExportViewModel : DynaExportViewModel<TransportCostExportModel, TransportCostExport>
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="TransportCostsExportViewModel" /> class.
        /// </summary>
        public TransportCostsExportViewModel(Domain.Components.Paginator.Paginator<TransportCostExport> paginator)
            : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }
        public TransportCostsExportViewModel(IEnumerable<TransportCostExportModel> query)
            : base(query, false)
        {
            LoadUserDynaExportableFields();
        }

        #endregion
        public override TransportCostExportModel ModelBuilder(TransportCostExport entity = null)
        {
            return new TransportCostExportModel(entity);
        }
        public override void LoadExportableFields()
        {
            // The base method runs first, but whatever it assigns to ExportableFields is replaced
            // by the collection built below.
            base.LoadExportableFields();

            ObservableCollection<DynaExportableField<TransportCostExport, TransportCostExportModel>> exportableFields = new ObservableCollection<DynaExportableField<TransportCostExport, TransportCostExportModel>>();
            // Each column pairs a resource label with a value selector and an integer, 1 to 7
            // here. The selectors walk navigation chains, so a null link such as a missing
            // Supplier throws when that column's value is read.
            exportableFields.Add(new DynaExportableField<TransportCostExport, TransportCostExportModel>(Resources.Entities_Product_Properties_Supplier_Label, x => x.Entity.TransportCostModel.Entity.Supplier.Name1, 1));
            exportableFields.Add(new DynaExportableField<TransportCostExport, TransportCostExportModel>(Resources.Entities_Default_Properties_Vehicle_Label, x => x.Entity.TransportCostModel.Entity.VehicleType.Description, 2));
            exportableFields.Add(new DynaExportableField<TransportCostExport, TransportCostExportModel>(Resources.Entities_Default_Properties_Province_Label, x => x.Entity.TransportCostModel.Entity.Province.Name, 3));
            // This Cost is the linked transport cost's own amount, while the last column reads
            // Cost from the export entity itself under the amount label.
            exportableFields.Add(new DynaExportableField<TransportCostExport, TransportCostExportModel>(Resources.Entities_TransportCost_Properties_Cost_Label, x => x.Entity.TransportCostModel.Entity.Cost, 4));
            exportableFields.Add(new DynaExportableField<TransportCostExport, TransportCostExportModel>(Resources.Entities_Default_Properties_City_Label, x => x.Entity.TransportCostExtensionModel.CityName, 5));
            exportableFields.Add(new DynaExportableField<TransportCostExport, TransportCostExportModel>(Resources.Entities_TransportCostExtension_Properties_Extension_Label, x => x.Entity.TransportCostExtensionModel.Extension, 6));
            exportableFields.Add(new DynaExportableField<TransportCostExport, TransportCostExportModel>(Resources.Entities_ProductTransactionRow_Properties_Amount_Label, x => x.Entity.Cost, 7));
            ExportableFields = exportableFields;
        }
    }
}
