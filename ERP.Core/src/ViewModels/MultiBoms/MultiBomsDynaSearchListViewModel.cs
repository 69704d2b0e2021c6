/*
 * Drives the multi-BOM search list window. It creates the filter view model with its own BuildList
 * as the callback and builds the window that hosts a MultiBomsDynaSearchList bound to itself. It
 * also opens a chosen item in a maximized edit or read-only window. Add is overridden with no
 * body.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.MultiBoms;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels.MultiBoms
{
    public class MultiBomsDynaSearchListViewModel : BaseDynaSearchListViewModel<MultiBomDynaSearchItem>
    {
        /// <summary>
        /// Built on first read of FilterViewModel and reused afterwards.
        /// </summary>
        private MultiBomsDynaSearchFilterViewModel _filterViewModel;
        #region Propriedades

        public override BaseDynaSearchFilterViewModel<MultiBomDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    // BuildList is passed as the Func<Task> callback, so the filter view model can
                    // rerun the list query whenever it filters.
                    _filterViewModel = new MultiBomsDynaSearchFilterViewModel(BuildList);
                }

                return _filterViewModel;
            }
        }

        /// <summary>
        /// A new list holding one control type name is returned on every read.
        /// </summary>
        public override List<string> MenuItems => new List<string> { "ERP.Core.UserControls.MultiBoms.MultiBomsViewList" };

        #endregion Propriedades

        #region Construtor

        public MultiBomsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true) { }

        public MultiBomsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true) { }

        #endregion Construtor

        #region Métodos

        public override DynaSearchListWindow GetSearchListWindow()
        {
            var window = new DynaSearchListWindow(
                new MultiBomsDynaSearchList
                {
                    DataContext = this
                });

            return window;
        }

        #endregion Métodos

        #region Métodos Públicos

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = false)
        {
            base.InitializeViewModel(shouldLoadAdvancedFilters);
        }

        #endregion Métodos Públicos

        #region Operations

        public override void Open(MultiBomDynaSearchItem searchItem, bool canEdit)
        {
            DynaWindow window = null;
            // The cast selects the MultiBomEdit constructor that takes an editable list view
            // model. No list is given, so the editor works only from the item's Id.
            MultiBomEdit multiBomEdit = new MultiBomEdit((MultiBomsEditableListViewModel)null, searchItem.Id);

            // canEdit decides between an EditWindow and a ViewWindow; both wrap the same editor.
            if (canEdit)
            {
                window = new EditWindow(multiBomEdit, false);
            }
            else
            {
                window = new ViewWindow(multiBomEdit, false);
            }

            window.WindowState = WindowState.Maximized;
            // Manual keeps the window at its maximized size instead of resizing it to fit its
            // content.
            window.SizeToContent = SizeToContent.Manual;

            // The title is passed as a resource key, not as literal text.
            WindowsManager.OpenWindow(window, "MultiBoms.MultiBomEdit.Title.Label");
        }

        public override void Add(object param)
        {
        }
        #endregion

    }
}
