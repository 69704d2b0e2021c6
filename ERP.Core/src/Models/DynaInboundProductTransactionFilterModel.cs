/*
 * Holds the filter values for inbound product transactions as nullable properties that raise a
 * change notification on every set. Start and end dates guard each other: a date that would put
 * the start after the end is stored as null instead. The constructor resets every filter to null,
 * so an unset filter reads as null.
 */
using ERP.Database;
using System;

namespace ERP.Core.Models
{
	public class DynaInboundProductTransactionFilterModel : Domain.BaseFilterModel<Database.ProductTransaction, IGenericTable<ITableField>>
	{
		private DateTime? _startDate;

		public DateTime? StartDate
		{
			get => _startDate;
			set
			{
				// Example: with EndDate 10 March, setting StartDate to 15 March stores null, while
				// 5 March is kept. A null EndDate accepts any value.
				_startDate = (value <= EndDate || EndDate == null) ? value : null;

				NotifyPropertyChanged(nameof(StartDate));
			}
		}

		private DateTime? _endDate;

		public DateTime? EndDate
		{
			get => _endDate;
			set
			{
				// Mirror of the StartDate guard: an end earlier than the current StartDate is
				// stored as null.
				_endDate = (value >= StartDate || StartDate == null) ? value : null;

				NotifyPropertyChanged(nameof(EndDate));
			}
		}

		private int? _customerId;

		public int? CustomerId
		{
			get => _customerId;
			set
			{
				_customerId = value;
				NotifyPropertyChanged(nameof(CustomerId));
			}
		}

		private int? _machineId;

		public int? MachineId
		{
			get => _machineId;
			set
			{
				_machineId = value;
				NotifyPropertyChanged(nameof(MachineId));
			}
		}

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

		private int? _depositId;

		public int? DepositId
		{
			get => _depositId;
			set
			{
				_depositId = value;
				NotifyPropertyChanged(nameof(DepositId));
			}
		}

		private int? _holderDepositId;

		public int? HolderDepositId
		{
			get => _holderDepositId;
			set
			{
				_holderDepositId = value;
				NotifyPropertyChanged(nameof(HolderDepositId));
			}
		}

		private int? _purchaseOrderRowId;

		public int? PurchaseOrderRowId
		{
			get => _purchaseOrderRowId;
			set
			{
				_purchaseOrderRowId = value;
				NotifyPropertyChanged(nameof(PurchaseOrderRowId));
			}
		}

		private int? _deliveryId;

		public int? DeliveryId
		{
			get => _deliveryId;
			set
			{
				_deliveryId = value;
				NotifyPropertyChanged(nameof(DeliveryId));
			}
		}

		/// <summary>
		/// Setting the dates while both are null passes both guards, so the order of these resets
		/// does not matter.
		/// </summary>
		public DynaInboundProductTransactionFilterModel(ProductTransaction entity = null) : base(entity ?? new ProductTransaction())
		{
			CustomerId = null;
			SupplierId = null;
			MachineId = null;
			StartDate = null;
			EndDate = null;
			HolderDepositId = null;
			DepositId = null;
			PurchaseOrderRowId = null;
			DeliveryId = null;
		}
	}
}
