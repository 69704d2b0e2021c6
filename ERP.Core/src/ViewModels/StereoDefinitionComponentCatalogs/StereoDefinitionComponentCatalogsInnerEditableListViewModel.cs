/*
 * Editable inner list of StereoDefinitionComponentCatalog entities, built over a parent's
 * collection and a shared database context. The base class runs the list; this subclass supplies
 * how each entity is wrapped as a model and which window opens for adding or editing. Add wraps a
 * new, empty entity in a model and opens it in an add window, while Edit opens the existing model
 * in an edit window, both as dialogs owned by this view model's Window and titled through a
 * resource key.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.StereoDefinitionComponentCatalogs;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using Notification.Wpf;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using TomsToolbox.Essentials;
using ToolTip = System.Windows.Controls.ToolTip;

namespace ERP.Core.ViewModels.StereoDefinitionComponentCatalogs
{
    public class StereoDefinitionComponentCatalogsInnerEditableListViewModel : BaseInnerEditableListViewModel<StereoDefinitionComponentCatalogModel, StereoDefinitionComponentCatalog>
    {
        private bool disposedValue;

        public StereoDefinitionComponentCatalogsInnerEditableListViewModel(System.Collections.ObjectModel.ObservableCollection<StereoDefinitionComponentCatalog> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext) { }

        public override StereoDefinitionComponentCatalogModel ModelBuilder(StereoDefinitionComponentCatalog entity)
        {
            return new StereoDefinitionComponentCatalogModel(entity);
        }

        public override void Add(object param)
        {
            // The add control receives this list view model together with the model for a fresh
            // entity.
            DynaWindow window = new AddWindow(new StereoDefinitionComponentCatalogAdd(this, new StereoDefinitionComponentCatalogModel(new StereoDefinitionComponentCatalog())), false);
            WindowsManager.OpenWindowDialog(window, Window, "StereoDefinitionComponentCatalogs.StereoDefinitionComponentCatalogAdd.Title.Label");
        }

        public override void Delete(StereoDefinitionComponentCatalogModel model)
        {
        }

        public override void Edit(StereoDefinitionComponentCatalogModel model)
        {
            DynaWindow window = new EditWindow(new StereoDefinitionComponentCatalogEdit(this, model), false);
            WindowsManager.OpenWindowDialog(window, Window, "StereoDefinitionComponentCatalogs.StereoDefinitionComponentCatalogEdit.Title.Label");
        }

        /// <summary>
        /// Base disposal runs on every call; the flag only records that this object has been
        /// disposed once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
    }
}
