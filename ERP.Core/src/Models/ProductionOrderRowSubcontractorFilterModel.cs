using ERP.Database;

namespace ERP.Core.Models
{
	/// <summary>
	/// Filter criteria for subcontracted production order rows: the subcontractor the rows were
	/// sent to and the product sent.
	/// </summary>
	public class ProductionOrderRowSubcontractorFilterModel : Domain.BaseFilterModel<ProductionOrderRow, IGenericTable<ITableField>>
	{
		private int? _supplierId;

		public int? SupplierId
		{
			get => _supplierId;
			set
			{
				_supplierId = value;
				NotifyPropertyChanged(nameof(SupplierId));
			}
		}

		private int? _productId;

		public int? ProductId
		{
			get => _productId;
			set
			{
				_productId = value;
				NotifyPropertyChanged(nameof(ProductId));
			}
		}

		public ProductionOrderRowSubcontractorFilterModel(ProductionOrderRow entity = null) : base(entity ?? new ProductionOrderRow())
		{
		}
	}
}
