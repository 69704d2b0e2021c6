namespace ERP.Database
{
    /// <summary>
    /// The kind of product a BOM material is.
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
