/*
 * Shows table field metadata in a paged, sortable grid and opens add, edit and delete dialogs for
 * it. The constructor builds a query over the DbSet, registers the sortable columns with Name
 * ascending, sets up the paginator and starts loading. Filter turns a space-separated search
 * string into one where-expression per word and reloads from the first page. SetNameResourceKeys
 * walks every table's fields, assigns each a localization key found by matching key segments,
 * saves once and refreshes the view.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.TableFields;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Data;
using Resources = ERP.Domain.Components.Exporter.Resources;

namespace ERP.Core.ViewModels
{
    public class TableFieldsEditableListViewModel :
        BaseEditableListViewModel<TableFieldModel, TableField>
    {
        private DelegateCommand _setNameResourceKeysCommand;
        /// <summary>
        /// Created on first access and cached. Its can-execute check always returns true.
        /// </summary>
        public DelegateCommand SetNameResourceKeysCommand =>
            _setNameResourceKeysCommand ??= new DelegateCommand(
                param => SetNameResourceKeys(),
                param => CanSetNameResourceKeys()
            );
        public TableFieldsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            IQueryBuilder<TableField> queryBuilder = new QueryBuilder<TableField>(DbSet);
            // An always-true default condition, so an unfiltered query returns every row.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Only Name carries an explicit Ascending direction; the other columns use the
            // SortableField default.
            List<SortableField<TableField>> sortableFields = new()
            {
                new SortableField<TableField>(entity => entity.Name, SortDirection.Ascending),
                new SortableField<TableField>(entity => entity.NameResourceKey),
                new SortableField<TableField>(entity => entity.Table.Name),
                new SortableField<TableField>(entity => entity.Type),
                new SortableField<TableField>(entity => entity.EntityType),
                new SortableField<TableField>(entity => entity.IsPrimaryKey),
                new SortableField<TableField>(entity => entity.IsForeignKey),
                new SortableField<TableField>(entity => entity.ForeignKeyTable.Name),
                new SortableField<TableField>(entity => entity.NavigationPropertyValue),
                new SortableField<TableField>(entity => entity.isNullable),
                new SortableField<TableField>(entity => entity.isDisplayValue),
                new SortableField<TableField>(entity => entity.DisplayValueIndex),
                new SortableField<TableField>(entity => entity.IsVirtualized),
                new SortableField<TableField>(entity => entity.AllowsDefaultValue),
                new SortableField<TableField>(entity => entity.IsRelationDeleteCascade)
            };
            Sorter<TableField> sorter = new Sorter<TableField>(sortableFields);

            Paginator = new Paginator<TableField>(queryBuilder, 15, 7, sorter);
            BuildListAsync(ModelBuilder);
        }

        public override TableFieldModel ModelBuilder(TableField entity)
        {
            return new TableFieldModel(entity);
        }

        public override void Add(object param)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new TableFieldAdd(this, new TableFieldModel())), string.Empty);
        }

        public override void Edit(TableFieldModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new TableFieldEdit(this, model)), string.Empty);
        }

        public override void Delete(TableFieldModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new TableFieldDeleteViewModel(this, model) }), string.Empty);
        }

        public override void Filter()
        {
            // Reset runs before the new expressions are built, so each Filter call starts from the
            // builder defaults rather than from the last search.
            Paginator.QueryBuilder.ResetDefaults();
            List<System.Linq.Expressions.Expression<Func<TableField, bool>>> whereExpressions = new();

            // Stays null when the search string is empty. Only a non-empty search forces a jump to
            // the first page.
            Page ShowFirstPage = null;
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Splits on single spaces, so "abc  def" yields an empty entry between the two
                // words.
                string[] mixedFilters = FilterModel.MixedFilterString.Split(' ');
                foreach (string mixedFilter in mixedFilters)
                {
                    // A word matches when any listed column contains it. For example, "Customer
                    // Id" adds two expressions, one for "Customer" and one for "Id".
                    // DisplayValueIndex is compared through its text form.
                    System.Linq.Expressions.Expression<Func<TableField, bool>> whereExpression = entity =>
                        entity.Name.Contains(mixedFilter) ||
                        entity.NameResourceKey.Contains(mixedFilter) ||
                        entity.Table.Name.Contains(mixedFilter) ||
                        entity.Type.Contains(mixedFilter) ||
                        entity.EntityType.Contains(mixedFilter) ||
                        entity.ForeignKeyTable.Name.Contains(mixedFilter) ||
                        entity.NavigationPropertyValue.Contains(mixedFilter) ||
                        entity.DisplayValueIndex.ToString().Contains(mixedFilter)
                        ;
                    whereExpressions.Add(whereExpression);
                }
                ShowFirstPage = Page.FirstPage;
            }

            BuildListAsync(ModelBuilder, ShowFirstPage, whereExpressions);
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }
        public override void Sort(SortableField<TableField> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }
        /// <summary>
        /// Always true, so the command is always enabled.
        /// </summary>
        public bool CanSetNameResourceKeys()
        {
            return true;
        }

        public void SetNameResourceKeys()
        {
            // Maps each table name to a map from field name to the assigned key. Add throws on a
            // duplicate table name or a duplicate field name within a table.
            Dictionary<string, Dictionary<string, string>> dict = new Dictionary<string, Dictionary<string, string>>();
            DbSet<Table> tables = App.DatabaseContext.Tables;
            // Counts the fields of the current table and is reset to zero after each table. It is
            // compared with dictField.Count below.
            int countValid = 0;
            // Wraps the core resource manager. Its ResourceMangers list is searched in order.
            Resources rm = new(Core.Properties.Resources.ResourceManager);
            foreach (var table in tables)
            {
                Dictionary<string, string> dictField = new Dictionary<string, string>();
                CultureInfo currentCulture = Infralution.Localization.Wpf.CultureManager.UICulture;

                foreach (var field in table.TableFields)
                {
                    countValid++;
                    // Name1, Name2 and Name3 get fixed customer keys and skip the resource lookup
                    // entirely.
                    if (field.Name == "Name1")
                    {
                        dictField.Add(field.Name, "Entities.Customer.Properties.ExtendedBusinessName.Label");
                        field.NameResourceKey = "Entities.Customer.Properties.ExtendedBusinessName.Label";
                        continue;
                    }
                    if (field.Name == "Name2")
                    {
                        dictField.Add(field.Name, "Entities.Customer.Properties.ExtendedBusinessName2.Label");
                        field.NameResourceKey = "Entities.Customer.Properties.ExtendedBusinessName2.Label";
                        continue;
                    }
                    if (field.Name == "Name3")
                    {
                        dictField.Add(field.Name, "Entities.Customer.Properties.BusinessName.Label");
                        field.NameResourceKey = "Entities.Customer.Properties.BusinessName.Label";
                        continue;
                    }
                    // The first resource manager that yields a match wins, and break stops the
                    // search there.
                    foreach (var resource in rm.ResourceMangers)
                    {
                        // First pass: the key needs more than four dot segments, the second must
                        // equal the table's EntityName (null compares as empty) and the fourth
                        // must equal the field name. For example,
                        // "Entities.Customer.Properties.Name.Label" has five segments and matches
                        // field Name of a table whose EntityName is Customer.
                        var nameResource = resource.GetResourceSet(currentCulture,
    true, true).OfType<System.Collections.DictionaryEntry>()
    .FirstOrDefault(e => e.Key.ToString().Split('.').Count() > 4 && 
        e.Key.ToString().Split('.')[1] == (table.EntityName ?? "")  && 
        e.Key.ToString().Split('.')[3] == field.Name);

                        // A default DictionaryEntry has a null Key, which is how "not found" is
                        // detected.
                        if (nameResource.Key == null)
                        {
                            // Second pass drops the entity condition, so it accepts any entity's
                            // key for a field of the same name.
                            nameResource = resource.GetResourceSet(currentCulture,
    true, true).OfType<System.Collections.DictionaryEntry>()
    .FirstOrDefault(e => e.Key.ToString().Split('.').Count() > 4 && 
        e.Key.ToString().Split('.')[3] == field.Name);

                            if (nameResource.Key == null)
                            {
                                // Third pass removes every "Id" substring from the name.
                                // "CustomerId" becomes "Customer", and "IdentityId" becomes
                                // "entity".
                                nameResource = resource.GetResourceSet(currentCulture,
    true, true).OfType<System.Collections.DictionaryEntry>()
    .FirstOrDefault(e => e.Key.ToString().Split('.').Count() > 4 && 
        e.Key.ToString().Split('.')[3] == field.Name.Replace("Id", ""));
                            }
                        }
                        
                        if (nameResource.Key != null)
                        {
                            dictField.Add(field.Name, nameResource.Key.ToString());
                            field.NameResourceKey = nameResource.Key.ToString();
                            break;
                        }
                    }

                    // When no key was added for this field, countValid is one ahead of the map.
                    // For example, on the third field with no match, countValid is 3 and the count
                    // is 2, so an empty entry is added. The field's NameResourceKey is left
                    // unchanged in that case.
                    if (countValid != dictField.Count)
                    {
                        dictField.Add(field.Name, "");
                    }
                }
                countValid = 0;
                dict.Add(table.Name, dictField);
            }

            // One SaveChanges persists every NameResourceKey assignment made above.
            App.DatabaseContext.SaveChanges();

            // Refreshes the default view over the existing ModelsList; it does not re-query the
            // database.
            CollectionViewSource.GetDefaultView(this.ModelsList).Refresh();
        }
    }
}
