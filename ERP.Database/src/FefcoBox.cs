/*
 * Holds a box style's text fields and two owned collections, expressions and flute-definition
 * adjustments. Both collections are created in the constructor, so a new box starts with empty
 * lists. Scalars go through SetProperty of BaseEntity. ProductCategory is a plain auto-property
 * and is not linked to ProductCategoryId in this class.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A FEFCO box style with its drawing, flap, gluing and size expressions.
    /// </summary>
    public class FefcoBox : BaseEntity
    {
        /// <summary>
        /// Base64 is kept as an opaque string that nothing here decodes or checks.
        /// </summary>
        private string _base64;
        private string _code;
        private string _description;
        private string _externalCode;
        private string _flap;
        /// <summary>
        /// Flap and FormatChangeOption are free text with no parsing in this class, and IsGlued
        /// starts as false on a new box.
        /// </summary>
        private string _formatChangeOption;
        private bool _isGlued;
        private int? _productCategoryId;
        /// <summary>
        /// RoutingId is stored as an id only and has no matching navigation property here.
        /// </summary>
        private int? _routingId;

        public FefcoBox()
        {
            // Each child row stores its own box id in FefcoBoxId. Adding a row to either list does
            // not fill in that id in the shown code, so the caller must set it.
            FefcoBoxExpressions = new ObservableCollection<FefcoBoxExpression>();
            FefcoBoxFluteDefinitionAdjustments = new ObservableCollection<FefcoBoxFluteDefinitionAdjustment>();
        }

        public string Base64
        {
            get { return _base64; }
            set { SetProperty(ref _base64, value); }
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

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }

        public string Flap
        {
            get { return _flap; }
            set { SetProperty(ref _flap, value); }
        }

        public string FormatChangeOption
        {
            get { return _formatChangeOption; }
            set { SetProperty(ref _formatChangeOption, value); }
        }

        public bool IsGlued
        {
            get { return _isGlued; }
            set { SetProperty(ref _isGlued, value); }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value); }
        }

        public int? RoutingId
        {
            get { return _routingId; }
            set { SetProperty(ref _routingId, value); }
        }

        public virtual ProductCategory ProductCategory { get; set; }
        public virtual ObservableCollection<FefcoBoxExpression> FefcoBoxExpressions { get; set; }
        public virtual ObservableCollection<FefcoBoxFluteDefinitionAdjustment> FefcoBoxFluteDefinitionAdjustments { get; set; }
    }
}
