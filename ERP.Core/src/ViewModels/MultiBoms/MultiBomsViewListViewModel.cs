/*
 * Drives the multi-BOM list screen: it loads the list on construction, opens add, edit, view and
 * undocked windows through `WindowsManager`, and exposes two commands. Controls, commands and the
 * filter are created on first read and cached. The estimates builder command is enabled only in
 * beta builds, for a selected item whose status `BomStatusModel.CanOpenEstimate` accepts. It is
 * re-evaluated on every validation tick. The linked-products command queries qualifying assembly
 * rows, then saves extra component products for each row on a worker thread, showing a progress
 * dialog meanwhile.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Estimates;
using ERP.Core.UserControls.MultiBoms;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using Infralution.Localization.Wpf;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using system = System.Windows;
using Templates = ERP.Core.UserControls.ApplicationFunctionalities.Templates;

namespace ERP.Core.ViewModels.MultiBoms
{
   public class MultiBomsViewListViewModel : BaseViewListViewModel<MultiBomItem>
   {
      #region Fields

      private system.Controls.UserControl _editableListActions = null;
      public override system.Controls.UserControl EditableListActions
      {
         get
         {
            _editableListActions = _editableListActions ?? new MultiBomsEditableListActions();
            return _editableListActions;
         }
      }

      private DelegateCommand _openEstimatesBuilderCommand = null;
      public DelegateCommand OpenEstimatesBuilderCommand
      {
         get
         {
            // The parameter is cast with `as`, so a null or non-`MultiBomItem` parameter reaches
            // `CanOpenEstimatesBuilder` as null, and that returns false.
            _openEstimatesBuilderCommand = _openEstimatesBuilderCommand ?? new DelegateCommand(
               param => OpenEstimatesBuilder(param as MultiBomItem),
               param => CanOpenEstimatesBuilder(param as MultiBomItem));

            return _openEstimatesBuilderCommand;
         }
      }

      private DelegateCommand _generateLinkedProductsCommand = null;
      public DelegateCommand GenerateLinkedProductsCommand
      {
         get
         {
            _generateLinkedProductsCommand = _generateLinkedProductsCommand ?? new DelegateCommand(
               param => GenerateLinkedProducts(),
               param => CanGenerateLinkedProducts());

            return _generateLinkedProductsCommand;
         }
      }

      private bool CanGenerateLinkedProducts()
      {
         // Enabled only when the session's user id is 1; with no current session the id counts as
         // 0 and the command stays disabled.
         return (Domain.Components.SessionHandler.CurrentSession?.UserId ?? 0) == 1;
      }

      private async Task GenerateLinkedProducts()
      {
         var metroWindow = system.Application.Current.MainWindow as MetroWindow;
         // Empty title and message; the dialog only signals that work is running.
         var loader = await DialogManager.ShowProgressAsync(metroWindow, string.Empty, string.Empty);
         loader.SetIndeterminate();

         try
         {
            // Picks non-deleted assembly rows whose product has at least one non-deleted BOM and
            // has no `MultiBomAssemblyRowProductId` set yet.
            var multiBomAssemblies = await DbContext.MultiBomAssemblyRows.Where(x => x.IsDeleted == false &&
                                                                                x.Product.Boms.Any(y => y.IsDeleted == false) &&
                                                                                x.Product.MultiBomAssemblyRowProductId == null).ToListAsync();

            // The per-row saves run off the UI thread so the progress dialog stays responsive; the
            // query above still runs on the view model's shared `DbContext`.
            await Task.Run(() =>
            {
               foreach (var assembly in multiBomAssemblies)
               {
                  // Each assembly row gets its own context on the selected connection string,
                  // disposed after its save. Work for one row therefore does not share tracked
                  // entities with the others or with `DbContext`.
                  using (var databaseContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                  {
                     MultiBomModel._manageAndSaveAdditionalComponentsProducts(databaseContext, assembly);
                  }
               }
            });
         }
         catch (System.Exception ex)
         {
            // The first exception stops the loop; rows already processed keep their saved changes,
            // and only the message is shown.
            system.MessageBox.Show(ex.Message);
         }
         finally
         {
            // Closes the progress dialog whether or not the query or an assembly throws.
            await loader.CloseAsync();
         }
      }

      public MultiBomsViewFilterViewModel _multiBomsViewFilterViewModel = null;
      public override BaseViewFilterViewModel<MultiBomItem> FilterViewModel
      {
         get
         {
            // The filter calls back into `BuildList`, so applying it reloads this list.
            _multiBomsViewFilterViewModel = _multiBomsViewFilterViewModel ?? new MultiBomsViewFilterViewModel(() => BuildList());
            return _multiBomsViewFilterViewModel;
         }
      }

      #endregion

      #region Methods

      public override async Task OnValidationTickElapsed()
      {
         // Refreshes the enabled state of controls bound to the estimates command before the base
         // tick logic runs.
         OpenEstimatesBuilderCommand.RaiseCanExecuteChanged();

         await base.OnValidationTickElapsed();
      }

      #endregion
      #region Constructors

      public MultiBomsViewListViewModel()
      {
         BaseViewExportViewModel = new MultiBomsViewExportViewModel(ItemsCollection, _multiBomsViewFilterViewModel);

         // Fills the list as soon as the view model is created.
         BuildList();
      }

      #endregion

      #region Methods

      public override void Add(object param)
      {
         var mainMultiBom = new Database.MultiBom();

         // A fresh, unsaved `MultiBom` is wrapped in a model for the add form.
         var window = new Templates.Windows.AddWindow(new MultiBomAdd(null, new Models.MultiBomModel(mainMultiBom)))
         {
            WindowState = system.WindowState.Maximized,
            SizeToContent = system.SizeToContent.Manual
         };

         WindowsManager.OpenWindow(window, "MultiBoms.MultiBomAdd.Title.Label");
      }

      public override void Edit(MultiBomItem multiBomItem)
      {
         // Edit and View both load `MultiBomEdit` by id; they differ only in the window template
         // and the title resource key.
         var window = new Templates.Windows.EditWindow(new MultiBomEdit(null, multiBomItem.Id))
         {
            WindowState = system.WindowState.Maximized,
            SizeToContent = system.SizeToContent.Manual
         };

         WindowsManager.OpenWindow(window, "MultiBoms.MultiBomEdit.Title.Label");
      }

      public override void View(MultiBomItem multiBomItem)
      {
         var window = new Templates.Windows.ViewWindow(new MultiBomEdit(null, multiBomItem.Id))
         {
            WindowState = system.WindowState.Maximized,
            SizeToContent = system.SizeToContent.Manual
         };

         WindowsManager.OpenWindow(window, "MultiBoms.MultiBomView.Title.Label");
      }

      public override void Undock(object param)
      {
         // A new list control is built for the undocked window, so it has its own state rather
         // than sharing this instance.
         var content = new MultiBomsViewList();

         var contentPresenter = ContentPresenterTemplate.BuildContentPresenterTemplate(content);

         var child = new Templates.Windows.Child(contentPresenter)
         {
            WindowState = system.WindowState.Maximized,
            SizeToContent = system.SizeToContent.Manual
         };

         WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.MultiBoms.Text");
      }

      private bool CanOpenEstimatesBuilder(MultiBomItem bomItem)
      {
         // The beta flag is checked first; outside beta the item and its status are not looked at.
         if (Components.CustomizedCode.IsBeta == false)
         {
            return false;
         }

         return bomItem != null && BomStatusModel.CanOpenEstimate(bomItem.BomStatusId);
      }

      private void OpenEstimatesBuilder(MultiBomItem bomItem)
      {
         // The beta flag is checked again, so a direct call outside beta opens nothing even if the
         // command's check was skipped.
         if (Components.CustomizedCode.IsBeta == true)
         {
            // Components and assembly rows are eagerly loaded; the model is disposed once
            // `OpenWindow` returns, after the hub has received `model.Entity`.
            using (var model = new Models.MultiBomModel(bomItem.Id, DbContext, defaultIncludes: new List<string> { "MultiBomComponents", "MultiBomAssemblies.MultiBomAssemblyRows" }))
            {
               WindowsManager.OpenWindow(new Templates.Windows.Child(new MultiEstimateHub(model.Entity))
               {
                  SizeToContent = system.SizeToContent.Manual,
                  WindowState = system.WindowState.Maximized,
               }, $"{Properties.Resources.Entities_Estimate_Properties_Title_Label} {bomItem.Code}");
            }
         }
      }
      #endregion
   }
}
