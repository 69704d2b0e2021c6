/*
 * Lists the top-level commission adjustments of one sales agent. The constructor builds a query
 * that keeps rows without a FatherSalesAgentCommissionAdjustmentId and with the agent's
 * SalesAgentId, attaches a sorter on Id and a Paginator, and loads the models once through
 * BuildList. Loaded entities that lack a Customer or ProductCategory are reloaded from the shared
 * context. Filter, ChangePage, Sort and the culture handler are empty, so the list keeps what was
 * loaded at construction.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    public class SalesAgentCommissionAdjustmentsViewListViewModel : BaseViewListViewModel<SalesAgentCommissionAdjustmentModel, SalesAgentCommissionAdjustment>
    {
        #region Properties
        private SalesAgent _salesAgent;
        public SalesAgent SalesAgent
        {
            get { return _salesAgent; }
            set
            {
                _salesAgent = value;
                NotifyPropertyChanged("SalesAgent");
            }
        }

        private ObservableCollection<SalesAgentCommissionAdjustment> _SalesAgentCommissionAdjustments;
        public ObservableCollection<SalesAgentCommissionAdjustment> SalesAgentCommissionAdjustments
        {
            get
            {
                // Every read builds a new collection from ModelsList, so a value given to the
                // setter is replaced on the next read. Bindings see current entities only after a
                // "SalesAgentCommissionAdjustments" notification.
                _SalesAgentCommissionAdjustments = new ObservableCollection<SalesAgentCommissionAdjustment>();

                foreach (SalesAgentCommissionAdjustmentModel model in ModelsList)
                {
                    _SalesAgentCommissionAdjustments.Add(model.Entity);
                }

                return _SalesAgentCommissionAdjustments;
            }
            set
            {
                _SalesAgentCommissionAdjustments = value;
                NotifyPropertyChanged("SalesAgentCommissionAdjustments");
            }
        }
        #endregion

        public SalesAgentCommissionAdjustmentsViewListViewModel(SalesAgent salesAgent, bool shouldPaginate = true) : base(shouldPaginate)
        {
            SalesAgent = salesAgent;
            IQueryBuilder<SalesAgentCommissionAdjustment> queryBuilder = new QueryBuilder<SalesAgentCommissionAdjustment>(DbSet);

            // The lambda reads the SalesAgent property when the query runs, not a copy taken here.
            // SalesAgent must therefore be non-null whenever the list loads, and assigning another
            // agent changes which rows later loads return.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.FatherSalesAgentCommissionAdjustmentId == null && entity.SalesAgentId == SalesAgent.Id);

            ISorter<SalesAgentCommissionAdjustment> sorter = new Sorter<SalesAgentCommissionAdjustment>(new List<SortableField<SalesAgentCommissionAdjustment>>
            {
                new SortableField<SalesAgentCommissionAdjustment>(entity => entity.Id.ToString(), 1, 0)
            });

            Paginator = new ERP.Domain.Components.Paginator.Paginator<SalesAgentCommissionAdjustment>(queryBuilder, 15, 7, sorter);

            BuildList(ModelBuilder);

            foreach(SalesAgentCommissionAdjustmentModel model in ModelsList)
            {
                // Only entries missing a Customer or a ProductCategory are reloaded from
                // App.DatabaseContext, and each reload is its own database round trip.
                if(model.Entity.Customer == null || model.Entity.ProductCategory == null)
                {
                    App.DatabaseContext.Entry(model.Entity).Reload();
                }
            }

            #region Notifications
            // Raised after the reload loop, so the projected collection is read from the final
            // models.
            NotifyPropertyChanged("SalesAgentCommissionAdjustments");
            #endregion
        }

        #region Methods
        /// <summary>
        /// The empty overrides mean that filter, page and sort requests leave the loaded list
        /// unchanged.
        /// </summary>
        public override void Filter()
        {
        }

        public override void ChangePage(ERP.Domain.Components.Paginator.Page page)
        {
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// The entity parameter defaults to null, and whatever is passed, null included, goes
        /// straight into the model.
        /// </summary>
        public override SalesAgentCommissionAdjustmentModel ModelBuilder(SalesAgentCommissionAdjustment entity = null)
        {
            return new SalesAgentCommissionAdjustmentModel(entity);
        }

        public override void Sort(SortableField<SalesAgentCommissionAdjustment> sortableField)
        {
        }
        #endregion
    }
}
