/*
 * Drives the search list of quality-supplier items. The filter view model is created lazily and
 * given BuildList as its callback, which ties filter changes back to rebuilding this list. Open
 * shows a QualitySupplierEdit for the chosen item, in an edit or a read-only window depending on
 * canEdit. GetSearchListWindow wraps the list control in a window with this view model as its data
 * context. Add does nothing, so this list offers no way to create items.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.QualitySuppliers;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.QualitySuppliers
{
    public class QualitySuppliersDynaSearchListViewModel : BaseDynaSearchListViewModel<QualitySupplierDynaSearchItem>
    {
        private QualitySuppliersDynaSearchFilterViewModel _filterViewModel;

        /// <summary>
        /// The ?? assignment creates the filter view model on first read only. BuildList is passed
        /// as a method group, so it must match Func&lt;Task&gt;.
        /// </summary>
        public override BaseDynaSearchFilterViewModel<QualitySupplierDynaSearchItem> FilterViewModel => _filterViewModel ?? (_filterViewModel = new QualitySuppliersDynaSearchFilterViewModel(BuildList));

        /// <summary>
        /// A new list is built on every read, so changes made by a caller do not carry over.
        /// </summary>
        public override List<string> MenuItems => new List<string>
        {
            "ERP.Core.UserControls.QualitiesView.QualitiesViewList"
        };

        public QualitySuppliersDynaSearchListViewModel(int id, DynaWindow dynaWindow = null)
            : base(id, dynaWindow)
        {
        }

        public QualitySuppliersDynaSearchListViewModel(DynaWindow dynaWindow = null)
            : base(dynaWindow)
        {
        }

        public override void Add(object param)
        {
        }

        public override void Open(QualitySupplierDynaSearchItem searchItem, bool canEdit)
        {
            DynaWindow dynaWindow = null;
            // The control is built from the item's Id alone, with null as its first argument.
            QualitySupplierEdit innerControl = new QualitySupplierEdit(null, searchItem.Id);

            if (canEdit)
            {
                dynaWindow = new EditWindow(innerControl, false);
            }
            else
            {
                dynaWindow = new ViewWindow(innerControl, false);
            }
            WindowsManager.OpenWindow(dynaWindow, "Qualities.QualityEdit.Title.Text");
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            // Setting DataContext to this lets the list control's bindings resolve against this
            // view model.
            DynaSearchListWindow dynaWindow = new DynaSearchListWindow(new QualitySuppliersDynaSearchList() { DataContext = this });

            return dynaWindow;
        }
    }
}
