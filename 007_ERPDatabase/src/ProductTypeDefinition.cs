namespace ERP.Database
{
    /// <summary>
    /// Database-first entity: the kind of product a BOM material is, with the columns its callers use.
    /// </summary>
    public class ProductTypeDefinition : BaseEntity
    {
        private bool _isRawMaterial;

        public bool IsRawMaterial
        {
            get { return _isRawMaterial; }
            set { SetProperty(ref _isRawMaterial, value, nameof(IsRawMaterial)); }
        }
    }
}
