/*
 * Holds a corrugated sheet price for a given quantity and production quality, where the cost is
 * entered either per unit or per square metre. Setting either cost to a value that is not null or
 * zero clears the other one and runs the supplied callback. Each change raises PropertyChanged for
 * binding.
 */
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
	public class CorrugatedSheetPrice : INotifyPropertyChangedExtension
	{
		public decimal Quantity { get; set; }
		public int? ProductionQualityId { get; set; }

		private decimal? _costPerUnit;
		public decimal? CostPerUnit
		{
			get => _costPerUnit;
			set
			{
				_costPerUnit = value;

				// A non-zero per-unit cost replaces any per-m2 cost, and clearing CostPerM2 runs
				// its setter, which raises its own notification.
				if (!_costPerUnit.IsNullOrZero())
				{
					SetQualityCatalogSupplierNull();
					CostPerM2 = null;
				}

				NotifyPropertyChanged();
			}
		}

		private decimal? _costPerM2;
		public decimal? CostPerM2
		{
			get => _costPerM2;
			set
			{
				_costPerM2 = value;

				if (!_costPerM2.IsNullOrZero())
				{
					SetQualityCatalogSupplierNull();
					CostPerUnit = null;
				}

				NotifyPropertyChanged();
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;
		public void NotifyPropertyChanged([CallerMemberName] string propertyName = "") => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

		public Action SetQualityCatalogSupplierNull { get; set; }

		public CorrugatedSheetPrice() { }

		public CorrugatedSheetPrice(decimal quantity, int? productionQualityId, Action setQualityCatalogSupplierNull)
		{
			SetQualityCatalogSupplierNull = setQualityCatalogSupplierNull;
			Quantity = quantity;
			ProductionQualityId = productionQualityId;
		}

		public CorrugatedSheetPrice Clone()
        {
			// SetQualityCatalogSupplierNull is assigned first because the cost setters below run
			// and may invoke it. For example, a source with CostPerUnit 5 fires the callback once
			// and leaves the clone's CostPerM2 null.
			return new CorrugatedSheetPrice
			{
				SetQualityCatalogSupplierNull = this.SetQualityCatalogSupplierNull,
				Quantity = this.Quantity,
				ProductionQualityId = this.ProductionQualityId,
				CostPerUnit = this.CostPerUnit,
				CostPerM2 = this.CostPerM2
			};
        }
	}
}
