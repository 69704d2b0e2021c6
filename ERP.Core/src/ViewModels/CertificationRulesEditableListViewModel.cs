/*
 * Shows certification rules as a paged, sortable, filterable list and opens the windows and
 * dialogs for adding, editing, deleting and undocking them. The constructor wires a filter view
 * model whose callback reruns Filter, builds a query over the rules with four related entities,
 * and attaches a sorter and a paginator. It then starts loading through BuildListAsync, with
 * ModelBuilder wrapping each entity. Add, Edit and Delete each pass this list view model to what
 * they create.
 */
using System;
using System.Collections.Generic;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CertificationRules;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
	public class CertificationRulesEditableListViewModel: BaseEditableListViewModel<ERP.Core.Models.CertificationRuleModel, ERP.Database.CertificationRule>
	{
		public CertificationRulesEditableListViewModel(Boolean shouldPaginate = true): base(shouldPaginate)
		{
			// The callback reruns this list's Filter each time the filter view model invokes it.
			FilterViewModel = new CertificationRulesFilterViewModel(delegate
			{
				Filter();
			});

			// These four relations go to the query builder as includable properties, and the
			// sorter reads their Description values.
			var includableProperties = new List<string>() { "TransactionType", "ProductGroup", "HolderDeposit", "Deposit" };
			var queryBuilder = new QueryBuilder<ERP.Database.CertificationRule>(DbContext.CertificationRules, null, null, null, includableProperties);
			// The default condition is true for every row, so no rule is excluded before the user
			// filters.
			queryBuilder.DefaultWhereExpressions.Add(entity => true);

			var sortableFields = new List<SortableField<ERP.Database.CertificationRule>>();
			// Credit group is the only field given an explicit ascending direction; the other four
			// use the SortableField default.
			sortableFields.Add(new SortableField<ERP.Database.CertificationRule>(entity => entity.CreditGroup, SortDirection.Ascending));
			sortableFields.Add(new SortableField<ERP.Database.CertificationRule>(entity => entity.TransactionType.Description));
			sortableFields.Add(new SortableField<ERP.Database.CertificationRule>(entity => entity.ProductGroup.Description));
			sortableFields.Add(new SortableField<ERP.Database.CertificationRule>(entity => entity.HolderDeposit.Description));
			sortableFields.Add(new SortableField<ERP.Database.CertificationRule>(entity => entity.Deposit.Description));
			var sorter = new Sorter<ERP.Database.CertificationRule>(sortableFields);

			Paginator = new Paginator<ERP.Database.CertificationRule>(queryBuilder, 15, 7, sorter);
			// ModelBuilder is passed as the conversion from each CertificationRule entity to its
			// CertificationRuleModel.
			BuildListAsync(ModelBuilder);
		}

		public override CertificationRuleModel ModelBuilder(CertificationRule entity)
		{
			return new CertificationRuleModel(entity);
		}

		public override void Add(Object param)
		{
			// A new, empty CertificationRule entity is wrapped in a model for the add form.
			var childWindow = new AddWindow(new CertificationRuleAdd(this, new CertificationRuleModel(new CertificationRule())), false)
			{
				SizeToContent = System.Windows.SizeToContent.Manual,
				MinWidth = 500,
				MinHeight = 300,
				Width = 500,
				Height = 300
			};

			WindowsManager.OpenWindow(childWindow, "CertificationRules.CertificationRuleAdd.Title.Label");
		}

		public override void Edit(CertificationRuleModel model)
		{
			// Only the entity Id is handed to the edit control, not the model shown in the list.
			var childWindow = new EditWindow(new CertificationRuleEdit(this, model.Entity.Id), false)
			{
				SizeToContent = System.Windows.SizeToContent.Manual,
				MinWidth = 500,
				MinHeight = 300,
				Width = 500,
				Height = 300
			};

			WindowsManager.OpenWindow(childWindow, "CertificationRules.CertificationRuleEdit.Title.Label");
		}

		public override void Delete(CertificationRuleModel model)
		{
			// The confirmation dialog gets a delete view model holding this list and the chosen
			// model, and it is shown with an empty title.
			var content = new ConfirmDeletionDialog()
			{
				DataContext = new CertificationRuleDeleteViewModel(this, model)
			};

			var contentPresenter = ContentPresenterTemplate.BuildContentPresenterTemplate(content);
			ShowDialog(contentPresenter, string.Empty);
		}

		public override void UndockEditableList(Object param)
		{
			base.UndockEditableList(param);

			var content = new CertificationRulesEditableList();
			var contentPresenter = ContentPresenterTemplate.BuildContentPresenterTemplate(content);

			var childWindow = new Child(contentPresenter)
			{
				WindowState = System.Windows.WindowState.Maximized,
				SizeToContent = System.Windows.SizeToContent.Manual,
			};

			WindowsManager.OpenWindow(childWindow, "Views.MainWindow.Menu.Items.CertificationRules.Text");
		}
	}
}
