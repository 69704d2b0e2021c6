/*
 * Shows the commission adjustments of one sales agent as a tree. The paginated query loads only
 * that agent's root adjustments, and children are reached through each entity's
 * ChildrenSalesAgentCommissionAdjustments collection. SalesAgentCommissionAdjustments projects
 * ModelsList into a fresh collection of entities on every read, for the tree view. The Add and
 * Edit commands build a model for the clicked entity and choose which of customer and product
 * category stays visible. Assigning a new collection to SalesAgentCommissionAdjustments mainly
 * raises its change notification, since the getter rebuilds from ModelsList anyway.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.ObjectModel;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Components.Paginator;
using System.ComponentModel;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces.Sorter;
using ERP.Domain.Components.Queries;
using System.Collections.Generic;
using ERP.Domain.Components.Sorter;

namespace ERP.Core.ViewModels
{
    public class SalesAgentCommissionAdjustmentsEditableListViewModel : BaseEditableListViewModel<SalesAgentCommissionAdjustmentModel, SalesAgentCommissionAdjustment>
    {
        #region Fields

        private DelegateCommand _addCommand;
        private DelegateCommand _editCommand;
        private DelegateCommand _deleteCommand;
        public SalesAgentCommissionAdjustment _treeViewSelectedItem;
        private SalesAgent _salesAgent;

        private ObservableCollection<SalesAgentCommissionAdjustment> _SalesAgentCommissionAdjustments;


        #endregion

        #region Properties

        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    // The parameter is cast with as. Anything that is not an adjustment, including
                    // a missing parameter, reaches Add as null and creates a root adjustment.
                    _addCommand = new DelegateCommand(param => Add(param as SalesAgentCommissionAdjustment), param => CanAdd(param as SalesAgentCommissionAdjustment));
                }

                return _addCommand;
            }
        }

        public DelegateCommand EditCommand
        {
            get
            {
                if (_editCommand == null)
                {
                    _editCommand = new DelegateCommand(param => Edit(param as SalesAgentCommissionAdjustment), param => CanEdit(param as SalesAgentCommissionAdjustment));
                }

                return _editCommand;
            }
        }

        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new DelegateCommand(param => Delete(param as SalesAgentCommissionAdjustment), param => CanDelete(param as SalesAgentCommissionAdjustment));
                }

                return _deleteCommand;
            }
        }

        public SalesAgentCommissionAdjustment TreeViewSelectedItem
        {
            get => _treeViewSelectedItem;
            set
            {
                _treeViewSelectedItem = value;
                NotifyPropertyChanged("TreeViewSelectedItem");
            }
        }

        /// <summary>
        /// The query filter reads this property each time it runs. Setting a new agent here
        /// therefore also changes which roots a later query returns.
        /// </summary>
        public SalesAgent SalesAgent
        {
            get => _salesAgent;
            set
            {
                _salesAgent = value;
                NotifyPropertyChanged("SalesAgent");
            }
        }

        public ObservableCollection<SalesAgentCommissionAdjustment> SalesAgentCommissionAdjustments
        {
            get
            {
                // A new collection is built from ModelsList on every read. Whatever the setter
                // stored is replaced on the next get.
                _SalesAgentCommissionAdjustments = new ObservableCollection<SalesAgentCommissionAdjustment>();
               
                foreach (SalesAgentCommissionAdjustmentModel salesAgentCommissionAdjustmentModel in ModelsList)
                {
                    _SalesAgentCommissionAdjustments.Add(salesAgentCommissionAdjustmentModel.Entity);
                }

                return _SalesAgentCommissionAdjustments;
            }

            // The setter's main effect is the change notification. Assigning any collection makes
            // the tree re-read this property.
            set
            {
                _SalesAgentCommissionAdjustments = value;
                NotifyPropertyChanged("SalesAgentCommissionAdjustments");
            }
        }

        #endregion

        

        #region Constructors

        public SalesAgentCommissionAdjustmentsEditableListViewModel(SalesAgent salesAgent, bool shouldPaginate = true) : base(shouldPaginate)
        {
            SalesAgent = salesAgent;
            
            IQueryBuilder<SalesAgentCommissionAdjustment> queryBuilder = new QueryBuilder<SalesAgentCommissionAdjustment>(DbSet);
            // Only root adjustments of this agent are queried. SalesAgent.Id is read through the
            // property, so SalesAgent must be set first, as the line above does.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.FatherSalesAgentCommissionAdjustmentId == null && entity.SalesAgentId == SalesAgent.Id);

            Sorter<SalesAgentCommissionAdjustment> initialOrder = new Sorter<SalesAgentCommissionAdjustment>(new List<SortableField<SalesAgentCommissionAdjustment>>
            {
                new SortableField<SalesAgentCommissionAdjustment>(entity => entity.Id.ToString(), 1)
            });

            Paginator = new Paginator<SalesAgentCommissionAdjustment>(queryBuilder, 15, 7, initialOrder);

            BuildList(ModelBuilder);

            // Entities loaded without their Customer or ProductCategory are reloaded from the
            // database context, which refreshes their values before the tree is notified below.
            foreach (SalesAgentCommissionAdjustmentModel salesAgentCommissionAdjustmentModel in ModelsList)
            {
                if (salesAgentCommissionAdjustmentModel.Entity.Customer == null || salesAgentCommissionAdjustmentModel.Entity.ProductCategory == null)
                {
                    App.DatabaseContext.Entry(salesAgentCommissionAdjustmentModel.Entity).Reload();
                }
            }

            // This is raised after BuildList and the reloads, so the tree rebuilds from the
            // finished ModelsList.
            NotifyPropertyChanged("SalesAgentCommissionAdjustments");
        }

        #endregion

        #region Methods

        public override void Filter()
        {

        }       

        public override void ChangePage(Page page)
        {
            
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// The entity parameter defaults to null, so a call with no argument passes null to the
        /// model constructor.
        /// </summary>
        public override SalesAgentCommissionAdjustmentModel ModelBuilder(SalesAgentCommissionAdjustment entity = null)
        {
            return new SalesAgentCommissionAdjustmentModel(entity);
        }

        public bool CanEdit(SalesAgentCommissionAdjustment entity)
        {
            return true;
        }

        public void Edit(SalesAgentCommissionAdjustment entity)
        {
            SalesAgentCommissionAdjustments = new ObservableCollection<SalesAgentCommissionAdjustment>();

            SalesAgentCommissionAdjustmentModel salesAgentCommissionAdjustmentModel = new SalesAgentCommissionAdjustmentModel(entity);
                        

            // An entity with only a customer shows the customer field, and one with only a product
            // category shows the category field. With both or neither set, the model's visibility
            // defaults are left unchanged.
            if (entity.CustomerId != null)
            {
                if (entity.ProductCategoryId == null)
                {
                    salesAgentCommissionAdjustmentModel.IsCustomerVisible = true;
                    salesAgentCommissionAdjustmentModel.IsProductCategoryVisible = false;
                }
            }

            if (entity.CustomerId == null)
            {
                if (entity.ProductCategoryId != null)
                {
                    salesAgentCommissionAdjustmentModel.IsCustomerVisible = false;
                    salesAgentCommissionAdjustmentModel.IsProductCategoryVisible = true;
                }
            }


        }

        public bool CanAdd(SalesAgentCommissionAdjustment entity)
        {            
            return true;
        }

        public void Add(SalesAgentCommissionAdjustment entity)
        {
            SalesAgentCommissionAdjustments = new ObservableCollection<SalesAgentCommissionAdjustment>();

            // The new adjustment belongs to this list's agent, whether it is a root or a child.
            SalesAgentCommissionAdjustmentModel salesAgentCommissionAdjustmentModel = new SalesAgentCommissionAdjustmentModel(new SalesAgentCommissionAdjustment());
            salesAgentCommissionAdjustmentModel.Entity.SalesAgentId = SalesAgent.Id;
             

            if (entity != null)
            {
                // Both the navigation property and the foreign key are set. This lets the add
                // dialog and SaveAsync reach the father entity directly.
                salesAgentCommissionAdjustmentModel.Entity.FatherSalesAgentCommissionAdjustment = entity;
                salesAgentCommissionAdjustmentModel.Entity.FatherSalesAgentCommissionAdjustmentId = entity.Id;

                // The child gets the opposite field to its father. A father with only a customer
                // leaves the child only a product category to fill, and a father with only a
                // category leaves only a customer.
                if (entity.CustomerId != null)
                {
                    if (entity.ProductCategoryId == null)
                    {
                        salesAgentCommissionAdjustmentModel.IsCustomerVisible = false;
                        salesAgentCommissionAdjustmentModel.IsProductCategoryVisible = true;
                    }
                }

                if (entity.CustomerId == null)
                {
                    if (entity.ProductCategoryId != null)
                    {
                        salesAgentCommissionAdjustmentModel.IsCustomerVisible = true;
                        salesAgentCommissionAdjustmentModel.IsProductCategoryVisible = false;
                    }
                }
            }
            else
            {
                salesAgentCommissionAdjustmentModel.Entity.FatherSalesAgentCommissionAdjustment = null;
                // A root adjustment may set both a customer and a product category.
                salesAgentCommissionAdjustmentModel.IsCustomerVisible = true;
                salesAgentCommissionAdjustmentModel.IsProductCategoryVisible = true;
            }

            
        }
        public bool CanDelete(SalesAgentCommissionAdjustment entity)
        {
            return true;
        }

        public void Delete(SalesAgentCommissionAdjustment entity)
        {

            // Entities that have children are skipped, which is the same rule
            // SalesAgentCommissionAdjustmentDeleteViewModel applies.
            if (entity.ChildrenSalesAgentCommissionAdjustments.Count == 0)
            {
                SalesAgentCommissionAdjustments = new ObservableCollection<SalesAgentCommissionAdjustment>();

                SalesAgentCommissionAdjustmentModel salesAgentCommissionAdjustmentModel = new SalesAgentCommissionAdjustmentModel(entity);

            }
        }

        
        public override void Sort(SortableField<SalesAgentCommissionAdjustment> sortableField)
        {
            
        }

        public override void Add(object param)
        {
            
        }
        public override void Edit(SalesAgentCommissionAdjustmentModel model)
        {
        }

        public override void Delete(SalesAgentCommissionAdjustmentModel model)
        {
        }
        #endregion

    }
}
