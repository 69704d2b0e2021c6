/*
 * Filter values for deliveries: a date range plus country, region, province and city ids, each
 * raising a change notification when set. The constructor clears all six to null.
 */
using ERP.Database;
using System;

namespace ERP.Core.Models
{
	public class ProductionOrderRowDeliveryFilterModel : Domain.BaseFilterModel<Database.Delivery, IGenericTable<ITableField>>
	{
		private DateTime? _startDate;

		public DateTime? StartDate
		{
			get => _startDate;
			set
			{
				// A start later than the current EndDate is stored as null, and the EndDate setter
				// likewise drops an end earlier than StartDate, so the stored range never runs
				// backwards.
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
				_endDate = (value >= StartDate || StartDate == null) ? value : null;

				NotifyPropertyChanged(nameof(EndDate));
			}
		}

		private int? _countryId;

		public int? CountryId
		{
			get => _countryId;
			set
			{
				_countryId = value;
				NotifyPropertyChanged(nameof(CountryId));
			}
		}

		private int? _regionId;

		public int? RegionId
		{
			get => _regionId;
			set
			{
				_regionId = value;
				NotifyPropertyChanged(nameof(RegionId));
			}
		}

		private int? _provinceId;

		public int? ProvinceId
		{
			get => _provinceId;
			set
			{
				_provinceId = value;
				NotifyPropertyChanged(nameof(ProvinceId));
			}
		}

		private int? _cityId;

		public int? CityId
		{
			get => _cityId;
			set
			{
				_cityId = value;
				NotifyPropertyChanged(nameof(CityId));
			}
		}

		/// <summary>
		/// Clearing StartDate before EndDate is harmless, since each setter accepts null when the
		/// other date is null.
		/// </summary>
		public ProductionOrderRowDeliveryFilterModel(Delivery entity = null) : base(entity ?? new Delivery())
		{
			StartDate = null;
			EndDate = null;

			CountryId = null;
			RegionId = null;
			ProvinceId = null;
			CityId = null;
		}
	}
}
