using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a transport cost extension: the surcharge a province tariff adds for delivering
    /// to one city of the province.
    /// </summary>
    public class TransportCostExtensionModel : BaseModel<TransportCostExtension, IGenericTable<ITableField>>
    {
        public TransportCostExtensionModel() : base() { }

        public TransportCostExtensionModel(TransportCostExtension entity) : base(entity ?? new TransportCostExtension()) { }

        public TransportCostExtensionModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public TransportCostExtensionModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        public decimal Extension => Entity.Extension;

        public string CityName
        {
            get
            {
                if (Entity.City != null)
                    return Entity.City.Name;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Cities.Where(x => x.Id == Entity.CityId).Select(x => x.Name).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The vehicle type of the tariff the extension belongs to.
        /// </summary>
        public VehicleType VehicleType => Entity.TransportCost?.VehicleType;
    }
}
