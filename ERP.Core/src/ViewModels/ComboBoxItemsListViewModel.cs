/*
 * Loads the items of one named combo box from the shared database context and exposes them as an
 * observable list for binding. The constructor fixes the query to items whose combo box
 * description equals Type, sorted ascending by the property path in sortPropertyPath, then builds
 * the list at once. Each list-building overload runs that stored query synchronously, wraps each
 * entity in a ComboBoxItemModel and replaces ModelsList with a new collection, raising its change.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Queries;
using System;
using System.Collections.Generic;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Utilities;
using System.Linq.Expressions;
using ERP.Domain.Interfaces.Queries;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Domain.Utilities.Reflection;

namespace ERP.Core.ViewModels
{
    public class ComboBoxItemsListViewModel : BaseViewModel, IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem>, IListViewModel<ComboBoxItemModel, ComboBoxItem>
    {
        public ObservableCollection<ComboBoxItemModel> ModelsList { get; set; }
        public string Type { get; set; }
        public string SortPropertyPath { get; set; }
        public IQueryBuilder<ComboBoxItem> QueryBuilder { get; set; }
        public ComboBoxItemModel SelectedModel { get; set; }

        public ComboBoxItemsListViewModel(string type, string sortPropertyPath = "Name") : base(true)
        {
            Type = type;
            SortPropertyPath = sortPropertyPath;

            QueryBuilder = new QueryBuilder<ComboBoxItem>(App.DatabaseContext.ComboBoxItems);
            QueryBuilder.DefaultWhereExpressions.Add(entity => entity.ComboBox.Description == Type);
            // The path string is turned into a member-access expression here, so the default
            // "Name" sorts by the item's Name property.
            QueryBuilder.DefaultOrderAscExpressions.Add(IQueryableExtensions.BuildMemberAccessExpression<ComboBoxItem, object>(SortPropertyPath));

            BuildList(ModelBuilder);
        }

        public ComboBoxItemModel ModelBuilder(ComboBoxItem entity) => new ComboBoxItemModel(entity);

        public void BuildListAsync(Func<ComboBoxItem, ComboBoxItemModel> onResult, List<Expression<Func<ComboBoxItem, bool>>> whereExpressions = null, List<Expression<Func<ComboBoxItem, object>>> orderAscExpressions = null, List<Expression<Func<ComboBoxItem, object>>> orderDescExpressions = null)
        {
            // A new collection is assigned rather than clearing the old one, so bindings see it
            // only through the notification below.
            ModelsList = new ObservableCollection<ComboBoxItemModel>();
            foreach (ComboBoxItem item in QueryBuilder.Query)
            {
                ModelsList.Add(new ComboBoxItemModel(item));
            }

            NotifyPropertyChanged(nameof(ModelsList));
        }
        public void BuildList(Func<ComboBoxItem, ComboBoxItemModel> onResult, List<Expression<Func<ComboBoxItem, bool>>> whereExpressions = null, List<Expression<Func<ComboBoxItem, object>>> orderAscExpressions = null, List<Expression<Func<ComboBoxItem, object>>> orderDescExpressions = null)
        {
            ModelsList = new ObservableCollection<ComboBoxItemModel>();
            foreach (ComboBoxItem item in QueryBuilder.Query)
            {
                ModelsList.Add(new ComboBoxItemModel(item));
            }

            NotifyPropertyChanged(nameof(ModelsList));
        }
        /// <summary>
        /// The overloads without filter arguments pass nulls to the full versions.
        /// </summary>
        public void BuildListAsync(Func<ComboBoxItem, ComboBoxItemModel> onResult)
        {
            BuildListAsync(onResult, null, null, null);
        }

        public void BuildList(Func<ComboBoxItem, ComboBoxItemModel> onResult)
        {
            BuildList(onResult, null, null, null);
        }

        /// <summary>
        /// The override has an empty body, so a culture change triggers nothing in this view model.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object taget, PropertyChangedEventArgs args)
        {
        }
    }
}
