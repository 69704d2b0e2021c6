/*
 * Combines a catalog, one of its rows and an optional row format into one flat record for export.
 * Each price figure is taken from the format item when one is set and from the row item otherwise.
 * It is then multiplied by an integer factor that is read from application settings on first use
 * and cached for the life of the instance.
 */
using ERP.Database.Views;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels.SheetsCatalogs
{
	public class SheetsCatalogExportItem : BaseViewItem
	{
		public SheetsCatalogItem SheetsCatalogItem { get; set; }
		public SheetsCatalogRowItem SheetsCatalogRowItem { get; set; }
		public SheetsCatalogRowFormatItem SheetsCatalogRowFormatItem { get; set; }

		/// <summary>
		/// Cache for the conversion factor; while it is null the setting has not been read yet.
		/// Because the field is public, a value assigned before the first read of PriceConversion
		/// is used instead of the setting.
		/// </summary>
		public int? _priceConversion;
		/// <summary>
		/// Reads the setting only on the first call; later calls return the cached value even if
		/// the setting has changed since.
		/// </summary>
		public int PriceConversion
		{
			get
			{
				if (!_priceConversion.HasValue)
					_priceConversion = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

				return _priceConversion.Value;
			}
		}

		/// <summary>
		/// The format item may be null, and then every price property falls back to the row item,
		/// so the row item must be non-null in that case or the price getters throw
		/// NullReferenceException.
		/// </summary>
		public SheetsCatalogExportItem(SheetsCatalogItem sheetsCatalogItem, SheetsCatalogRowItem sheetsCatalogRowItem, SheetsCatalogRowFormatItem sheetsCatalogRowFormatItem)
		{
			SheetsCatalogItem = sheetsCatalogItem;
			SheetsCatalogRowItem = sheetsCatalogRowItem;
			SheetsCatalogRowFormatItem = sheetsCatalogRowFormatItem;
		}
		public decimal RebateCost
		{
			get
			{
				if (SheetsCatalogRowFormatItem != null)
					return SheetsCatalogRowFormatItem.RebateCost * PriceConversion;
				else
					return SheetsCatalogRowItem.RebateCost * PriceConversion;
			}
		}
		/// <summary>
		/// For example, a format price of 12.5 with a conversion factor of 100 yields 1250.
		/// </summary>
		public decimal Price
		{
			get
			{
				if (SheetsCatalogRowFormatItem != null)
					return SheetsCatalogRowFormatItem.Price * PriceConversion;
				else
					return SheetsCatalogRowItem.Price * PriceConversion;
			}
		}
		public decimal Discount
		{
			get
			{
				if (SheetsCatalogRowFormatItem != null)
					return SheetsCatalogRowFormatItem.Discount * PriceConversion;
				else
					return SheetsCatalogRowItem.Discount * PriceConversion;
			}
		}
		public decimal NetPrice
		{
			get
			{
				if (SheetsCatalogRowFormatItem != null)
					return SheetsCatalogRowFormatItem.NetPrice * PriceConversion;
				else
					return SheetsCatalogRowItem.NetPrice * PriceConversion;
			}
		}
		public decimal AmountVa
		{
			get
			{
				if (SheetsCatalogRowFormatItem != null)
					return SheetsCatalogRowFormatItem.AmountVa * PriceConversion;
				else
					return SheetsCatalogRowItem.AmountVa * PriceConversion;
			}
		}
		/// <summary>
		/// Multiplying a null decimal? by the int factor yields null, so a missing old or future
		/// value stays null rather than becoming zero.
		/// </summary>
		public decimal? OldPrice
		{
			get
			{
				if (SheetsCatalogRowFormatItem != null)
					return SheetsCatalogRowFormatItem.OldPrice * PriceConversion;
				else
					return SheetsCatalogRowItem.OldPrice * PriceConversion;
			}
		}
		public decimal? OldDiscount
		{
			get
			{
				if (SheetsCatalogRowFormatItem != null)
					return SheetsCatalogRowFormatItem.OldDiscount * PriceConversion;
				else
					return SheetsCatalogRowItem.OldDiscount * PriceConversion;
			}
		}
		public decimal? OldNetPrice
		{
			get
			{
				if (SheetsCatalogRowFormatItem != null)
					return SheetsCatalogRowFormatItem.OldNetPrice * PriceConversion;
				else
					return SheetsCatalogRowItem.OldNetPrice * PriceConversion;
			}
		}
		public decimal? FuturePrice
		{
			get
			{
				if (SheetsCatalogRowFormatItem != null)
					return SheetsCatalogRowFormatItem.FuturePrice * PriceConversion;
				else
					return SheetsCatalogRowItem.FuturePrice * PriceConversion;
			}
		}
		public decimal? FutureDiscount
		{
			get
			{
				if (SheetsCatalogRowFormatItem != null)
					return SheetsCatalogRowFormatItem.FutureDiscount * PriceConversion;
				else
					return SheetsCatalogRowItem.FutureDiscount * PriceConversion;
			}
		}
		public decimal? FutureNetPrice
		{
			get
			{
				if (SheetsCatalogRowFormatItem != null)
					return SheetsCatalogRowFormatItem.FutureNetPrice * PriceConversion;
				else
					return SheetsCatalogRowItem.FutureNetPrice * PriceConversion;
			}
		}
	}
}
