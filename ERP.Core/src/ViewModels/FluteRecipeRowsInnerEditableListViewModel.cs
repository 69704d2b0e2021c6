/*
 * Lists the rows of a parent flute recipe and opens add and edit dialogs for them. Add hands the
 * dialog a model around a fresh, empty row, Edit passes the chosen model, and ModelBuilder wraps
 * each row of FatherCollection for the base list.
 */
namespace ERP.Core.ViewModels
{
    using System.Collections.ObjectModel;
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.UserControls.FluteRecipeRows;
    using ERP.Database;

    public class FluteRecipeRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<FluteRecipeRowModel, FluteRecipeRow>
    {
        public FluteRecipeRowsInnerEditableListViewModel(ObservableCollection<FluteRecipeRow> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
        }

        public override void Add(object param)
        {
            // The dialog gets this list as its source and a title resource key; the new row is not
            // added to FatherCollection here.
            WindowsManager.OpenWindowDialog(
                new AddWindow(new FluteRecipeRowAdd(this, new FluteRecipeRowModel(new FluteRecipeRow()))),
                this.Window,
                "FluteRecipeRows.FluteRecipeRowAdd.Title.Label");
        }

        public override void Delete(FluteRecipeRowModel model)
        {
        }

        public override void Edit(FluteRecipeRowModel model)
        {
            WindowsManager.OpenWindowDialog(
                new EditWindow(new FluteRecipeRowEdit(this, model)),
                this.Window,
                "FluteRecipeRows.FluteRecipeRowEdit.Title.Label");
        }

        public override FluteRecipeRowModel ModelBuilder(FluteRecipeRow entity)
        {
            return new FluteRecipeRowModel(entity);
        }
    }
}
