namespace ERP.Database
{
    /// <summary>
    /// A phase of a product routing and the cutting mode it works in.
    /// </summary>
    public class WorkPhase : BaseEntity
    {
        private int _productRoutingId;
        private int? _machineCuttingModeId;

        public int ProductRoutingId
        {
            get { return _productRoutingId; }
            set { SetProperty(ref _productRoutingId, value, nameof(ProductRoutingId)); }
        }

        public int? MachineCuttingModeId
        {
            get { return _machineCuttingModeId; }
            set { SetProperty(ref _machineCuttingModeId, value, nameof(MachineCuttingModeId)); }
        }

        public virtual ProductRouting ProductRouting { get; set; }
        public virtual MachineCuttingMode MachineCuttingMode { get; set; }
    }
}
