/*
 * Lists Table records with name filtering, sorting and paging, and opens dialogs to add, edit or
 * delete a table. The constructor builds the paginator and loads the first list at once.
 * SetEntityNames fills each table's empty EntityName from the entity sets in the Entity Framework
 * conceptual model, saves through the shared context, and then shows the matching UPDATE
 * statements in a preview dialog bound to this view model through Query.
 */
using System;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.Tables;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using ERP.Core.UserControls.Dialogs;

namespace ERP.Core.ViewModels {

	public class TablesEditableListViewModel : BaseEditableListViewModel<TableModel, Table> {

		public TablesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate) {
			var queryBuilder = new QueryBuilder<Table>(DbSet);
			queryBuilder.DefaultWhereExpressions.Add(entity => true);

			var sorter = new Sorter<Table>(new() {
				new(entity => entity.Name, 1),
				new(entity => entity.EntityName),
				new(entity => entity.Description),
				new(entity => entity.NameResourceKey),
				new(entity => entity.DeletionModeId),
				new(entity => entity.IsVirtualized),
			});

			// The sorter goes in as a named argument; 15 and 7 are passed on to Paginator
			// unchanged.
			Paginator = new Paginator<Table>(queryBuilder, 15, 7, sorter: sorter);

			// The list loads as soon as the view model is built, so no Filter call is needed to
			// show the first page.
			BuildListAsync(ModelBuilder);
		}

		public override TableModel ModelBuilder(Table entity) => new(entity);

		public override void Add(object param) {
			// A fresh TableModel is passed, so the add dialog starts from an empty table.
			ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new TableAdd(this, new())));
		}

		public override void Edit(TableModel model) {
			ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new TableEdit(this, model)));
		}

		public override void Delete(TableModel model) {
			// Deletion only happens through TableDeleteViewModel after the user confirms in this
			// dialog.
			ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new TableDeleteViewModel(this, model) }));
		}

		public override void Filter() {
			Paginator.QueryBuilder.ResetDefaults();

			var defaultExpressions = new System.Collections.Generic.List<System.Linq.Expressions.Expression<Func<Table, bool>>>();
			Page page = null;

			if (!string.IsNullOrEmpty(FilterModel.MixedFilterString)) {

				var mixedFilters = FilterModel.MixedFilterString.Split(' ');
				foreach (var mixedFilter in mixedFilters) {
					// Each space-separated word adds its own Name.Contains predicate, and a new
					// filter text goes back to the first page.
					defaultExpressions.Add(entity => entity.Name.Contains(mixedFilter));
				}

				page = Page.FirstPage;
			}

			BuildListAsync(ModelBuilder, page, defaultExpressions);
		}

		public override void ChangePage(Page page) {
			BuildListAsync(ModelBuilder, page);
		}

		public override void Sort(Domain.Components.Sorter.SortableField<Table> sortableField) {
			Paginator.Sorter.SetSortableFieldsDirection(sortableField);
			BuildListAsync(ModelBuilder);
		}

		private DelegateCommand _setEntityNamesCommand;
		public DelegateCommand SetEntityNamesCommand {
			get {
				if (_setEntityNamesCommand == null) {
					// The command is created once and cached, and CanSetEntityName always allows
					// it to run.
					_setEntityNamesCommand = new(param => SetEntityNames(), param => CanSetEntityName());
				}
				return _setEntityNamesCommand;
			}
		}

		public bool CanSetEntityName() => true;
		public void SetEntityNames() {
			var queryString = "";
			foreach (var table in App.DatabaseContext.Tables) {
				// Only tables with no EntityName are changed, so running the command again leaves
				// already-set names alone.
				if (table.EntityName is null && EntityNames.ContainsKey(table.Name)) {
					// Tables whose Name is not an entity set name in the model are skipped.
					table.EntityName = EntityNames[table.Name];
					// The statement text only feeds the preview in Query; the actual change is
					// saved through the context below.
					queryString += $"UPDATE Tables SET EntityName = '{EntityNames[table.Name]}' WHERE Name = '{table.Name}'\n";
				}
			}
			App.DatabaseContext.SaveChanges();

			// The preview appears only when at least one table was changed.
			if (queryString != "") {
				Query = queryString;
				ShowDialog(new TableEntityNameQueryPreview() { DataContext = this });
			}
		}

		/// <summary>
		/// Rebuilt from the model metadata on every read, mapping entity set name to entity type
		/// name.
		/// </summary>
		public Dictionary<string, string> EntityNames {
			get {

				var objContext = (App.DatabaseContext as System.Data.Entity.Infrastructure.IObjectContextAdapter).ObjectContext;
				var metadata = objContext.MetadataWorkspace;

				var container = metadata.GetEntityContainer(objContext.DefaultContainerName, DataSpace.CSpace);
				// Reads the entity sets of the conceptual model (CSpace), not the store tables.
				var tables = container.BaseEntitySets.Where(meta => meta.BuiltInTypeKind == BuiltInTypeKind.EntitySet).ToList();
				var tableToEntityName = new System.Collections.Generic.Dictionary<string, string>();
				foreach (var table in tables) {
					// Takes the second dot-separated part of the type's full name; "A.Requirement"
					// gives "Requirement", and "A.B.C" gives "B".
					var entityBaseName = table.ElementType.FullName.Split('.')[1];
					// Dictionary.Add throws if two entity sets share a name.
					tableToEntityName.Add(table.Name, entityBaseName);
				}

				return tableToEntityName;
			}
		}

		/// <summary>
		/// Holds the generated UPDATE text for TableEntityNameQueryPreview, which binds to this
		/// view model.
		/// </summary>
		public string Query { get; set; }

	}

}
