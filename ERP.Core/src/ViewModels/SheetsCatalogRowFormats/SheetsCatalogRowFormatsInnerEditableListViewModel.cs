/*
 * Shows the formats of one sheets catalog row as an editable inner list. Add and Edit set each
 * format entity's parent row to the stored row model's entity and then open a modal add or edit
 * dialog over that format model. The base class supplies the parent collection, the database
 * context and the owner window.
 */
using ERP.Database;
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.UserControls.SheetsCatalogRowFormats;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.ViewModels.SheetsCatalogRowFormats
{
    public class SheetsCatalogRowFormatsInnerEditableListViewModel : BaseInnerEditableListViewModel<SheetsCatalogRowFormatModel, Database.SheetsCatalogRowFormat>
    {
        public SheetsCatalogRowModel SheetsCatalogRowModel { get; set; }

        public SheetsCatalogRowFormatsInnerEditableListViewModel(
            ObservableCollection<SheetsCatalogRowFormat> fatherCollection,
            ErpDatabaseContainer dbContext,
            SheetsCatalogRowModel fatherModel) : base(fatherCollection, dbContext)
        {
            SheetsCatalogRowModel = fatherModel;
        }

        public override void Add(object param)
        {
            var model = new SheetsCatalogRowFormatModel(new Database.SheetsCatalogRowFormat());
            // The new format is linked to the stored parent row before the add dialog is built, so
            // the dialog never sees a format without a row.
            model.Entity.SheetsCatalogRow = SheetsCatalogRowModel.Entity;
            
            WindowsManager.OpenWindowDialog(new AddWindow(new SheetsCatalogRowFormatAdd(this, model), false), Window, "SheetsCatalogRowFormats.SheetsCatalogRowFormatAdd.Title.Label");
        }

        public override void Delete(SheetsCatalogRowFormatModel model)
        {
        }

        public override void Edit(SheetsCatalogRowFormatModel model)
        {
            // Edit sets the parent row again, so a model passed in from elsewhere ends up pointing
            // at this list's row.
            model.Entity.SheetsCatalogRow = SheetsCatalogRowModel.Entity;
            WindowsManager.OpenWindowDialog(new EditWindow(new SheetsCatalogRowFormatEdit(this, model), false), Window, "SheetsCatalogRowFormats.SheetsCatalogRowFormatEdit.Title.Label");
        }

        public override SheetsCatalogRowFormatModel ModelBuilder(SheetsCatalogRowFormat entity)
        {
            return new SheetsCatalogRowFormatModel(entity);
        }
    }
}
