/*
 * Stores one material entry of a bill of materials; each setter hands the new value and its nameof
 * property name to SetProperty from BaseEntity, and no id is kept in step with its navigation
 * property.
 */
namespace ERP.Database
{
    /// <summary>
    /// A material of a BOM, top-level or under a parent material.
    /// </summary>
    public class BomMaterial : BaseEntity
    {
        private int _bomId;
        /// <summary>
        /// The only nullable id here, so a new material starts with no parent until one is
        /// assigned.
        /// </summary>
        private int? _parentBomMaterialId;
        private int _productTypeDefinitionId;

        public int BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value, nameof(BomId)); }
        }

        public int? ParentBomMaterialId
        {
            get { return _parentBomMaterialId; }
            set { SetProperty(ref _parentBomMaterialId, value, nameof(ParentBomMaterialId)); }
        }

        public int ProductTypeDefinitionId
        {
            get { return _productTypeDefinitionId; }
            set { SetProperty(ref _productTypeDefinitionId, value, nameof(ProductTypeDefinitionId)); }
        }

        public virtual Bom Bom { get; set; }
        public virtual BomMaterial ParentBomMaterial { get; set; }
        public virtual ProductTypeDefinition ProductTypeDefinition { get; set; }
    }
}
