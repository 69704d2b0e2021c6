/*
 * Wraps a TripExtraCostAdjustment and exposes five display strings taken from its
 * TransportCostAdjustment, three of them found by querying ComboBoxItems in SourceDbContext. Each
 * string is computed on first read and then cached. Assigning TripExtraCostAdjustment clears all
 * five caches. SourceDbContext must be set before the three lookup properties are read.
 * AdjustmentRelationValue and AdjustmentValue throw when TripExtraCostAdjustment is null.
 */
using System.Linq;
using ERP.Database.Views;

namespace ERP.Database
{
    public class TripExtraCostAdjustmentWrapper : BaseViewItem
    {
        /// <summary>
        /// The five string fields below are caches: null means not yet computed, and string.Empty
        /// means computed with no match.
        /// </summary>
        private TripExtraCostAdjustment _tripExtraCostAdjustment;
        private string _adjustmentType;
        private string _adjustmentRelation;
        private string _adjustmentRelationValue;
        private string _adjustmentValue;
        private string _adjustmentConditionResx;

        /// <summary>
        /// The context is queried on the first read of AdjustmentType, AdjustmentRelation and
        /// AdjustmentConditionResx. Replacing it does not clear the caches, so values already read
        /// still come from the old context.
        /// </summary>
        public ErpDatabaseContainer SourceDbContext { get; set; }

        public TripExtraCostAdjustment TripExtraCostAdjustment
        {
            get { return this._tripExtraCostAdjustment; }
            // Raises change events for every label after clearing the cached values. The
            // labels then show the new adjustment.
            set
            {
                // Assigning the same instance again still clears the caches and raises the events,
                // which forces fresh lookups.
                this._tripExtraCostAdjustment = value;
                this._adjustmentType = null;
                this._adjustmentRelation = null;
                this._adjustmentRelationValue = null;
                this._adjustmentValue = null;
                this._adjustmentConditionResx = null;
                NotifyPropertyChanged("TripExtraCostAdjustment");
                
                NotifyPropertyChanged("AdjustmentType");
                NotifyPropertyChanged("AdjustmentRelation");
                NotifyPropertyChanged("AdjustmentRelationValue");
                NotifyPropertyChanged("AdjustmentValue");
                NotifyPropertyChanged("AdjustmentConditionResx");
            }
        }

        public string AdjustmentType
        {
            get
            {
                if (this._adjustmentType == null)
                {
                    // Takes the first item whose Id equals AdjustmentValueTypeId. NameResourceKey
                    // is preferred and Name is the fallback, so the result can be a resource key
                    // rather than display text.
                    var comboBoxItem = SourceDbContext.ComboBoxItems.FirstOrDefault(x => x.Id == this.TripExtraCostAdjustment.TransportCostAdjustment.AdjustmentValueTypeId);
                    if (comboBoxItem != null)
                    {
                        this._adjustmentType = comboBoxItem.NameResourceKey ?? comboBoxItem.Name;
                    }
                    else
                    {
                        // Caching string.Empty rather than null records the miss, so a missing
                        // item is not queried again until the adjustment is reassigned.
                        this._adjustmentType = string.Empty;
                    }
                }
                
                return this._adjustmentType;
            }
        }
       
        public string AdjustmentRelation
        {
            get
            {
                if (this._adjustmentRelation == null)
                {
                    // Follows the same lookup and caching pattern as AdjustmentType, keyed on
                    // AdjustmentRelationId.
                    var comboBoxItem = SourceDbContext.ComboBoxItems.FirstOrDefault(x => x.Id == this.TripExtraCostAdjustment.TransportCostAdjustment.AdjustmentRelationId);
                    if (comboBoxItem != null)
                    {
                        this._adjustmentRelation = comboBoxItem.NameResourceKey ?? comboBoxItem.Name;
                    }
                    else
                    {
                        this._adjustmentRelation = string.Empty;
                    }
                }
                
                return this._adjustmentRelation;
            }
        }
        
        public string AdjustmentRelationValue
        {
            get
            {
                if (this._adjustmentRelationValue == null)
                {
                    // The ?. on TransportCostAdjustment turns a null one into string.Empty. The
                    // value is copied straight from the entity with no ComboBoxItems query. Once
                    // cached, later edits to the entity are not seen until TripExtraCostAdjustment
                    // is assigned again.
                    this._adjustmentRelationValue = this.TripExtraCostAdjustment.TransportCostAdjustment?.AdjustmentRelationValue ?? string.Empty;
                }

                return this._adjustmentRelationValue;
            }
        }

        public string AdjustmentValue
        {
            get
            {
                if (this._adjustmentValue == null)
                {
                    // Uses the same caching and null handling as AdjustmentRelationValue, reading
                    // AdjustmentValue.
                    this._adjustmentValue = this.TripExtraCostAdjustment.TransportCostAdjustment?.AdjustmentValue ?? string.Empty;
                }

                return this._adjustmentValue;
            }
        }
        
        public string AdjustmentConditionResx
        {
            get
            {
                if (this._adjustmentConditionResx == null)
                {
                    // Keyed on AdjustmentConditionId, with the same NameResourceKey-then-Name
                    // choice and the same cached empty-string miss as AdjustmentType.
                    var comboBoxItem = SourceDbContext.ComboBoxItems.FirstOrDefault(x => x.Id == this.TripExtraCostAdjustment.TransportCostAdjustment.AdjustmentConditionId);
                    if (comboBoxItem != null)
                    {
                        this._adjustmentConditionResx = comboBoxItem.NameResourceKey ?? comboBoxItem.Name;
                    }
                    else
                    {
                        this._adjustmentConditionResx = string.Empty;
                    }
                }
                
                return this._adjustmentConditionResx;
            }
        }
    }
}
