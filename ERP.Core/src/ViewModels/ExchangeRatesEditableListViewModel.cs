using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ExchangeRates;
using ERP.Database;
using ERP.Database.Helpers;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ERP.Core.ViewModels
{
  /// <summary>
  /// Editable list of exchange rates; Add and Delete change only the in-memory list.
  /// </summary>
  public class ExchangeRatesEditableListViewModel : BaseEditableListViewModel<ExchangeRateModel, ExchangeRate>
    {
    private ERP.Core.Interfaces.DelegateCommand _sortCommand;
    public ERP.Core.Interfaces.DelegateCommand SortCommand
    {
      get
      {
        if (_sortCommand == null)
          _sortCommand = new ERP.Core.Interfaces.DelegateCommand(param => Sort(), param => CanSort());
        return _sortCommand;
      }
    }

    public bool CanSort()
    {
      return true;
    }

    /// <summary>
    /// Sorts only the rows already loaded, by date ascending, and does not query the database.
    /// </summary>
    public void Sort()
    {
      // Sorting by the Entity.Date property in ascending order
      var sortedModels = ModelsList.OrderBy(model => model.Entity.Date).ToList(); // Using LINQ's OrderBy method for sorting
      // The collection is cleared and refilled in place, so bindings to the same instance still
      // see the sorted order.
      ModelsList.Clear();
      foreach (var model in sortedModels)
        ModelsList.Add(model);

      // If you need to refresh the UI explicitly (if the underlying data source does not update automatically)
      CollectionViewSource.GetDefaultView(ModelsList).Refresh();

      // Notify UI of list change if not automatically handled
      NotifyPropertyChanged(nameof(ModelsList));
    }

    public ExchangeRatesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Criar o QueryBuilder
            var queryBuilder = new QueryBuilder<ExchangeRate>(DbSet, null, null, null, null);

            // Criar e adicionar os campos ordenáveis à lista
            var sortableFields = new List<SortableField<ExchangeRate>>
        {
            new SortableField<ExchangeRate>(entity => entity.Date, SortDirection.Ascending)
        };

            // Criar o sorter
            var sorter = new Sorter<ExchangeRate>(sortableFields);

            // Criar o paginator
            Paginator = new Paginator<ExchangeRate>(queryBuilder, 15, 7, sorter);

            BuildListAsync(ModelBuilder);
        }

    public override ExchangeRateModel ModelBuilder(ExchangeRate entity)
    {
      return new ExchangeRateModel(entity);
    }

        #region Command Methods

        public override void Add(object param)
        {
            ExchangeRate newEx = new ExchangeRate();
            // The new row gets today's date with the time set to midnight, e.g. 14:35 becomes
            // 00:00.
            newEx.Date=DateTime.Now.Date;
            ModelsList.Add(ModelBuilder(newEx));
            NotifyPropertyChanged(nameof(ModelsList));
        }

        /// <summary>
        /// A rate is edited in its row of the list; there is no screen to open.
        /// </summary>
        public override void Edit(ExchangeRateModel model)
        {
        }

        public override void Delete(ExchangeRateModel model)
        {
            // The row leaves the displayed list only; nothing is deleted from the database here.
            ModelsList.Remove(model);
            NotifyPropertyChanged(nameof(ModelsList));
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            var child = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ExchangeRatesEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            WindowsManager.OpenWindow(child, 
                "Views.MainWindow.Menu.Items.ExchangeRates.Text");
        }
        #endregion
    }
}
