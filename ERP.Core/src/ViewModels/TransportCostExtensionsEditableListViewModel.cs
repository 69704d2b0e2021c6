/*
 * Lists and manages the extensions that belong to one transport cost. The constructor builds a
 * paginator over TransportCostExtensionModel.DbSet, filtered to this cost's Id and sorted by City
 * and then TransportCost. CanAdd reports whether the cost's province still has a city that no
 * listed extension uses. Delete opens a confirmation dialog whose view model points back to this
 * list, and Sort changes a field's direction and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class TransportCostExtensionsEditableListViewModel : BaseEditableListViewModel<TransportCostExtensionModel, TransportCostExtension>
    {
        public TransportCostModel TransportCostModel { get; set; }

        #region Constructors

        /// <summary>
        /// The paginator pages 15 rows at a time, first sorted by City, over the extensions of
        /// this transport cost.
        /// </summary>
        public TransportCostExtensionsEditableListViewModel(TransportCostModel transportCostModel, bool shouldPaginate = true) : base(shouldPaginate)
        {
            TransportCostModel = transportCostModel;
            // The filter captures this int rather than the model, so it stays fixed even if
            // TransportCostModel is later replaced.
            int transportCostId = transportCostModel.Entity.Id;
            QueryBuilder<TransportCostExtension> queryBuilder = new QueryBuilder<TransportCostExtension>(TransportCostExtensionModel.DbSet, new List<Expression<Func<TransportCostExtension, bool>>>() { entity => entity.TransportCostId == transportCostId });
            List<SortableField<TransportCostExtension>> sortableFields = new List<SortableField<TransportCostExtension>>()
            {
                new SortableField<TransportCostExtension>(entity => entity.City, 1),
                new SortableField<TransportCostExtension>(entity => entity.TransportCost)
            };
            Sorter<TransportCostExtension> sorter = new Sorter<TransportCostExtension>(sortableFields);
            Paginator = new Paginator<TransportCostExtension>(queryBuilder, 15, 7, sorter);
        }

        #endregion

        #region Methods

        public override TransportCostExtensionModel ModelBuilder(TransportCostExtension entity)
        {
            return new TransportCostExtensionModel(entity);
        }

        public bool CanAdd()
        {
            // Le città per provincia associata al costo di trasporto corrente
           var citiesOfProvince = App.DatabaseContext.Cities.Where(x => x.ProvinceId == TransportCostModel.Entity.ProvinceId).ToList();

           // Le città già presenti nei costi di trasporto
            List<City> cities = new List<City>();
            foreach (TransportCostExtensionModel transportCostExtensionModel in ModelsList)
            {
                cities.Add(transportCostExtensionModel.Entity.City);
            }
            
            // Except compares City objects by their default equality. Example: the province has
            // cities A, B and C and the rows use A and B, so C is left and the result is true. If
            // all three are used, or the province has no cities, the result is false.
            if (citiesOfProvince.Except(cities).Count() != 0)
            {
                return true;
            }
            
            return false;
        }

        public override void Add(object param)
        {
        }

        public override void Edit(TransportCostExtensionModel model)
        {
        }

        public override void Delete(TransportCostExtensionModel model)
        {
            // The delete view model gets this list so it can act on it after the deletion; the
            // dialog title is empty.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new TransportCostExtensionDeleteViewModel(this, model) }), string.Empty);
        }

        public override void Filter()
        {

        }

        public override void ChangePage(Page page)
        {

        }

        public override void Sort(SortableField<TransportCostExtension> sortableField)
        {
            // The chosen field's direction is set on the sorter, then the list is rebuilt with
            // ModelBuilder so the new order is shown.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }

        #endregion
    }
}
