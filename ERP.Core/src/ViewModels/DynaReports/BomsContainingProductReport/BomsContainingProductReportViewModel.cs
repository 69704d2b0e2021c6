/*
 * Holds the filter for a BOMs-containing-a-product report and hands it to the report's SQL
 * command. A product can be chosen directly or through its group or category, each with its own
 * lazily created search list bound to the report window. The BOM status and material type combos
 * are filled from the database on first read and then cached. ValidateFilter runs before
 * ManageQueryParams, which turns every filter into a named SQL parameter.
 */
using ERP.Core.Models;
using ERP.Database.Helpers;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ERP.Core.ViewModels.DynaReports.BomsContainingProductReport
{
    /// <summary>
    /// BOMs containing a product report: the BOMs whose routing materials are the product, or a
    /// product of the group or category, by BOM status and material type.
    /// </summary>
    public class BomsContainingProductReportViewModel : BaseDynaReportViewModel
    {
        /// <summary>
        /// Each search list view model is created on first access and kept, so a selection made in
        /// it survives while the report window is open.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
        /// <summary>
        /// Combo sources map an id, which becomes the parameter value, to the label shown.
        /// </summary>
        private Dictionary<int, string> _bomStatusComboItems;
        private Dictionary<int, string> _materialTypeComboItems;
        private int? _productId;
        private int? _productGroupId;
        private int? _productCategoryId;
        private int? _bomStatusId;
        private int? _materialTypeId;

        public ProductsSearchListViewModel ProductsSearchListViewModel =>
            _productsSearchListViewModel ?? (_productsSearchListViewModel = new ProductsSearchListViewModel(Window));

        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel =>
            _productGroupsSearchListViewModel ?? (_productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Window));

        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel =>
            _productCategoriesSearchListViewModel ?? (_productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Window));

        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                // Loaded once; a null field is the only sign that loading has not happened yet.
                if (_bomStatusComboItems == null)
                {
                    using (BomStatusModel bomStatusModel = new BomStatusModel())
                    {
                        // Only non-deleted statuses are listed, each labelled "Code -
                        // Description". The model is disposed as soon as the dictionary has been
                        // built.
                        _bomStatusComboItems = bomStatusModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _bomStatusComboItems;
            }
        }

        public Dictionary<int, string> MaterialTypeComboItems
        {
            get
            {
                if (_materialTypeComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Material types are combo box items whose parent combo box has the
                        // description "BomRoutingMaterialMaterialTypes"; "ComboBox" is passed in
                        // the include list that GetEntities takes. Labels are looked up in the
                        // application resources by NameResourceKey.
                        _materialTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BomRoutingMaterialMaterialTypes", new List<string> { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }

                return _materialTypeComboItems;
            }
        }

        /// <summary>
        /// Each filter property is null until set; a null value is still passed as a parameter.
        /// </summary>
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public int? BomStatusId
        {
            get => _bomStatusId;
            set
            {
                _bomStatusId = value;
                NotifyPropertyChanged(nameof(BomStatusId));
            }
        }

        public int? MaterialTypeId
        {
            get => _materialTypeId;
            set
            {
                _materialTypeId = value;
                NotifyPropertyChanged(nameof(MaterialTypeId));
            }
        }

        /// <summary>
        /// The report name is passed to the base class unchanged.
        /// </summary>
        public BomsContainingProductReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        /// <summary>
        /// The report looks for a product: one, or a group or category of them, is needed.
        /// </summary>
        public override bool ValidateFilter() => ProductId.HasValue || ProductGroupId.HasValue || ProductCategoryId.HasValue;

        /// <summary>
        /// Parameter names must match those the report's SQL uses; a filter left empty is still
        /// added, through AddWithNullableValue.
        /// </summary>
        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            sqlCommand.Parameters.AddWithNullableValue("@ProductId", ProductId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductGroupId", ProductGroupId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductCategoryId", ProductCategoryId);
            sqlCommand.Parameters.AddWithNullableValue("@BomStatusId", BomStatusId);
            sqlCommand.Parameters.AddWithNullableValue("@MaterialTypeId", MaterialTypeId);
        }
    }
}
