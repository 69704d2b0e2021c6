using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Material : BaseEntity
    {
        private string _code;
        private string _description;
        private bool _isWipMaterial;
        private int _productTypeId;
        private int? _productTypeIdComboBoxItemId;
        private bool _isComponent;
        private bool _isService;

        public Material()
        {
            ProductGroups = new ObservableCollection<ProductGroup>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public bool IsWipMaterial
        {
            get { return _isWipMaterial; }
            set { SetProperty(ref _isWipMaterial, value, nameof(IsWipMaterial)); }
        }

        public int ProductTypeId
        {
            get { return _productTypeId; }
            set { SetProperty(ref _productTypeId, value, nameof(ProductTypeId)); }
        }

        public int? ProductTypeIdComboBoxItemId
        {
            get { return _productTypeIdComboBoxItemId; }
            set { SetProperty(ref _productTypeIdComboBoxItemId, value, nameof(ProductTypeIdComboBoxItemId)); }
        }

        public bool IsComponent
        {
            get { return _isComponent; }
            set { SetProperty(ref _isComponent, value, nameof(IsComponent)); }
        }

        public bool IsService
        {
            get { return _isService; }
            set { SetProperty(ref _isService, value, nameof(IsService)); }
        }

        public virtual ComboBoxItem ProductTypeIdComboBoxItem { get; set; }
        public virtual ObservableCollection<ProductGroup> ProductGroups { get; set; }
    }
}
