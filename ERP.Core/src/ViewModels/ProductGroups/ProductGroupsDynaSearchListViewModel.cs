/*
 * Drives the product group dynamic search list by supplying its filter view model, the window that
 * hosts the list, and the way a chosen row is opened. The filter view model is created lazily with
 * BuildList as its callback, so running a search rebuilds this list. InitializeViewModel narrows
 * results to the product groups returned for the current user before the base initialization runs.
 * After each build, a single remaining result is selected automatically.
 */
using ERP.Core.Helpers;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductGroups;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels.ProductGroups
{
    /// <summary>
    /// Classe ProductGroupsDynaSearchListViewModel
    /// </summary>
    public class ProductGroupsDynaSearchListViewModel : BaseDynaSearchListViewModel<ProductGroupDynaSearchItem>
    {
        private ProductGroupsDynaSearchFilterViewModel _filterViewModel;

        #region Proprietà

        public override BaseDynaSearchFilterViewModel<ProductGroupDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    // BuildList is passed as a method group, so the filter can trigger a reload of
                    // this list. The instance is created on first read and reused afterwards.
                    _filterViewModel = new ProductGroupsDynaSearchFilterViewModel(BuildList);
                }
                return _filterViewModel;
            }
        }

        public override List<string> MenuItems
        {
            get
            {
                // A new list is returned on every read, holding a single type name as text.
                return new List<string>() { "ERP.Core.UserControls.ProductGroups.ProductGroupsEditableList" };
            }
        }

        #endregion


        #region Costruttori

        /// <summary>
        /// Both constructors pass the optional window and a fixed true flag to the base; this one
        /// also forwards the id.
        /// </summary>
        public ProductGroupsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        public ProductGroupsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        #endregion


        #region Metodi

        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new ProductGroupsDynaSearchList() { DataContext = this });
        }

        /// <summary>
        /// Metodo per determinare se può aggiungere un gruppo prodotto, sempre false.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override bool CanAdd(object param)
        {
            // Returns false whatever the argument, so adding is never enabled from this list.
            return false;
        }

        /// <summary>
        /// Metodo per aprire l'elemento selezionato.
        /// </summary>
        /// <param name="searchItem"></param>
        public override void Open(ProductGroupDynaSearchItem searchItem, bool canEdit)
        {
            DynaWindow productGroupEditWindow = null;
            // The edit control gets a null first argument and the row's Id. The same control is
            // then wrapped in an EditWindow when canEdit is true, or a ViewWindow otherwise.
            var productGroupEdit = new Core.UserControls.ProductGroups.ProductGroupEdit(null, searchItem.Id);

            if (canEdit)
            {
                productGroupEditWindow = new EditWindow(productGroupEdit);
            }
            else
            {
                productGroupEditWindow = new ViewWindow(productGroupEdit);
            }

            WindowsManager.OpenWindow(productGroupEditWindow, "ProductGroups.ProductGroupEdit.Title.Label");
        }

        /// <summary>
        /// Metodo per aggiungere un gruppo prodotto, non utilizzato dalla UC DynaSearchList.
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
        }

        /// <summary>
        /// Inizializza tutti i oggetti riguardanti il ViewModel.
        /// </summary>
        /// <param name="shouldLoadAdvancedFilters"></param>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            var userProductGroups = AuthenticationHelper.GetUserProductGroups();
            // An empty set adds no restriction, so every group can appear. With groups {3, 7},
            // only rows whose Id is 3 or 7 remain. The set is fetched once here and captured by
            // the lambda. The condition is added before base.InitializeViewModel runs.
            if (userProductGroups.Any())
                DefaultWhereExpressions.Add(item => userProductGroups.Contains(item.Id));

            base.InitializeViewModel(shouldLoadAdvancedFilters);
        }

        public override Task AfterBuildList()
        {
            return Task.Run(() =>
            {
                // Runs on a thread-pool task. With exactly one item, for example a search matching
                // one code, that item becomes SelectedModel. With zero or several items, or a null
                // collection, the selection is left as it was.
                if (ItemsCollection != null && ItemsCollection.Count == 1)
                {
                    SelectedModel = ItemsCollection[0];
                }
            });
        }

        #endregion
    }
}
