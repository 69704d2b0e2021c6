namespace ERP.Core.Models
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Database;
  using Domain;
  using Domain.Utilities.MathExtensions;

  /// <summary>
  /// ProductModel extends the BaseModel for Product entity management.
  /// </summary>
  public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
  {
    #region Methods

    /// <summary>
    /// Gets a list of disaligned products by comparing BOM totals with Product prices.
    /// </summary>
    /// <param name="productGroupIds">Optional: List of product group IDs to filter by.</param>
    /// <param name="progressCallback">Optional: Action to invoke with progress updates.</param>
    /// <param name="productGroupId">Optional: specific product group ID to filter by.</param>
    /// <param name="paramProductId">Optional: specific product ID to filter by.</param>
    /// <param name="productCategoryId">Optional: specific product category ID to filter by.</param>
    /// <returns>List of disaligned product IDs.</returns>
    public static List<int> GetDisalignedProducts(
        List<int> productGroupIds = null,
        Action<decimal> progressCallback = null,
        int? productGroupId = null,
        int? paramProductId = null,
        int? productCategoryId = null)
    {
      var disalignedProducts = new List<int>();
      var productIds = new List<int>();

      using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        var query = databaseContext.Products
            .Where(x => x.ProductGroup.IsUdcHandled);

        // A null or zero ID means no filter. The filters combine with AND, all on top of the
        // IsUdcHandled group condition.
        if (!paramProductId.IsNullOrZero())
        {
          query = query.Where(x => x.Id == paramProductId.Value);
        }

        if (!productGroupId.IsNullOrZero())
        {
          query = query.Where(x => x.ProductGroupId == productGroupId.Value);
        }

        if (!productCategoryId.IsNullOrZero())
        {
          query = query.Where(x => x.ProductCategoryId == productCategoryId.Value);
        }

        // An empty list, unlike null, filters every product out.
        if (productGroupIds != null)
        {
          query = query.Where(x => productGroupIds.Contains(x.ProductGroupId));
        }

        // Only the IDs are read here, and this first context is closed before the per-product
        // checks begin.
        productIds = query.Select(x => x.Id).ToList();
      }

      // Progress is reported as a fraction from 0 to 1, e.g. the 3rd of 4 products reports 0.75.
      // When the list is empty, the loop never runs, so this never divides by zero.
      var totalProducts = (decimal)productIds.Count;
      var currentProduct = 0m;

      foreach (var productId in productIds)
      {
        currentProduct++;

        // Each product gets its own context, so the entities loaded for one product are disposed
        // before the next one is checked.
        using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          using (var productModel = new ProductModel(productId, databaseContext))
          {
            try
            {
              productModel._getStockWarning(out var warning);
              if (warning)
              {
                disalignedProducts.Add(productId);
              }

              // This sits inside the try, so a product that throws reports no progress, and the
              // next report jumps past it.
              progressCallback?.Invoke(currentProduct / totalProducts);
            }
            catch (Exception)
            {
              Console.WriteLine("KABOOOOOOM!");
            }
          }
        }
      }

      return disalignedProducts;
    }
    #endregion


  }
}
