/*
 * Looks up a customer's markup percentage for one product category and cost column, optionally
 * raised by a quantity-lot tier. GetPercentage reads one root, non-deleted CustomerMarkUp row with
 * its category and children. It takes the A–D percentage whose configured id equals costId, then
 * adds the percentage of the smallest non-deleted child lot that covers the requested quantity.
 * CustomerMarkUpResult carries these pieces and sums them in Percentage.
 */
#nullable disable
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;
using System.Linq;

namespace ERP.Domain.Helpers.CatalogHelpers {
	public class CustomerMarkUpResult {
		public int CustomerMarkUpId { get; set; }
		public ProductCategory ProductCategory { get; set; }
		public decimal ProductCategoryPercentage { get; set; }
		public int? ChildrenCustomerMarkUpId { get; set; }
		public decimal? Lot { get; set; }
		public decimal? LotPercentage { get; set; }

		/// <summary>
		/// When there is no lot, it adds nothing: category 12 with no lot gives 12, and category 12
		/// with lot 3 gives 15.
		/// </summary>
		public decimal Percentage => ProductCategoryPercentage + (LotPercentage ?? 0);
	}

	public static class CustomerMarkUpHelper {
		public static CustomerMarkUpResult GetPercentage(ErpDatabaseContainer dbContext,
			int costId,
			int customerId,
			int productCategoryId,
			decimal quantity) {
			// If IsNullOrZero flags any of the three ids, the lookup returns null before the
			// database is queried.
			if (costId.IsNullOrZero()) {
				return null;
			}

			if (customerId.IsNullOrZero()) {
				return null;
			}

			if (productCategoryId.IsNullOrZero()) {
				return null;
			}

			// Only a root markup with no father is read, and its children, loaded with it, hold
			// the quantity tiers. No order is applied, so with several matching rows
			// FirstOrDefault takes whichever the database returns first.
			CustomerMarkUp customerMarkup = dbContext.CustomerMarkUps
				.Where(x => x.CustomerId == customerId
							&& x.ProductCategoryId == productCategoryId
							&& !x.IsDeleted
							&& x.FatherCustomerMarkUpId == null)
				.Include(x => x.ProductCategory)
				.Include(x => x.ChildrenCustomerMarkUps)
				.FirstOrDefault();
			if (customerMarkup != null) {
				CustomerMarkUpResult response = new CustomerMarkUpResult {
					CustomerMarkUpId = customerMarkup.Id,
					ProductCategory = customerMarkup.ProductCategory,
				};

				// If costId matches none of the four configured ids, ProductCategoryPercentage
				// stays 0 and LotPercentage stays null.
				if (costId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.UsersCosts:A")) {
					response.ProductCategoryPercentage = customerMarkup.MarkUpPercentageA;
				}

				if (costId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.UsersCosts:B")) {
					response.ProductCategoryPercentage = customerMarkup.MarkUpPercentageB;
				}

				if (costId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.UsersCosts:C")) {
					response.ProductCategoryPercentage = customerMarkup.MarkUpPercentageC;
				}

				if (costId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.UsersCosts:D")) {
					response.ProductCategoryPercentage = customerMarkup.MarkUpPercentageD;
				}

				if (customerMarkup.ChildrenCustomerMarkUps.Any(x => !x.IsDeleted)) {
					// Tiers are upper bounds: with children at 10, 50 and 100 and quantity 30, the
					// 50 tier is chosen, while quantity 120 matches none and only the category
					// percentage applies. A child with a null Quantity fails the comparison, so
					// the chosen child has one for the Value read below.
					CustomerMarkUp childrenCustomerMarkup = customerMarkup.ChildrenCustomerMarkUps
						.Where(x => !x.IsDeleted)
						.OrderBy(x => x.Quantity)
						.Where(x => x.Quantity >= quantity)
						.FirstOrDefault();

					if (childrenCustomerMarkup != null) {
						response.ChildrenCustomerMarkUpId = childrenCustomerMarkup.Id;
						response.Lot = childrenCustomerMarkup.Quantity.Value;

						if (costId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.UsersCosts:A")) {
							response.LotPercentage = childrenCustomerMarkup.MarkUpPercentageA;
						}

						if (costId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.UsersCosts:B")) {
							response.LotPercentage = childrenCustomerMarkup.MarkUpPercentageB;
						}

						if (costId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.UsersCosts:C")) {
							response.LotPercentage = childrenCustomerMarkup.MarkUpPercentageC;
						}

						if (costId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.UsersCosts:D")) {
							response.LotPercentage = childrenCustomerMarkup.MarkUpPercentageD;
						}
					}
				}

				return response;
			}

			return null;
		}
	}
}
