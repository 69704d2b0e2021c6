/*
 * Represents one hourly cost record linking a machine catalog entry to a cost and optionally to a
 * machine processing, registered under the entity name HourlyMachineCatalogCosts. It overrides the
 * base Id, IsDeleted, CreatedAt and UpdatedAt with its own backing fields, and every scalar write
 * goes through SetProperty. The three navigation properties at the end are left out of Newtonsoft
 * JSON output by JsonIgnore, while BsonRequired makes the MongoDB driver require their elements
 * when deserializing a BSON document.
 */
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database
{
    /// <summary>
    /// Class for hourly machine catalog costs
    /// </summary>
    [EntityName("HourlyMachineCatalogCosts")]
    public class HourlyMachineCatalogCost : BaseEntity
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public HourlyMachineCatalogCost() : base()
        {
            // Runs after base(), so each new instance starts with IsDeleted false through the
            // overriding property regardless of what the base constructor leaves.
            IsDeleted = false;
        }

        /// <summary>
        /// The overridden Id reads and writes only this field.
        /// </summary>
        private int _id;

        /// <summary>
        /// Id
        /// </summary>
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        /// <summary>
        /// Foreign key paired with the MachineCatalog navigation property; setting one does not
        /// update the other.
        /// </summary>
        private int _machineCatalogId;
        /// <summary>
        /// HourlyMachineCatalogCost.MachineCatalogId -> MachineCatalog.Id relation property
        /// </summary>
        public int MachineCatalogId
        {
            get { return _machineCatalogId; }
            set { SetProperty(ref _machineCatalogId, value); }
        }

        /// <summary>
        /// Cost key paired with CostIdComboBoxItem, again with no automatic synchronization between
        /// the two.
        /// </summary>
        private int _costId;
        /// <summary>
        /// CostId
        /// </summary>
        public int CostId
        {
            get { return _costId; }
            set { SetProperty(ref _costId, value); }
        }

        /// <summary>
        /// The variable, fixed and amortization amounts are kept separately and no total is derived
        /// here, so a caller needing the hourly sum adds the three itself, for example 12.5 + 8 +
        /// 3.5 = 24.
        /// </summary>
        private decimal _variableCost;
        /// <summary>
        /// VariableCost
        /// </summary>
        public decimal VariableCost
        {
            get { return _variableCost; }
            set { SetProperty(ref _variableCost, value); }
        }

        private decimal _fixCost;
        /// <summary>
        /// FixCost
        /// </summary>
        public decimal FixCost
        {
            get { return _fixCost; }
            set { SetProperty(ref _fixCost, value); }
        }

        private decimal _amortizationCost;
        /// <summary>
        /// AmortizationCost
        /// </summary>
        public decimal AmortizationCost
        {
            get { return _amortizationCost; }
            set { SetProperty(ref _amortizationCost, value); }
        }

        /// <summary>
        /// Soft-delete flag overriding the base member, so code that reads IsDeleted through a
        /// BaseEntity reference gets this field.
        /// </summary>
        private bool _isDeleted;
        /// <summary>
        /// Deleted flag
        /// </summary>
        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        /// <summary>
        /// CreatedAt and UpdatedAt are plain settable values; nothing in this class stamps them
        /// when the record changes.
        /// </summary>
        private DateTime _createdAt;
        /// <summary>
        /// CreatedAt
        /// </summary>
        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        private DateTime _updatedAt;
        /// <summary>
        /// UpdatedAt
        /// </summary>
        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        /// <summary>
        /// Nullable, so null here means no linked machine processing, unlike the non-nullable
        /// MachineCatalogId and CostId, which default to 0 when unassigned.
        /// </summary>
        private int? _machineProcessingId;
        /// <summary>
        /// HourlyMachineCatalogCost.MachineProcessingId -> MachineProcessing.Id relation property
        /// </summary>
        public int? MachineProcessingId
        {
            get { return _machineProcessingId; }
            set { SetProperty(ref _machineProcessingId, value); }
        }

        /// <summary>
        /// ComboBoxItem -> Cost.Id relation property
        /// </summary>
        [JsonIgnore]
        [BsonRequired]
        public virtual ComboBoxItem CostIdComboBoxItem { get; set; }

        /// <summary>
        /// HourlyMachineCatalogCost -> MachineCatalog.Id relation property
        /// </summary>
        [JsonIgnore]
        [BsonRequired]
        public virtual MachineCatalog MachineCatalog { get; set; }

        /// <summary>
        /// HourlyMachineCatalogCost -> MachineProcessing.Id relation property
        /// </summary>
        [JsonIgnore]
        [BsonRequired]
        public virtual MachineProcessing MachineProcessing { get; set; }
    }
}
