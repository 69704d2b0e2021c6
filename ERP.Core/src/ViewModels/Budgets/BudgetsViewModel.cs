/*
 * Holds three budget sub-lists (product group, product category and cost center) as controls that
 * are built on demand. It passes one set of permission flags down to the view model behind each
 * control, and disposes those view models when it is itself disposed. SetPermissions reads all
 * three content properties, so calling it builds every sub-list that does not exist yet. Dispose
 * handles only the sub-lists that were built, then sets their fields to null. Reading a content
 * property after Dispose would therefore build a new control.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.CostCenterBudgets;
using ERP.Core.UserControls.ProductCategoryBudgets;
using ERP.Core.UserControls.ProductGroupBudgets;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Budgets
{
    /// <summary>
    /// Implements ISensibleMenuItem so that a parent can hand it permissions through the same
    /// interface it then calls on each of its sub-lists.
    /// </summary>
    public class BudgetsViewModel : BaseViewModel, ISensibleMenuItem
    {
        #region Fields
        /// <summary>
        /// Each field stays null until its property is first read, and Dispose sets it back to
        /// null.
        /// </summary>
        private UserControl _productGroupBudgetsViewListContent;
        private UserControl _productCategoryBudgetsViewListContent;
        private UserControl _costCenterBudgetsViewListContent;

        #endregion

        #region Properties

        /// <summary>
        /// Built lazily on first access and then cached, so every read returns the same control and
        /// the same DataContext.
        /// </summary>
        public UserControl ProductGroupBudgetsViewListContent
        {
            get
            {
                if (_productGroupBudgetsViewListContent == null)
                {
                    _productGroupBudgetsViewListContent = ContentPresenterTemplate.BuildContentPresenterTemplate(
                        new ProductGroupBudgetsViewList());
                }
                return _productGroupBudgetsViewListContent;
            }
        }
        /// <summary>
        /// Follows the same build-once pattern as ProductGroupBudgetsViewListContent, with a
        /// ProductCategoryBudgetsViewList inside.
        /// </summary>
        public UserControl ProductCategoryBudgetsViewListContent
        {
            get
            {
                if (_productCategoryBudgetsViewListContent == null)
                {
                    _productCategoryBudgetsViewListContent = ContentPresenterTemplate.BuildContentPresenterTemplate(
                        new ProductCategoryBudgetsViewList());
                }
                return _productCategoryBudgetsViewListContent;
            }
        }
        /// <summary>
        /// Follows the same build-once pattern, with a CostCenterBudgetsViewList inside.
        /// </summary>
        public UserControl CostCenterBudgetsViewListContent
        {
            get
            {
                if (_costCenterBudgetsViewListContent == null)
                {
                    _costCenterBudgetsViewListContent = ContentPresenterTemplate.BuildContentPresenterTemplate(
                        new CostCenterBudgetsViewList());
                }
                return _costCenterBudgetsViewListContent;
            }
        }
        /// <summary>
        /// These flags only record the last values given to SetPermissions. Setting a flag directly
        /// through its public setter does not reach the sub-lists.
        /// </summary>
        public bool CanAddPermission { get; set; }
        public bool CanEditPermission { get; set; }
        public bool CanViewPermission { get; set; }
        public bool CanExportExcelPermission { get; set; }
        public bool CanExportCrystalPermission { get; set; }
        public bool CanDuplicatePermission { get; set; }
        public bool CanDeletePermission { get; set; }
        #endregion

        public BudgetsViewModel() : base(dynamicCulturePropertyBinding: true) { }

        /// <summary>
        /// Stores the flags and then pushes them down to the three sub-lists. Reading the content
        /// properties here creates any sub-list that has not been built yet.
        /// </summary>
        public void SetPermissions(bool canEditPermission, bool canAddPermission, bool canViewPermission, bool canExportExcelPermission, bool canExportCrystalPermission, bool canDuplicatePermission, bool canDeletePermission)
        {
            // The parameters come in the order edit, add, view, export Excel, export Crystal,
            // duplicate, delete, which differs from the order of the property declarations. The
            // calls to the sub-lists must keep this parameter order. Each sub-list's DataContext
            // must implement ISensibleMenuItem, because the call is made on the result of the as
            // cast.
            CanEditPermission = canEditPermission;
            CanAddPermission = canAddPermission;
            CanViewPermission = canViewPermission;
            CanExportExcelPermission = canExportExcelPermission;
            CanExportCrystalPermission = canExportCrystalPermission;
            CanDuplicatePermission = canDuplicatePermission;
            CanDeletePermission = canDeletePermission;


            (ProductGroupBudgetsViewListContent.DataContext as ISensibleMenuItem).SetPermissions(canEditPermission, canAddPermission, canViewPermission, canExportExcelPermission, canExportCrystalPermission, canDuplicatePermission, canDeletePermission);
            (ProductCategoryBudgetsViewListContent.DataContext as ISensibleMenuItem).SetPermissions(canEditPermission, canAddPermission, canViewPermission, canExportExcelPermission, canExportCrystalPermission, canDuplicatePermission, canDeletePermission);
            (CostCenterBudgetsViewListContent.DataContext as ISensibleMenuItem).SetPermissions(canEditPermission, canAddPermission, canViewPermission, canExportExcelPermission, canExportCrystalPermission, canDuplicatePermission, canDeletePermission);
        }

        #region Dispose
        private bool disposedValue = false;
        /// <summary>
        /// The base Dispose runs first; disposedValue makes repeat calls free of any further
        /// effect.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // base.Dispose runs before this guard, so a second call still reaches the base class.
            // The guard covers only the sub-list cleanup below.
            if (!disposedValue)
            {
                // When disposing is false, the controls are not touched and only the flag is set.
                if (disposing)
                {
                    // Only sub-lists that were actually built are disposed; a list never opened is
                    // still null and is skipped.
                    if (_productGroupBudgetsViewListContent != null)
                    {
                        (_productGroupBudgetsViewListContent.DataContext as IDisposable).Dispose();
                        // Clearing the DataContext and the field drops the references to the
                        // disposed view models.
                        _productGroupBudgetsViewListContent.DataContext = null;
                        _productGroupBudgetsViewListContent = null;
                    }
                    // Like the block above, this requires the DataContext to implement
                    // IDisposable, because Dispose is called on the result of the as cast.
                    if (_productCategoryBudgetsViewListContent != null)
                    {
                        (_productCategoryBudgetsViewListContent.DataContext as IDisposable).Dispose();
                        _productCategoryBudgetsViewListContent.DataContext = null;
                        _productCategoryBudgetsViewListContent = null;
                    }
                    if (_costCenterBudgetsViewListContent != null)
                    {
                        (_costCenterBudgetsViewListContent.DataContext as IDisposable).Dispose();
                        _costCenterBudgetsViewListContent.DataContext = null;
                        _costCenterBudgetsViewListContent = null;
                    }

                }
                // The flag is set even when disposing is false. A later Dispose(true) would then
                // skip the sub-list cleanup.
                disposedValue = true;
            }
        }
        #endregion
    }
}
