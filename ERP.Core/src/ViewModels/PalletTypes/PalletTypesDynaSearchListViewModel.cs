/*
 * DynaSearch list for pallet types. It owns a filter view model wired to BuildList, supplies the
 * list window with itself as DataContext, opens a chosen pallet type for edit or view, and adds
 * new ones. Adding opens an AddWindow on a new PalletType entity. The callback passed with it
 * raises AfterAdd with that entity's Id and selects it in the list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PalletTypes;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels.PalletTypes
{
    public class PalletTypesDynaSearchListViewModel : BaseDynaSearchListViewModel<PalletTypeDynaSearchItem>
    {
        #region View models
        private PalletTypesDynaSearchFilterViewModel _filterViewModel;
        public override BaseDynaSearchFilterViewModel<PalletTypeDynaSearchItem> FilterViewModel
        {
            get
            {
                // Created on first read with BuildList as the filter delegate, so every filter run
                // reloads this list.
                if (_filterViewModel == null)
                {
                    _filterViewModel = new PalletTypesDynaSearchFilterViewModel(BuildList);
                }
                return _filterViewModel;
            }
        }
        #endregion

        /// <summary>
        /// A new list is built on every read. It holds one entry, the type path of the pallet types
        /// view list control.
        /// </summary>
        public override List<string> MenuItems => new List<string>()
        {
            "ERP.Core.UserControls.PalletTypeView.PalletTypesViewList"
        };

        #region Constructors
        /// <summary>
        /// Both constructors pass true as the base's third argument. This overload also forwards an
        /// id.
        /// </summary>
        public PalletTypesDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
            
        }
        
        public PalletTypesDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }
        #endregion

        #region Window
        public override DynaSearchListWindow GetSearchListWindow()
        {
            // The list control gets this view model as its DataContext, so its bindings read this
            // class and its FilterViewModel.
            return new DynaSearchListWindow(new PalletTypesDynaSearchList() { DataContext = this });
        }
        #endregion

        #region Commands
        /// <summary>
        /// Both branches use a PalletTypeEdit control loaded by the item's Id. canEdit decides only
        /// whether it is hosted in an EditWindow or a ViewWindow.
        /// </summary>
        public override void Open(PalletTypeDynaSearchItem searchItem, bool canEdit)
        {
            DynaWindow window = null;
            PalletTypeEdit userControl = new PalletTypeEdit(null,searchItem.Id);

            if (canEdit)
            {
                window = new EditWindow(userControl, false);
            }
            else
            {
                window = new ViewWindow(userControl, false);
            }
            // Manual sizing keeps SizeToContent from resizing the window away from the maximized
            // state.
            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;

            ERP.Core.UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(window, "PalletType.PalletTypeEdit.Title.Label");
        }

        public override void Add(object param)
        {
            // The same model is given to the add control and read in the callback, so Entity.Id
            // there is the Id of the entity that control worked on.
            using (var palletTypeModel = new PalletTypeModel(new Database.PalletType()))
            {
                Core.UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(new AddWindow(new PalletTypeAdd(null,palletTypeModel), false), "PalletType.PalletTypeAdd.Title.Label", () =>
                {
                    // AfterAdd may be null and is skipped then. Selection runs either way.
                    AfterAdd?.Invoke(palletTypeModel.Entity.Id);
                    SetSelectedModel(palletTypeModel.Entity.Id);
                });
            }
        }
        #endregion
    }
}
