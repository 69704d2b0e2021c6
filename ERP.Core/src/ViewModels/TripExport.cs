/*
 * Pairs a trip model with one product transaction model as an export entity, and wraps that pair
 * in a model type built on the shared base model.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    public class TripExport : BaseEntity
    {
        public TripModel TripModel { get; set; }
        public ProductTransactionModel ProductTransactionModel{ get; set; }

        public TripExport(TripModel tripModel, ProductTransactionModel productTransactionModel)
        {
            this.TripModel = tripModel;
            this.ProductTransactionModel = productTransactionModel;
        }
    }

    /// <summary>
    /// Adds nothing beyond handing the pair to the base constructor.
    /// </summary>
    public class TripExportModel : BaseModel<TripExport, IGenericTable<ITableField>>
    {
        public TripExportModel(TripExport tripExport) : base(tripExport)
        {
        }
    }
}
