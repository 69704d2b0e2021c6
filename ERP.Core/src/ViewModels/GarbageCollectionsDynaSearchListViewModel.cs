/*
 * Search-list view model for garbage collections. It supplies a filter built with BuildList as a
 * delegate and the menu item identifiers, and it opens windows to add, edit or view a collection.
 * GetSearchListWindow wraps a list control whose DataContext is this view model, so the control's
 * bindings read from it.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.GarbageCollections;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.GarbageCollections;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
public class GarbageCollectionsDynaSearchListViewModel : BaseDynaSearchListViewModel<GarbageCollectionDynaSearchItem>
{
    #region Variables
    private GarbageCollectionsDynaSearchFilterViewModel _filterViewModel = null;
    #endregion

    #region Propiedades
    public override BaseDynaSearchFilterViewModel<GarbageCollectionDynaSearchItem> FilterViewModel
    {
        get
        {
            // Created once, with BuildList passed as a delegate so the filter can start a rebuild
            // of the list.
            if (_filterViewModel == null)
                _filterViewModel = new GarbageCollectionsDynaSearchFilterViewModel(BuildList);
            return _filterViewModel;
        }
    }


    public override List<string> MenuItems
    {
        get
        {
            // A new list is built on each read.
            return new List<string>
        {
            "ERP.Core.UserControls.GarbageCollections.GarbageCollections"
        };
        }
    }
    #endregion

    #region Constructores
    public GarbageCollectionsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
    {

    }

    public GarbageCollectionsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
    {

    }
    #endregion

    #region Comandos
    public override void Add(object param)
    {
        using var dbc = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // The add control gets a new, empty entity wrapped in a model.
        var rGarbageCollection = new GarbageCollectionModel(new GarbageCollection());

        DynaWindow wGarbageCollection = null;

            wGarbageCollection = new AddWindow(new GarbageCollectionAdd(rGarbageCollection));
            // The window has a fixed size of 1200 by 500 and opens centred on the screen.
            wGarbageCollection.SetStaticDimensions(1200, 500);
        wGarbageCollection.WindowStartupLocation = WindowStartupLocation.CenterScreen;

        // The window is opened with a title key.
        WindowsManager.OpenWindow(wGarbageCollection, "GarbageCollection.GarbageCollectionAdd.Title.Label");
    }

    public override void Open(GarbageCollectionDynaSearchItem searchItem, bool canEdit)
    {
        DynaWindow wGarbageCollection = null;
        // The control is built from the item's Id alone.
        var uGarbageCollection = new GarbageCollectionEdit(searchItem.Id);
        // canEdit only chooses the window type. An EditWindow or a ViewWindow wraps the same
        // control.
        if (canEdit)
            wGarbageCollection = new EditWindow(uGarbageCollection);
        else
            wGarbageCollection = new ViewWindow(uGarbageCollection);

        // Uses the same fixed 1200 by 500 size as Add.
        wGarbageCollection.SetStaticDimensions(1200, 500);
        wGarbageCollection.WindowStartupLocation = WindowStartupLocation.CenterScreen;

        WindowsManager.OpenWindow(wGarbageCollection, "GarbageCollection.GarbageCollectionEdit.Title.Label");
    }
    #endregion

    public override DynaSearchListWindow GetSearchListWindow()
    {
        // Setting DataContext to this binds the list control to this view model.
        var userControl = new GarbageCollectionsDynaSearchList()
        {
            DataContext = this
        };
        var wnd = new DynaSearchListWindow(userControl);

        return wnd;

    }

}
}
