/*
 * Holds the filter state for a pallet product stock report and turns it into SQL parameters. The
 * report date, product group, product category and product are bound properties that raise change
 * notifications. The group, category and product values are also driven by a linked selector
 * through getter and setter delegates. Deposit and deposit-type pickers are created on first
 * access. ManageQueryParams reads every filter, including both pickers' selected ids, when the
 * report query is built.
 */
using ERP.Core.ViewModels.DynaReports;
using System;
using System.Data.SqlClient;
using System.Linq;
using ERP.Database.Helpers;

namespace ERP.Core.ViewModels.DynaReports.PalletProductStockReport
{
    public class PalletProductStockReportViewModel : BaseDynaReportViewModel
    {
        #region Filters


        /// <summary>
        /// Backing field for AtDate. It may be null only until the getter first runs.
        /// </summary>
        private DateTime? _atDate;
        public DateTime? AtDate
        {
            // When read for the first time, the getter stores today's date in the field, so AtDate
            // never returns null.
            get => _atDate ?? (_atDate = DateTime.Today);
            set
            {
                _atDate = value;
                // Assigning null resets the filter to today, so a cleared date means "today"
                // rather than "no date".
                _atDate ??= DateTime.Today;
                NotifyPropertyChanged(nameof(AtDate));
            }
        }
        
        private int? _productGroupId;

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        private int? _productId;

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        private int? _productCategoryId;

        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        /// <summary>
        /// Created on first access and then reused.
        /// </summary>
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The selector reads and writes the three filter properties through these
                    // delegates. The getters return 0 (default int) when a filter is null, so the
                    // selector sees 0 instead of null. The delegates are passed as group,
                    // category, product pairs.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                                    value => ProductGroupId = value, 
                                    () => ProductGroupId ?? default, 
                                    value => ProductCategoryId = value,
                                    () => ProductCategoryId ?? default, 
                                    value => ProductId = value, 
                                    () => ProductId ?? default, 
                                    productGroupEnabled: true, 
                                    productCategoryEnabled: true,
                                    productEnabled: true);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        private ComboBoxItemSelectionViewModel _depositTypesSelectionViewModel;
        public ComboBoxItemSelectionViewModel DepositTypesSelectionViewModel
        {
            get
            {
                if (_depositTypesSelectionViewModel == null)
                {
                    // The second argument is passed to the picker as a string and is used as
                    // given.
                    _depositTypesSelectionViewModel = new ComboBoxItemSelectionViewModel(Properties.Resources.Entities_Deposit_Properties_DepositType_Label, "DepositTypes");
                }
                return _depositTypesSelectionViewModel;
            }
        }

        private DepositSelectionViewModel _depositSelectionViewModel;
        public DepositSelectionViewModel DepositSelectionViewModel
		{
			get
			{
                if (_depositSelectionViewModel == null)
                {
                    _depositSelectionViewModel = new DepositSelectionViewModel(Properties.Resources.ComboBoxes_SubjectTypes_Items_Deposit);
                }
                return _depositSelectionViewModel;
			}
		}

        #endregion

        /// <summary>
        /// All report-specific setup happens lazily in the property getters. The constructor only
        /// forwards the report name to the base class.
        /// </summary>
        public PalletProductStockReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        /// <summary>
        /// Each nullable filter is sent as its own named parameter. AddWithNullableValue is the
        /// helper that handles null values.
        /// </summary>
        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            sqlCommand.Parameters.AddWithNullableValue("@AtDate", AtDate);

            sqlCommand.Parameters.AddWithNullableValue("@ProductGroupId", ProductGroupId);

            sqlCommand.Parameters.AddWithNullableValue("@ProductId", ProductId);

            sqlCommand.Parameters.AddWithNullableValue("@ProductCategoryId", ProductCategoryId);

            // Reading the picker property here creates the picker if it was never shown. The
            // selected ids are sent as one semicolon-separated string; for example, ids 3 and 7
            // become "3;7".
            sqlCommand.Parameters.AddWithNullableValue("@DepositIds", string.Join(";", DepositSelectionViewModel.SelectedIds));

            sqlCommand.Parameters.AddWithNullableValue("@DepositTypeIds", string.Join(";", DepositTypesSelectionViewModel.SelectedIds));
        }

        /// <summary>
        /// No filter combination is rejected; even an empty deposit selection passes.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
    }
}
