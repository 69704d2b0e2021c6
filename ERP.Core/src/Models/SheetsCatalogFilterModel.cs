/*
 * Filter values for sheets catalogs: an effective and expiration date pair, a customer id and an
 * active flag, each setter raising a change notification.
 */
using ERP.Database;
using System;

namespace ERP.Core.Models
{
	public class SheetsCatalogFilterModel : Domain.BaseFilterModel<SheetsCatalog, IGenericTable<ITableField>>
	{
		private DateTime? _effectiveDate;

		public DateTime? EffectiveDate
		{
			get => _effectiveDate;
			set
			{
				// An effective date after ExpirationDate is stored as null, and the ExpirationDate
				// setter drops an expiration before EffectiveDate, so an inverted period is never
				// kept.
				_effectiveDate = (value <= ExpirationDate || ExpirationDate == null) ? value : null;

				NotifyPropertyChanged(nameof(EffectiveDate));
			}
		}

		private DateTime? _expirationDate;

		public DateTime? ExpirationDate
		{
			get => _expirationDate;
			set
			{
				_expirationDate = (value >= EffectiveDate || EffectiveDate == null) ? value : null;

				NotifyPropertyChanged(nameof(ExpirationDate));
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

		private bool _isActive;

		public bool IsActive
		{
			get => _isActive;
			set
			{
				_isActive = value;
				NotifyPropertyChanged(nameof(IsActive));
			}
		}

		public SheetsCatalogFilterModel(SheetsCatalog entity = null) : base(entity ?? new SheetsCatalog())
		{
			EffectiveDate = null;
			ExpirationDate = null;
			// IsActive is a plain bool, so it starts false rather than null.
			IsActive = false;

			CustomerId = null;
		}
	}
}
