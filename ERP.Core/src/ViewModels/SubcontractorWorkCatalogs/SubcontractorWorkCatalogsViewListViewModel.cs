/*
 * List of subcontractor work catalogs, built once in the constructor and again when the filter
 * runs or an add window closes. Add, edit and view open 1000 by 600 windows, and an edit refreshes
 * only the edited row when it closes. Export flattens the adjustment items of every listed catalog
 * into one modal export window.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SubcontractorWorkCatalogs;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels.SubcontractorWorkCatalogs
{
  public class SubcontractorWorkCatalogsViewListViewModel : BaseViewListViewModel<SubcontractorWorkCatalogItem>
  {
    public SubcontractorWorkCatalogsViewListViewModel()
    {
      BuildList();
    }

    private SubcontractorWorkCatalogsViewFilterViewModel _SubcontractorWorkCatalogsViewFilterViewModel;
    public override BaseViewFilterViewModel<SubcontractorWorkCatalogItem> FilterViewModel
    {
      get
      {
        // BuildList is the filter callback, so applying the filter rebuilds this list.
        _SubcontractorWorkCatalogsViewFilterViewModel ??= new SubcontractorWorkCatalogsViewFilterViewModel(BuildList);
        return _SubcontractorWorkCatalogsViewFilterViewModel;
      }
    }
    public override void Add(object param)
    {

      // Passes null as the first argument and a new empty catalog. Closing the window rebuilds the
      // whole list so the new row appears.
      AddWindow addWindow = new(new SubcontractorWorkCatalogAdd(null, new SubcontractorWorkCatalogModel(new Database.SubcontractorWorkCatalog())));
      addWindow.SetStaticDimensions(1000, 600);
      WindowsManager.OpenWindow(addWindow,
        "SubcontractorWorkCatalog.SubcontractorWorkCatalogAdd.Title.Label",
        () =>
        {
          BuildList();
        });
    }

    public override void Edit(SubcontractorWorkCatalogItem viewItem)
    {
      // Opens the catalog by Id, and on close refreshes only that row instead of rebuilding the
      // list.
      EditWindow viewWindow = new(new SubcontractorWorkCatalogEdit(null, viewItem.Id));
      viewWindow.SetStaticDimensions(1000, 600);
      WindowsManager.OpenWindow(viewWindow,
        "SubcontractorWorkCatalog.SubcontractorWorkCatalogEdit.Title.Label",
        () =>
        {
          RefreshItem(viewItem);
        });
    }

    public override void View(SubcontractorWorkCatalogItem viewItem)
    {
      // Uses the same control inside a ViewWindow with no close callback, so nothing refreshes
      // afterwards.
      ViewWindow viewWindow = new(new SubcontractorWorkCatalogEdit(null, viewItem.Id));
      viewWindow.SetStaticDimensions(1000, 600);
      WindowsManager.OpenWindow(viewWindow, "SubcontractorWorkCatalog.SubcontractorWorkCatalogView.Title.Label");
    }

    public override void Export()
    {
      // Example: two listed catalogs with 2 and 3 adjustments give 5 export rows.
      SubcontractorWorkCatalogsViewExportViewModel exportViewModel = new SubcontractorWorkCatalogsViewExportViewModel(
        new System.Collections.ObjectModel.ObservableCollection<SubcontractorWorkCatalogAdjustmentItem>(
         ItemsCollection.SelectMany(x => x.SubcontractorWorkCatalogAdjustmentItems).ToList()))
      {
        // PageLimit equals the flattened row count, which is computed by enumerating the items a
        // second time.
        PageLimit = ItemsCollection.SelectMany(x => x.SubcontractorWorkCatalogAdjustmentItems).Count()
      };

      BaseViewExportWindow window = new(exportViewModel);

      WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
    }
  }
}
