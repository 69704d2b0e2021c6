using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class FefcoBox : BaseEntity
    {
        private string _base64;
        private string _code;
        private string _description;
        private string _externalCode;
        private string _flap;
        private string _formatChangeOption;
        private bool _isGlued;
        private int? _productCategoryId;
        private int? _routingId;

        public FefcoBox()
        {
            FefcoBoxExpressions = new ObservableCollection<FefcoBoxExpression>();
            FefcoBoxFluteDefinitionAdjustments = new ObservableCollection<FefcoBoxFluteDefinitionAdjustment>();
        }

        public string Base64
        {
            get { return _base64; }
            set { SetProperty(ref _base64, value, nameof(Base64)); }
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

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value, nameof(ExternalCode)); }
        }

        public string Flap
        {
            get { return _flap; }
            set { SetProperty(ref _flap, value, nameof(Flap)); }
        }

        public string FormatChangeOption
        {
            get { return _formatChangeOption; }
            set { SetProperty(ref _formatChangeOption, value, nameof(FormatChangeOption)); }
        }

        public bool IsGlued
        {
            get { return _isGlued; }
            set { SetProperty(ref _isGlued, value, nameof(IsGlued)); }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value, nameof(ProductCategoryId)); }
        }

        public int? RoutingId
        {
            get { return _routingId; }
            set { SetProperty(ref _routingId, value, nameof(RoutingId)); }
        }

        public virtual ProductCategory ProductCategory { get; set; }
        public virtual ObservableCollection<FefcoBoxExpression> FefcoBoxExpressions { get; set; }
        public virtual ObservableCollection<FefcoBoxFluteDefinitionAdjustment> FefcoBoxFluteDefinitionAdjustments { get; set; }
    }
}
