/*
 * Holds an editable, paginated list of CONAI codification price records, loaded through a query
 * builder over DbSet and sorted by codification id. New rows are added to ModelsList in memory
 * with a date no earlier than the last row's date. Deleted rows are only removed from that list.
 * Each change raises a ModelsList notification so bound views refresh.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class ConaiCodificationPricesEditableListViewModel : BaseEditableListViewModel<ConaiCodificationPriceModel, ConaiCodificationPrice>
    {
        #region Constructors

        /// <summary>
        /// The query builder, sorter and Paginator must all exist before BuildList runs, because
        /// BuildList fills ModelsList through ModelBuilder.
        /// </summary>
        public ConaiCodificationPricesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            IQueryBuilder<ConaiCodificationPrice> queryBuilder = new QueryBuilder<ConaiCodificationPrice>(DbSet);

            Sorter<ConaiCodificationPrice> initialOrder = new Sorter<ConaiCodificationPrice>(new List<SortableField<ConaiCodificationPrice>>
            {
                new SortableField<ConaiCodificationPrice>(entity => entity.ConaiCodificationId, 1)
            });

            Paginator = new Paginator<ConaiCodificationPrice>(queryBuilder, 15, 7, initialOrder);

            BuildList(ModelBuilder);
        }
        #endregion

        #region Methods

        public override ConaiCodificationPriceModel ModelBuilder(ConaiCodificationPrice entity)
        {
            return new ConaiCodificationPriceModel(entity);
        }

        public override void Add(object param)
        {
            ConaiCodificationPrice entity = new ConaiCodificationPrice();
            ConaiCodificationPriceModel conaiCodificationPriceModel = new ConaiCodificationPriceModel(entity);

            if(ModelsList.Count != 0)
            {
                // The last row's date becomes the new row's lower bound, so dates never run
                // backwards in list order.
                conaiCodificationPriceModel.MinDate = ModelsList.Last().Entity.Date;

                // The date is the later of MinDate and now. With MinDate two days ahead it takes
                // MinDate; with MinDate last week it takes the current time.
                if(conaiCodificationPriceModel.MinDate > DateTime.Now)
                {
                    conaiCodificationPriceModel.Entity.Date = conaiCodificationPriceModel.MinDate;
                }
                else
                {
                    conaiCodificationPriceModel.Entity.Date = DateTime.Now;
                }
            }
            else
            {
                // An empty list gives no lower bound, so the current time is used.
                conaiCodificationPriceModel.Entity.Date = DateTime.Now;
            }

            ModelsList.Add(conaiCodificationPriceModel);

            NotifyPropertyChanged("ModelsList");
        }

        public override void Edit(ConaiCodificationPriceModel model)
        {
        }

        public override void Delete(ConaiCodificationPriceModel model)
        {
            // Only the in-memory list changes here. Nothing is removed from DbSet by this method.
            ModelsList.Remove(model);
            NotifyPropertyChanged("ModelsList");
        }

        public override void Filter()
        {
        }

        public override void ChangePage(Page page)
        {
        }

        public override void Sort(SortableField<ConaiCodificationPrice> sortableField)
        {
        }
        #endregion
    }
}
