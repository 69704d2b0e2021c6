/*
 * Lists user counters from the UsersCounters set in pages of 15 rows with 7 page links, and builds
 * the first page in the constructor. Add, Edit, Filter, ChangePage and Sort are overridden with
 * empty bodies, so deletion is the only action here that opens anything. The pallet-services combo
 * box view model is assigned from outside and is read only in the culture-change handler.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Users;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Windows;
using Page = ERP.Domain.Components.Paginator.Page;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Paged list of user counters, 15 per page, sorted by user Id under the user-name column.
    /// </summary>
    public class UsersCountersEditableListViewModel : BaseEditableListViewModel<UserCounterModel, UserCounter>
    {
        #region Accessors

        /// <summary>
        /// Set from outside; this class only reads it, when the culture changes.
        /// </summary>
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> PalletServicesComboBoxViewModel { get; set; }

        #endregion

        #region Constructors

        public UsersCountersEditableListViewModel(bool shouldPaginate = true): base(shouldPaginate)
        {
            IQueryBuilder<UserCounter> queryBuilder = new QueryBuilder<UserCounter>(DbContext.UsersCounters);
            // The always-true condition makes the unfiltered query return every counter.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            
            // A single sortable field, built without an index argument.
            List<SortableField<UserCounter>> sortableFields = new List<SortableField<UserCounter>>
            {
                new SortableField<UserCounter>(entity => entity.UserId)
            };

            Sorter<UserCounter> sorter = new Sorter<UserCounter>(sortableFields);

            // The paginator runs the query builder through the sorter and serves 15 rows per page
            // with 7 page links.
            Paginator = new Paginator<UserCounter>(queryBuilder, 15, 7, sorter);
            
            // This list is built synchronously, unlike the other lists, which use BuildListAsync.
            BuildList(ModelBuilder);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each entity is wrapped in its own UserCounterModel.
        /// </summary>
        public override UserCounterModel ModelBuilder(UserCounter entity) => new UserCounterModel(entity);

        /// <summary>
        /// Adding and editing are overridden with no body, so these actions open no window from
        /// this list.
        /// </summary>
        public override void Add(object param)
        {
         
        }

        public override void Edit(UserCounterModel model)
        {
          
        }

        public override void Delete(UserCounterModel model)
        {
            // The confirmation dialog has an empty title; its view model gets this list and the
            // chosen row's model.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
            {
                DataContext = new UserCounterDeleteViewModel(this, model)
            }), string.Empty);
        }

        /// <summary>
        /// Filtering, paging and sorting are all overridden with no body, so none of them rebuilds
        /// the list after construction.
        /// </summary>
        public override void Filter()
        {

        }

        public override void ChangePage(Page page)
        {
           
        }

        public override void Sort(SortableField<UserCounter> sortableField)
        {
         
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            // When the culture changes, each pallet-service item is told to refresh its Translated
            // text. This requires PalletServicesComboBoxViewModel to be set beforehand.
            foreach (ComboBoxItemModel comboBoxItemModel in PalletServicesComboBoxViewModel.ModelsList)
            {
                comboBoxItemModel.NotifyPropertyChanged(nameof(ComboBoxItemModel.Translated));
            }
        }

        #endregion
    }
}
