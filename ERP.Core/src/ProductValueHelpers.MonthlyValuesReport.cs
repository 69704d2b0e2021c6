/*
 * Builds a month-by-month value report for every non-deleted product with a non-empty description,
 * passing each report row to one of two caller-supplied callbacks.
 * PopulateProductMonthlyValuesAsync opens one database context and takes one reference timestamp,
 * then processes the products one after another, sharing both with each call. For each product,
 * the current month is reported first with its final gross and net values. The code then walks
 * back one month at a time, using gross and net monthly values, or a sale transaction as a
 * fallback. Per-product failures become ProductValueError entries rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core
{
	public static partial class ProductValueHelpers
	{
		/// <summary>
		/// Returns one error per product that has no Date or that threw. If the query or loop
		/// itself fails, it returns a single entry coded "ERRORE" holding the exception text. The
		/// values the callbacks return are ignored.
		/// </summary>
		public static async Task<List<ProductValueError>> PopulateProductMonthlyValuesAsync(
			       Func<Product, int, int, decimal, decimal, MonthlyValue, ProductValueReportItem> firstCallBack,
			       Func<Product, int, int, decimal, decimal, MonthlyValue, ProductValueReportItem> secondaryCallBack)
		{
			List<ProductValueError> errorList = new List<ProductValueError>();
			try
			{
				ErpDatabaseContainer dbContext = new ErpDatabaseContainer();
				// The 600-second timeout applies to every query run through this context,
				// including all the per-product queries below.
				dbContext.Database.CommandTimeout = 600;
				List<Product> products = await dbContext.Products
					.Where(o => o.IsDeleted == false && o.Description != null && o.Description.Length > 0).ToListAsync();
				// Captured once, so every product is measured against the same reference month.
				DateTime lastDate = DateTime.Now;
				foreach (Product product in products)
				{
					// A false result covers both a missing product Date and an exception inside
					// the per-product work.
					if (!await PopulateSingleProductMonthlyValuesAsync(
						    firstCallBack,
						    secondaryCallBack,
						    product,
						    lastDate,
						    dbContext))
					{
						errorList.Add(new ProductValueError
						              {
							              productCode = product.Code, productDescription = product.Description
						              });
					}
				}
				return errorList;
			}
			catch (Exception exception)
			{
				errorList.Add(new ProductValueError {
					                                    productCode = "ERRORE",
					                                    productDescription = exception.ToString()
				                                    });
				return errorList;
			}
		}

		/// <summary>
		/// Returns true only when the product has a Date and every step completed. It returns false
		/// when the Date is missing, or after an exception, in which case a zero row has been
		/// reported.
		/// </summary>
		private static async Task<bool> PopulateSingleProductMonthlyValuesAsync(
			Func<Product, int, int, decimal, decimal, MonthlyValue, ProductValueReportItem> firstCallBack,
			Func<Product, int, int, decimal, decimal, MonthlyValue, ProductValueReportItem> secondaryCallBack,
			Product product,
			DateTime lastDate,
			ErpDatabaseContainer dbContext)
		{
			double monthsDifference = 0;
			try
			{
				if (product.Date.HasValue)
				{
					// 30.4375 is the average month length in days (365.25 / 12). Example: 100 days
					// gives 3.29, which the callbacks receive as 3. A future product Date gives a
					// negative value, so the month loop is skipped.
					monthsDifference = lastDate.Subtract(product.Date.Value).TotalDays / 30.4375;

					// Takes the most recently created final gross value for the reference month.
					// All matching rows are loaded before the first is taken.
					MonthlyValue lastGrossValue =
						(await dbContext.MonthlyValues.Where(
							o => o.Year == lastDate.Year && o.Month == lastDate.Month && o.ProductId == product.Id &&
							     o.Status == MonthlyValueStatusTypes.FinalGross)
						                .OrderByDescending(x => x.CreationDate).ToListAsync()).FirstOrDefault();
					MonthlyValue lastNetValue = (await dbContext.MonthlyValues.Where(
							             o => o.Year == lastDate.Year && o.Month == lastDate.Month &&
							                  o.ProductId == product.Id && o.Status == MonthlyValueStatusTypes.FinalNet)
						             .OrderByDescending(x => x.CreationDate).ToListAsync()).FirstOrDefault();

					// Whichever final value is missing is passed as 0.
					if (lastNetValue != null && lastGrossValue != null)
					{
						firstCallBack(product, (int)monthsDifference, 0, lastGrossValue.UnitValue,
							lastNetValue.UnitValue, null);
					}
					else if (lastGrossValue != null)
					{
						firstCallBack(product, (int)monthsDifference, 0, lastGrossValue.UnitValue, 0, null);
					}
					else if (lastNetValue != null)
					{
						firstCallBack(product, (int)monthsDifference, 0, 0, lastNetValue.UnitValue, null);
					}
					else
					{
						firstCallBack(product, (int)monthsDifference, 0, 0, 0, null);
					}

					if (monthsDifference > 0)
					{
						// The in-memory sort makes ProgressiveNumber the primary key, and its
						// stable ordering keeps date order among ties. As a result, the
						// FirstOrDefault below picks the highest progressive number inside the
						// window.
						List<ProductTransactionRow> productTransactions = (await dbContext
							         .ProductTransactionRows.Include(x => x.ProductTransactionMaster)
							         .Include(x => x.ProductTransactionMaster.ProductTransactionReason).Where(
								         o =>
									         o.ProductTransactionMaster.Date <= lastDate &&
									         o.ProductId == product.Id &&
									         o.ProductTransactionMaster.ProductTransactionReason.IsSale == true)
						         .OrderByDescending(x => x.ProductTransactionMaster.Date).ToListAsync())
						         .OrderByDescending(x => x.ProductTransactionMaster.ProgressiveNumber).ToList();
						int loop = 0;
						while (loop < monthsDifference)
						{
							const int adjustDays = 15;
							int afterMonthsCount = loop + 1;
							// Month index afterMonthsCount counts back from the current month. Index 0 is the
							// current month, which was already reported above with the final
							// values.
							DateTime datum = lastDate.AddMonths(-afterMonthsCount);
							// The window runs from 15 days before the month's first day to one
							// month plus 15 days after that. Example: for March in a
							// 28-day-February year, it runs from Feb 14 to Mar 29.
							DateTime startDate =
								new DateTime(datum.Year, datum.Month, 1).AddDays(-adjustDays);
							DateTime endDate = startDate.AddMonths(1).AddDays(adjustDays);
							ProductTransactionRow txRow = productTransactions.FirstOrDefault(o =>
								o.ProductTransactionMaster.Date <= endDate &&
								o.ProductTransactionMaster.Date >= startDate);

							// startDate always falls in the month before datum, so "startDate
							// month + 1" is datum's own month, with December wrapping to January.
							// Example: datum January 2024 gives startDate Dec 17 2023, which
							// queries 2024/1.
							MonthlyValue mv =
								(await dbContext.MonthlyValues.Where(
									o =>
										((startDate.Month == 12 &&
										  o.Year == startDate.Year + 1 &&
										  o.Month == 1) ||
										 (startDate.Month != 12 &&
										  o.Year == startDate.Year &&
										  o.Month == startDate.Month + 1)) &&
										o.ProductId == product.Id && o.Status == MonthlyValueStatusTypes.Gross)
								 .OrderByDescending(x => x.CreationDate).ToListAsync()).FirstOrDefault();
							MonthlyValue nv =
								(await dbContext.MonthlyValues.Where(
									o =>
										((startDate.Month == 12 &&
										  o.Year == startDate.Year + 1 &&
										  o.Month == 1) ||
										 (startDate.Month != 12 &&
										  o.Year == startDate.Year &&
										  o.Month == startDate.Month + 1)) &&
										o.ProductId == product.Id && o.Status == MonthlyValueStatusTypes.Net)
								 .OrderByDescending(x => x.CreationDate).ToListAsync()).FirstOrDefault();

							// With monthsDifference 3.29, indices 1 to 3 are reported. The fourth
							// pass computes index 4, fails the check below, and reports nothing.
							loop = afterMonthsCount;
							if (loop <= monthsDifference)
							{
								// Transaction prices are used only when neither a gross nor a net
								// value exists, and they go to firstCallBack. All other cases use
								// secondaryCallBack, with 0 for each missing value.
								if (txRow != null && mv == null && nv == null)
								{
									firstCallBack(product, (int)monthsDifference, loop, txRow.UnitPrice,
										txRow.UnitNetPrice, null);
								}
								else if (mv != null && nv != null)
								{
									secondaryCallBack(product, (int)monthsDifference, loop, mv.UnitValue,
										nv.UnitValue, null);
								}
								else if (mv != null)
								{
									secondaryCallBack(product, (int)monthsDifference, loop, mv.UnitValue, 0,
										null);
								}
								else if (nv != null)
								{
									secondaryCallBack(product, (int)monthsDifference, loop, 0, nv.UnitValue,
										null);
								}
								else
								{
									secondaryCallBack(product, (int)monthsDifference, loop, 0, 0, null);
								}
							}
						}
					}

					return true;
				}

				return false;
			}
			catch (Exception)
			{
				// Reports a zero row at index 0, using whatever monthsDifference was computed
				// before the failure (0 if the failure came first).
				firstCallBack(product, (int)monthsDifference, 0, 0, 0, null);
				return false;
			}
		}
	}
}
