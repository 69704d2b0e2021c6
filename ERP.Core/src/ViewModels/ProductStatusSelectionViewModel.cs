/*
 * Lists all product statuses that are not flagged as deleted as selectable items. Each item starts
 * selected when its status is the default. Loading is asynchronous and projects only the four
 * columns the items need.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.ViewModels.ComboBoxItems;
    using ERP.Database;
    using System;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading.Tasks;

    public class ProductStatusSelectionViewModel : BaseSelectionViewModel<ProductStatusSelectionItem>
    {
        public ProductStatusSelectionViewModel(string title) : base(title)
        {
            this.BuildItemsWrapper();
        }

        public async override Task BuildItems()
        {
            // The anonymous projection limits the query to Id, Code, Description and IsDefault
            // instead of loading whole entities.
            var productStatusList = await this.DbContext.ProductStatus
                                            .Where(x => x.IsDeleted == false)
                                            .Select(x => new { x.Id, x.Code, x.Description, x.IsDefault })
                                            .ToListAsync();

            foreach (var productStatus in productStatusList)
            {
                // The object initializer assigns IsSelected after the constructor has set
                // UpdateAction. The setter therefore invokes UpdateAction once per item during the
                // build, whether IsDefault is true or false.
                this.Items.Add(new ProductStatusSelectionItem(productStatus.Id, productStatus.Code, productStatus.Description, this.UpdateAction)
                {
                    IsSelected = productStatus.IsDefault
                });
            }
        }
    }
}
