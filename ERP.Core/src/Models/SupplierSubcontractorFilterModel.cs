namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;

    /// <summary>
    /// Filter of the suppliers' subcontractors list: the supplier picked in the advanced filter.
    /// </summary>
    public class SupplierSubcontractorFilterModel : BaseFilterModel<Supplier, IGenericTable<ITableField>>
    {
        private int? _supplierId;

        public SupplierSubcontractorFilterModel(Supplier entity = null) : base(entity ?? new Supplier())
        {
            this.SupplierId = null;
        }

        public int? SupplierId
        {
            get => this._supplierId;
            set
            {
                this._supplierId = value;
                this.NotifyPropertyChanged(nameof(this.SupplierId));
            }
        }
    }
}
