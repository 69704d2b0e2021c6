using ERP.Database;
using System.Data.Entity;
using System.Globalization;
using System.Linq;

namespace ERP.Domain.Helpers
{
	/// <summary>
	/// The waste of bought corrugated sheets, by bands of m²: each band (CorrugatedSheetWaste) holds
	/// the m² it goes up to and its waste percentage.
	/// </summary>
	public static class CorrugatedSheetWasteHelper
	{
		/// <summary>
		/// The waste percentage of the smallest band covering the m² (above every band, the
		/// largest); null, with no band, when none is defined.
		/// </summary>
		public static decimal? GetPercentage(decimal m2, out CorrugatedSheetWaste corrugatedSheetWaste)
		{
			using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var bands = db.CorrugatedSheetWastes.AsNoTracking()
					.Where(x => !x.IsDeleted)
					.ToList()
					.Select(x => new { Band = x, Quantity = decimal.TryParse(x.QuantityM2, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal q) ? q : 0 })
					.OrderBy(x => x.Quantity)
					.ToList();

				corrugatedSheetWaste = (bands.FirstOrDefault(x => x.Quantity >= m2) ?? bands.LastOrDefault())?.Band;
				return corrugatedSheetWaste?.WastePercentage;
			}
		}
	}
}
