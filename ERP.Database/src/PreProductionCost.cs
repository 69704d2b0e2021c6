/*
 * Records a pre-production cost at a price and a date, linked optionally to a tool, a stereo
 * definition and a product transaction row, with a required system status and an optional work
 * type. The tool, stereo definition and transaction row ids each pair with a navigation property,
 * while SystemStatusId has none here. Date is a non-nullable DateTime and reads DateTime.MinValue
 * until assigned.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A pre-production cost of a tool or stereo definition, with its price and date.
    /// </summary>
    public class PreProductionCost : BaseEntity
    {
        private DateTime _date;
        private decimal _price;
        private int? _productTransactionRowId;
        private int? _stereoDefinitionId;
        private int _systemStatusId;
        private int? _toolId;
        private PreProductionWorkType? _preProductionWorkType;

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public int? ProductTransactionRowId
        {
            get { return _productTransactionRowId; }
            set { SetProperty(ref _productTransactionRowId, value); }
        }

        /// <summary>
        /// StereoDefinitionId and ToolId are independent here; the class allows both, either or
        /// neither to be set.
        /// </summary>
        public int? StereoDefinitionId
        {
            get { return _stereoDefinitionId; }
            set { SetProperty(ref _stereoDefinitionId, value); }
        }

        public int SystemStatusId
        {
            get { return _systemStatusId; }
            set { SetProperty(ref _systemStatusId, value); }
        }

        public int? ToolId
        {
            get { return _toolId; }
            set { SetProperty(ref _toolId, value); }
        }

        /// <summary>
        /// Nullable enum, so null means no work type was chosen.
        /// </summary>
        public PreProductionWorkType? PreProductionWorkType
        {
            get { return _preProductionWorkType; }
            set { SetProperty(ref _preProductionWorkType, value); }
        }

        public virtual StereoDefinition StereoDefinition { get; set; }
        public virtual Tool Tool { get; set; }
        public virtual ProductTransactionRow ProductTransactionRow { get; set; }
    }
}
