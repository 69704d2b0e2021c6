/*
 * Lists rates in a paginated, sortable view and opens the add, edit, delete and undocked windows
 * for them. The constructor wires a RatesFilterViewModel that calls back into this list's Filter,
 * builds a query over DbContext.Rates, a sorter and the paginator, then starts loading.
 */
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Rates;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
	public class RatesEditableListViewModel : BaseEditableListViewModel<RateModel, Rate>
	{
		public RatesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
		{
			FilterViewModel = new RatesFilterViewModel(Filter);

			IQueryBuilder<Rate> queryBuilder = new QueryBuilder<Rate>(DbContext.Rates)
			{
				DefaultWhereExpressions = { entity => true }
			};

			List<SortableField<Rate>> fields = new List<SortableField<Rate>>();
			fields.Add(new SortableField<Rate>(entity => entity.Code, 0));
			fields.Add(new SortableField<Rate>(entity => entity.Description, 1));
			// RiskAmount is sorted as text, so 100 comes before 20.
			fields.Add(new SortableField<Rate>(entity => entity.RiskAmount.ToString(), 0));


			Sorter<Rate> sorter = new Sorter<Rate>(fields);

			Paginator = new Paginator<Rate>(queryBuilder, 15, 7, sorter);

			// This call is not awaited, so the constructor returns before the list has loaded.
			BuildListAsync(ModelBuilder);
		}

		public override RateModel ModelBuilder(Rate entity)
		{
			return new RateModel(entity);
		}

		public override void Add(object param)
		{
			WindowsManager.OpenWindow(new AddWindow(new RateAdd(this, new RateModel(new Rate()))), "Rates.RateAdd.Title.Label");
		}

		public override void Edit(RateModel model)
		{
			// Only the rate's id is passed to the edit view, not the model.
			WindowsManager.OpenWindow(new EditWindow(new RateEdit(this, model.Entity.Id)), "Rates.RateEdit.Title.Label");
		}

		public override void Delete(RateModel model)
		{
			// Deletion goes through the confirmation dialog, whose RateDeleteViewModel refilters
			// this list afterwards.
			ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
			{
				DataContext = new RateDeleteViewModel(this, model)
			}));
		}

		public override void UndockEditableList(object param)
		{
			base.UndockEditableList(param);

			// After the base undock step, a new RatesEditable list opens in its own maximized
			// child window with manual sizing.
			WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new RatesEditableList()))
			{
				WindowState = System.Windows.WindowState.Maximized,
				SizeToContent = System.Windows.SizeToContent.Manual
			},
			"Views.MainWindow.Menu.Items.Rates.Text");
		}
	}
}
