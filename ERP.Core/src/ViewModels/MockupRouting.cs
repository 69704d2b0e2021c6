/*
 * Holds one routing step as plain ids and turns each id into its entity on first read. Each getter
 * opens its own ErpDatabaseContainer on the selected connection string, queries by the matching
 * id, stores the result in its private field and disposes the context. Later reads reuse the
 * stored object without touching the database.
 */
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using System.Linq;

namespace ERP.Core.ViewModels {
    public class MockupRouting {

        public int Sequence { get; set; }
        public int MachineId { get; set; }
        public int ProductGroupInId { get; set; }
        public int ProductGroupOutId { get; set; }

        private ProductGroup _productGroupIn;
        private ProductGroup _productGroupOut;
        private Machine _machine;

        public ProductGroup ProductGroupIn { 
            get {
                // The cached value is only checked for null. If ProductGroupInId changes after the
                // first read, the getter still returns the group loaded for the old id. First()
                // throws if no group has the current id.
                if (_productGroupIn == null) {
                    using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString)) {
                        // Material is included here because the context is disposed right after
                        // the query, so it has to be loaded together with the group.
                        _productGroupIn = db.ProductGroups
                            .Include("Material")
                            .Where(x => x.Id == ProductGroupInId)
                            .First();
                    }
                }
                return _productGroupIn;
            }
        }
        public ProductGroup ProductGroupOut {
            get {
                if (_productGroupOut == null) {
                    using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString)) {
                        _productGroupOut = db.ProductGroups
                            .Include("Material")
                            .Where(x => x.Id == ProductGroupOutId)
                            .First();
                    }
                }
                return _productGroupOut;
            }
        }
        public Machine Machine {
            get {
                if (_machine == null) {
                    using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString)) {
                        _machine = db.Machines
                            .Where(x => x.Id == MachineId)
                            .First();
                    }
                }
                return _machine;
            }
        }

        public MockupRouting(int sequence, int machineId, int productGroupInId, int productGroupOutId) {
            Sequence = sequence;
            MachineId = machineId;
            ProductGroupInId = productGroupInId;
            ProductGroupOutId = productGroupOutId;
        }

    }
}
