/*
 * Drives the paged, editable list of vehicle types over the context's VehicleTypes set. A filter
 * view model calls back into Filter. The query has a default condition that keeps every row.
 * Description starts sorted ascending, while Code and AvailableM3 start with no direction until
 * the user sorts by them. Add and edit open separate windows that receive this list. Delete asks
 * for confirmation through a dialog. Page changes and sorting rebuild the list through the same
 * paginator.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.VehicleTypes;
using ERP.Database;
using ERP.Database.Helpers;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Meziantou.Framework.Win32;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels
{
  public class VehicleTypesEditableListViewModel : BaseEditableListViewModel<VehicleTypeModel, VehicleType>
  {
    public VehicleTypesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
    {
      // The callback lets the filter panel re-run Filter on this list.
      FilterViewModel = new VehicleTypesFilterViewModel(() => Filter());

      // Criar o QueryBuilder
      var queryBuilder = new QueryBuilder<VehicleType>(DbContext.VehicleTypes, null, null, null, null);

      #region Default Filters

      // A condition every vehicle type meets, so the default query returns all rows.
      queryBuilder.DefaultWhereExpressions.Add(entity => true);

      #endregion

      // Criar e adicionar os campos ordenáveis à lista
      var sortableFields = new List<SortableField<VehicleType>>
        {
            new SortableField<VehicleType>(entity => entity.Code, SortDirection.None),
            new SortableField<VehicleType>(entity => entity.Description, SortDirection.Ascending),
            new SortableField<VehicleType>(entity => entity.AvailableM3, SortDirection.None)
        };

      // Criar o sorter
      var sorter = new Sorter<VehicleType>(sortableFields);

      // Criar o paginator
      Paginator = new Paginator<VehicleType>(queryBuilder, 15, 7, sorter);

      // Loads the list once the paginator exists.
      BuildListAsync(ModelBuilder);
    }

    public override VehicleTypeModel ModelBuilder(VehicleType entity)
    {
      // Each loaded entity is wrapped in a model for the list rows.
      return new VehicleTypeModel(entity);
    }

    #region Command Methods

    public override void Add(object param)
    {
      // A fresh, empty VehicleType is wrapped in a model and handed with this list to the add
      // screen.
      WindowsManager.OpenWindow(new AddWindow(new UserControls.VehicleTypes.VehicleTypeAdd(this, new VehicleTypeModel(new VehicleType())), false), "VehicleTypes.VehicleTypeAdd.Title.Label");
    }

    public override void Edit(VehicleTypeModel model)
    {
      // Only the entity id is passed; the edit view model loads its own copy of the type with
      // capacities included.
      WindowsManager.OpenWindow(new EditWindow(new UserControls.VehicleTypes.VehicleTypeEdit(this, model.Entity.Id), false), "VehicleTypes.VehicleTypeEdit.Title.Label");
    }

    public override void Delete(VehicleTypeModel model)
    {
      // Deletion waits for the user to confirm in a dialog whose view model holds this list and
      // the chosen type.
      var dialogContent = new ConfirmDeletionDialog
      {
        DataContext = new VehicleTypeDeleteViewModel(this, model)
      };

      ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(dialogContent));
    }

    public override void UndockEditableList(object param)
    {
      // Base handling runs first, then a new maximized child window hosts a fresh
      // VehicleTypesEditableList view.
      base.UndockEditableList(param);
      var child = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new VehicleTypesEditableList()))
      {
        WindowState = WindowState.Maximized,
        SizeToContent = SizeToContent.Manual
      };
      WindowsManager.OpenWindow(child, 
        "Views.MainWindow.Menu.Items.VehicleTypes.Text");
    }

    public override void ChangePage(ERP.Domain.Components.Paginator.Page page)
    {
      // Rebuilds the list for the requested page with the current sort.
      BuildListAsync(ModelBuilder, page);
    }

    public override void Sort(SortableField<VehicleType> sortableField)
    {
      // The clicked field's direction is set on the paginator's sorter, then the list is rebuilt
      // without a page argument.
      Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
      BuildListAsync(ModelBuilder);
    }
    #endregion
  }
}
