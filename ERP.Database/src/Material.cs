/*
 * Defines a material by code and description, the product type it belongs to, and three flags
 * saying whether it is a work-in-progress material, a component or a service. It keeps an optional
 * combo-box item reference alongside the type id. Each new instance starts with an empty list of
 * product groups.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A kind of material: its product type and whether it is a work in progress, a component or a service.
    /// </summary>
    public class Material : BaseEntity
    {
        private string _code;
        private string _description;
        /// <summary>
        /// The three flags are independent booleans, all false on a new instance. Nothing here
        /// stops more than one of them from being true at once.
        /// </summary>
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
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public bool IsWipMaterial
        {
            get { return _isWipMaterial; }
            set { SetProperty(ref _isWipMaterial, value); }
        }

        public int ProductTypeId
        {
            get { return _productTypeId; }
            set { SetProperty(ref _productTypeId, value); }
        }

        /// <summary>
        /// Nullable and separate from ProductTypeId. ProductTypeIdComboBoxItem below is the object
        /// form and is set apart from this id.
        /// </summary>
        public int? ProductTypeIdComboBoxItemId
        {
            get { return _productTypeIdComboBoxItemId; }
            set { SetProperty(ref _productTypeIdComboBoxItemId, value); }
        }

        public bool IsComponent
        {
            get { return _isComponent; }
            set { SetProperty(ref _isComponent, value); }
        }

        public bool IsService
        {
            get { return _isService; }
            set { SetProperty(ref _isService, value); }
        }

        public virtual ComboBoxItem ProductTypeIdComboBoxItem { get; set; }
        public virtual ObservableCollection<ProductGroup> ProductGroups { get; set; }
    }
}
