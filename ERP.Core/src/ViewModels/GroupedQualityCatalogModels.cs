/*
 * Groups a set of quality catalog models under the supplier or the customer that holds them,
 * looking the holder up by id in the given database context. The constructor picks one of the two
 * lookups from a flag, so at most one of Supplier and Customer ends up set. It also stamps the
 * internal flag onto every model in the collection it receives.
 */
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Helpers;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Esta clase se encarga de ser el contenedor de las calidades con el proveedor o cliente al cual le pertenecen
    /// </summary>
    public class GroupedQualityCatalogModels
    {
        #region public properties
        public string PrintedBySignature { get { return AuthenticationHelper.PrintedBySignature; } }
        public string PrintedByName { get { return AuthenticationHelper.PrintedByName; } }
        /// <summary>
        /// Stays public after construction; the constructor assigns it from the dbContext argument
        /// first because both holder lookups read it.
        /// </summary>
        public ErpDatabaseContainer DbContext;

        #endregion
        #region privates properties
        private ERP.Database.Supplier _supplier;
        private ERP.Database.Customer _customer; 
        private ObservableCollection<QualityCatalogModel> _QualityCatalogModels;
        #endregion
        #region properties
        public Supplier Supplier
        {
            get { return _supplier; }
            set { _supplier = value; }
        }
        public Customer Customer
        {
            get { return _customer; }
            set { _customer = value; }
        }
        public ObservableCollection<QualityCatalogModel> QualityCatalogModels
        {
            get { return _QualityCatalogModels; }
            set { _QualityCatalogModels = value; }
        }
        #endregion

        #region constructors
        public GroupedQualityCatalogModels(bool isSupplier, int holderId, ObservableCollection<QualityCatalogModel> qualityCatalogModels, ErpDatabaseContainer dbContext, bool isInternal)
        {
            DbContext = dbContext;
            // FirstOrDefault yields null for an unknown or deleted holder, so Supplier can be null
            // even when isSupplier is true. For example, isSupplier true with holderId 7 queries
            // only Suppliers and leaves Customer null.
            Supplier = isSupplier ? DbContext.Suppliers.Where(x => x.Id == holderId && !x.IsDeleted).FirstOrDefault() : null;
            Customer = isSupplier ? null : DbContext.Customers.Where(x => x.Id == holderId && !x.IsDeleted).FirstOrDefault();
            this.QualityCatalogModels = qualityCatalogModels;
            // The loop enumerates the given collection directly, so a null collection throws here.
            foreach (QualityCatalogModel qualityCatalogModel in this.QualityCatalogModels) {
                qualityCatalogModel.IsInternal = isInternal;
            }
        }
        #endregion

    }
}
