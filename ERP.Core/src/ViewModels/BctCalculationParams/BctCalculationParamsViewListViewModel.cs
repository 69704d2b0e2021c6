/*
 * Read-only list of BCT calculation parameters with a description filter. Adding and editing open
 * separate windows, and the list is rebuilt whenever one of them closes.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BctCalculationParams;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.BctCalculationParams
{
    /// <summary>
    /// The BCT calculation parameters with their values; a parameter is added and edited in its
    /// own window.
    /// </summary>
    public class BctCalculationParamsViewListViewModel : BaseViewListViewModel<BctCalculationParamItem>
    {
        private BctCalculationParamsViewFilterViewModel _filterViewModel;

        /// <summary>
        /// Created on first read with BuildList as its action, so filtering rebuilds the list.
        /// </summary>
        public override BaseViewFilterViewModel<BctCalculationParamItem> FilterViewModel => _filterViewModel ??= new BctCalculationParamsViewFilterViewModel(BuildList);

        public BctCalculationParamsViewListViewModel()
        {
            // Fills the list as soon as the screen is created.
            BuildList();
        }

        public override void Add(object param)
        {
            // The add form gets no parent list (null), so the refresh comes from the close
            // callback instead; the window title reuses the menu item's label.
            WindowsManager.OpenWindow(new AddWindow(new BctCalculationParamAdd(null, new BctCalculationParamModel(new BctCalculationParam())), false), "Views.MainWindow.Menu.Items.BctCalculationParams.Text", () => BuildList());
        }

        public override void Edit(BctCalculationParamItem viewItem)
        {
            // The edit form loads the parameter itself from the item's Id.
            WindowsManager.OpenWindow(new EditWindow(new BctCalculationParamEdit(null, viewItem.Id), false), "Views.MainWindow.Menu.Items.BctCalculationParams.Text", () => BuildList());
        }
    }

    /// <summary>
    /// Finds the parameters by description.
    /// </summary>
    public class BctCalculationParamsViewFilterViewModel : BaseViewFilterViewModel<BctCalculationParamItem>
    {
        private List<FilterableViewField<BctCalculationParamItem>> _filterableFields;

        /// <summary>
        /// Only one field: the description containing the typed text, built once on first read.
        /// </summary>
        public override List<FilterableViewField<BctCalculationParamItem>> FilterableFields => _filterableFields ??= new List<FilterableViewField<BctCalculationParamItem>>
        {
            new FilterableViewField<BctCalculationParamItem>(item => item.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
        };

        public BctCalculationParamsViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        /// <summary>
        /// Nothing to prepare here, because the fields come from FilterableFields.
        /// </summary>
        public override void InitializeViewModel()
        {
        }
    }
}
