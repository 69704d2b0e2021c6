using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a material of a BOM (a node of its material tree): taken off the BOM before a save
    /// and deleted from the database for good after it.
    /// </summary>
    public class BomMaterialModel : BaseModel<BomMaterial, IGenericTable<ITableField>>
    {
        public BomMaterialModel() : base() { }

        public BomMaterialModel(BomMaterial entity) : base(entity ?? new BomMaterial()) { }

        public BomMaterialModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public BomMaterialModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// Takes the material off its BOM, so the BOM is saved without it.
        /// </summary>
        public void Remove()
        {
            Entity.Bom?.BomMaterials.Remove(Entity);
        }

        /// <summary>
        /// Deletes the material's row, with the materials under it, from the database; with
        /// shouldSaveChanges the deletion is saved at once.
        /// </summary>
        public void HardDelete(bool shouldSaveChanges, ErpDatabaseContainer dbContext)
        {
            if (!Entity.IsNew)
            {
                var set = dbContext.Set<BomMaterial>();
                var ids = new List<int> { Entity.Id };
                var toDelete = new List<BomMaterial>();
                while (ids.Any())
                {
                    var materials = set.Where(x => ids.Contains(x.Id) || (x.ParentBomMaterialId.HasValue && ids.Contains(x.ParentBomMaterialId.Value))).ToList()
                        .Where(x => !toDelete.Contains(x)).ToList();
                    toDelete.AddRange(materials);
                    ids = materials.Select(x => x.Id).Where(x => x != Entity.Id).ToList();
                }
                set.RemoveRange(toDelete);
            }

            if (shouldSaveChanges)
            {
                dbContext.SaveChanges();
            }
        }
    }
}
