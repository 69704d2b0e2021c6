/*
 * Holds the optional product group and product filters of the report on paper rolls without a
 * paper type, and appends them to the report query. The picker is built on first access, bound to
 * ProductGroupId and ProductId through delegates, and limited to paper roll types. ValidateFilter
 * always returns true, so no filter is required before running.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Database.DynaSearchs;
using ERP.Domain.ComboBoxItems;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.DynaReports.PaperRollsWIthoutPaperTypeReport
{
    internal class PaperRollsWIthoutPaperTypeViewModel : BaseDynaReportViewModel
    {
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        private int? _productId;
        private int? _productGroupId;

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // Setting a group or product in the picker writes straight into the properties
                    // below, and the product getter maps a null id to 0.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => ProductGroupId = value,
                        () => ProductGroupId,
                        null,
                        null,
                        value => ProductId = value,
                        () => ProductId.GetValueOrDefault())
                    {
                    };

                    var productType = ProductGroupProductTypes.PaperRoll;
                    // Both search lists get the same condition, so only paper roll groups and
                    // products are offered.
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productType);
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productType);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }


        public PaperRollsWIthoutPaperTypeViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        public override string GetCustomQuery(string query)
        {
            // Each chosen id adds a condition at the end of the query. For example, product 7
            // appends "and Products.Id=7", and an unset id adds nothing.
            if (ProductId.HasValue)
                query += string.Format("and Products.Id={0}", ProductId);
            // When both ids are set, both conditions are appended, with the product condition
            // first.
            if (ProductGroupId.HasValue)
                query += string.Format("and ProductGroups.Id={0}", ProductGroupId);

            return query;
        }

        public override bool ValidateFilter()
        {
            return true;
        }
    }
}
