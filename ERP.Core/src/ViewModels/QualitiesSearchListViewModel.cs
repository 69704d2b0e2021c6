/*
 * Provides the searchable, paged list of quality records. InitializeViewModel wires a filter view
 * model whose callback re-runs Filter, a query over DbContext.Qualities that loads the related
 * flute and liner records, a sorter, and a Paginator that combines query and sorter. ModelBuilder
 * wraps each loaded entity in a QualityModel for display. Sort flips the direction of the chosen
 * field and rebuilds the list. View and Edit open windows built by QualitiesViewListViewModel from
 * the entity's Type and Id.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Qualities;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class QualitiesSearchListViewModel : BaseSearchListViewModel<QualityModel, Quality>
    {
        #region Properties declaration

        /// <summary>
        /// Backing field for CompareQualityModel. The setter raises PropertyChanged on every
        /// assignment, even when the new value is the same as the old one.
        /// </summary>
        private QualityModel _compareQualityModel;

        public QualityModel CompareQualityModel
        {
            get => _compareQualityModel;
            set
            {
                _compareQualityModel = value;
                NotifyPropertyChanged(nameof(CompareQualityModel));
            }
        }
        #endregion

        /// <summary>
        /// A new list is built on every read, so callers cannot change a shared instance.
        /// </summary>
        public override List<string> MenuItems => new List<string> { "ERP.Core.UserControls.QualitiesView.QualitiesViewList" };


        #region Class constructors
        public QualitiesSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow) { }
        public QualitiesSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow) { }
        #endregion

        #region Class destructors
        #endregion

        #region Function and methods
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The filter view model calls back into Filter, so any change to the filter criteria
            // reloads the list.
            FilterViewModel = new QualitiesFilterViewModel(() =>
            {
                Filter();
            });

            // Names of navigation properties passed to the query builder as includes. They match
            // the navigation properties that the sort keys below read through, such as
            // FluteDefinition.Code and Outerliner.Code.
            List<string> inclusiveProperties = new List<string>
            {
                "FluteDefinition"
                ,"Outerliner"
                ,"Flute1"
                ,"Innerliner1"
                ,"Flute2"
                ,"Innerliner2"
                ,"Flute3"
                ,"Innerliner3"
            };

            QueryBuilder<Quality> queryBuilder = new QueryBuilder<Quality>(DbContext.Qualities, includes: inclusiveProperties);
            // This predicate is always true, so by default no quality row is excluded. Filtering
            // comes only from the filter view model.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);


            // Code is the only field created with an explicit direction (1). The other fields,
            // including Description, which appears twice, are created without one.
            List<SortableField<Quality>> sortableFields = new List<SortableField<Quality>>
                {
                    new SortableField<Quality>(
                            entity => entity.Code,
                            direction: 1),
                    new SortableField<Quality>(
                            entity => entity.Description),
                    new SortableField<Quality>(
                            entity => entity.Description),
                    new SortableField<Quality>(
                            entity => entity.FluteDefinition.Code),
                    new SortableField<Quality>(
                            entity => entity.Outerliner.Code),
                    new SortableField<Quality>(
                            entity => entity.Flute1.Code),
                    new SortableField<Quality>(
                            entity => entity.Innerliner1.Code),
                    new SortableField<Quality>(
                            entity => entity.Flute2.Code),
                    new SortableField<Quality>(
                            entity => entity.Innerliner2.Code),
                    new SortableField<Quality>(
                            entity => entity.Flute3.Code),
                    new SortableField<Quality>(
                            entity => entity.Innerliner3.Code),
                    new SortableField<Quality>(
                            entity => entity.IsWaterproof),
                };
            var sorter = new Sorter<Quality>(sortableFields);

            // Paging, sorting and querying all go through this Paginator. Sort below reaches the
            // sorter through Paginator.Sorter, so InitializeViewModel must run before Sort.
            Paginator = new Paginator<Quality>(queryBuilder, sorter: sorter);
        }

        /// <summary>
        /// Used as the per-row converter when the list is built, including by the BuildListAsync
        /// call in Sort.
        /// </summary>
        public override QualityModel ModelBuilder(Quality entity)
        {
            return new QualityModel(entity);
        }



        /// <summary>
        /// The search window hosts a QualitiesSearchList control whose DataContext is this view
        /// model, so the control binds directly to its members.
        /// </summary>
        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new QualitiesSearchList { DataContext = this });
        }
        #endregion

        #region Event and events methods
        #endregion

        #region Disposing

        /// <summary>
        /// Set on the first Dispose call. It is not read anywhere else in this class.
        /// </summary>
        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            // The base disposal runs on every call, before the flag is checked.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// Passing true makes the sorter toggle this field's current direction. The list is then
        /// rebuilt from the first call to ModelBuilder. The returned task is not awaited, so Sort
        /// returns before the rebuild completes.
        /// </summary>
        public override void Sort(SortableField<Quality> sortableField)
        {

            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true); // Alterna o sentindo da ordernação

            BuildListAsync(ModelBuilder);
        }


        public override void View(QualityModel model)
        {
            // The window comes from a static factory keyed by the entity's Type and Id. The title
            // is given as a resource key rather than as literal text.
            WindowsManager.OpenWindow(QualitiesView.QualitiesViewListViewModel.GetViewWindow(model.Entity.Type, model.Entity.Id), "Qualities.QualityView.Title.Label");
        }

        public override void Edit(QualityModel model)
        {
            // Works like View, but asks the factory for the edit window instead.
            WindowsManager.OpenWindow(QualitiesView.QualitiesViewListViewModel.GetEditWindow(model.Entity.Type, model.Entity.Id), "Qualities.QualityEdit.Title.Label");
        }
        #endregion
    }

}
