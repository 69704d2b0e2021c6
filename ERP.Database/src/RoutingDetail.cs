/*
 * Describes one step of a routing: its machine, optional processing, insert mode and subcontractor
 * work, input and output counts and product groups. It also holds the materials the step uses.
 * Every setter passes through BaseEntity's SetProperty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A step of a routing: machine, processing, numbers in and out and its materials.
    /// </summary>
    public class RoutingDetail : BaseEntity
    {
        private int? _insertModeId;
        private int _machineId;
        private int? _machineProcessingId;
        /// <summary>
        /// NumberIn and NumberOut are plain ints, so an unset step reads 0 for both.
        /// </summary>
        private int _numberIn;
        private int _numberOut;
        /// <summary>
        /// The input and output product group ids are required ints with no navigation properties.
        /// </summary>
        private int _productGroupIdIn;
        private int _productGroupIdOut;
        private int _sequence;
        private int? _subcontractorWorkId;
        /// <summary>
        /// Nullable, so a detail can exist outside any routing, although Routing owns a
        /// RoutingDetails collection.
        /// </summary>
        private int? _routingId;

        /// <summary>
        /// Starts RoutingDetailMaterials empty and non-null, while the public setter can still
        /// replace it.
        /// </summary>
        public RoutingDetail()
        {
            RoutingDetailMaterials = new ObservableCollection<RoutingDetailMaterial>();
        }

        public int? InsertModeId
        {
            get { return _insertModeId; }
            set { SetProperty(ref _insertModeId, value); }
        }

        public int MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value); }
        }

        public int? MachineProcessingId
        {
            get { return _machineProcessingId; }
            set { SetProperty(ref _machineProcessingId, value); }
        }

        public int NumberIn
        {
            get { return _numberIn; }
            set { SetProperty(ref _numberIn, value); }
        }

        public int NumberOut
        {
            get { return _numberOut; }
            set { SetProperty(ref _numberOut, value); }
        }

        public int ProductGroupIdIn
        {
            get { return _productGroupIdIn; }
            set { SetProperty(ref _productGroupIdIn, value); }
        }

        public int ProductGroupIdOut
        {
            get { return _productGroupIdOut; }
            set { SetProperty(ref _productGroupIdOut, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public int? SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { SetProperty(ref _subcontractorWorkId, value); }
        }

        public int? RoutingId
        {
            get { return _routingId; }
            set { SetProperty(ref _routingId, value); }
        }

        /// <summary>
        /// Only MachineId has a navigation. MachineProcessingId, InsertModeId and
        /// SubcontractorWorkId are held as ids alone.
        /// </summary>
        public virtual Machine Machine { get; set; }
        public virtual ObservableCollection<RoutingDetailMaterial> RoutingDetailMaterials { get; set; }
        public virtual Routing Routing { get; set; }
    }
}
