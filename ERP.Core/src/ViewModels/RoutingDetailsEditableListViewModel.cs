/*
 * Lists the routing details of one routing, ordered by Sequence, and checks the material flow
 * between consecutive steps. The constructor filters on the routing's Id, sorts ascending by
 * Sequence and builds the list; Filter, ChangePage and Sort reload it through the Paginator.
 * CanAdd blocks new steps once the last step's machine outputs the finished-good product type.
 * CanDelete allows removing a step only when the steps on either side still connect output to
 * input. Both methods load a missing Machine from App.DatabaseContext when they need one.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.RoutingDetails;
using ERP.Domain.Components.Paginator;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Domain.Components.Paginator;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel.DataAnnotations;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Core.ViewModels.Dialogs;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components;
using Page = ERP.Domain.Components.Paginator.Page;

namespace ERP.Core.ViewModels
{
    public class RoutingDetailsEditableListViewModel : BaseEditableListViewModel<RoutingDetailModel, RoutingDetail>
    {
        #region Bindable Properties

        /// <summary>
        /// The routing whose details are listed; Add reads its RoutingDetails to pick the next
        /// sequence.
        /// </summary>
        private RoutingModel _routingModel;
        public RoutingModel RoutingModel
        {
            get => _routingModel;
            set
            {
                _routingModel = value;
                NotifyPropertyChanged(nameof(RoutingModel));
            }
        }

        /// <summary>
        /// Set to the result of each CanAdd call, so the view can bind to it.
        /// </summary>
        private bool _isAddEnabled;
        public bool IsAddEnabled
        {
            get => _isAddEnabled;
            set
            {
                _isAddEnabled = value;
                NotifyPropertyChanged(nameof(IsAddEnabled));
            }
        }
        #endregion

        #region Constructor
        public RoutingDetailsEditableListViewModel(RoutingModel routingModel, bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            RoutingModel = routingModel;
            // Copied into a local so the query expression captures a plain int and not the model.
            var routingId = routingModel.Entity.Id;
            IQueryBuilder<RoutingDetail> queryBuilder = new QueryBuilder<RoutingDetail>(DbSet);
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.RoutingId == routingId);

            List<SortableField<RoutingDetail>> sortableFields = new List<SortableField<RoutingDetail>>
            {
                new SortableField<RoutingDetail>(entity => entity.Sequence, SortDirection.Ascending),
            };
            Sorter<RoutingDetail> sorter = new Sorter<RoutingDetail>(sortableFields);
            Paginator = new Paginator<RoutingDetail>(queryBuilder, sorter: sorter);

            // Builds with BuildList here, while the later reloads use BuildListAsync.
            BuildList(ModelBuilder);
        }
        #endregion Constructor

        #region Methods
        public override RoutingDetailModel ModelBuilder(RoutingDetail entity)
        {
            return new RoutingDetailModel(entity);
        }

        /// <summary>
        /// An empty list always allows adding. Otherwise the last row's first output material is
        /// compared with the finished-good setting: a setting of 3 and an output material with type
        /// 3 returns false.
        /// </summary>
        public override bool CanAdd(object param)
        {
            if (ModelsList.Count != 0)
            {
                var lastElement = ModelsList.Last();

                if (lastElement != null)
                {
                    if (lastElement.Entity.Machine == null)
                    {
                        // First throws when no machine matches MachineId, so each row must
                        // reference an existing machine.
                        lastElement.Entity.Machine = App.DatabaseContext.Machines.Where(x => x.Id == lastElement.Entity.MachineId).First();
                    }
                    
                    // A missing setting skips the check and allows adding; a non-numeric one makes
                    // int.Parse throw.
                    var productType = AppSettings.GetValue("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FinishedGood");
                    if (productType != null)
                    {
                        // Only the first output material is checked, and a machine with no output
                        // material never blocks adding.
                        if (lastElement.Entity.Machine.MachineMaterials.Where(y => y.IsInputMaterial == false).Any())
                        {
                            if (lastElement.Entity.Machine.MachineMaterials.Where(y => y.IsInputMaterial == false).First().Material.ProductTypeId == int.Parse(productType))
                            {
                                IsAddEnabled = false;
                                return false;
                            }
                        }
                    }
                }
            }
            IsAddEnabled = true;
            return true;
        }

        public override void Add(object param)
        {
            // Sequence is 1 for a routing without details, and otherwise the last detail's
            // sequence plus 1, so a last detail at 3 gives 4.
            RoutingDetailModel routingModel = new RoutingDetailModel();
            if (RoutingModel.Entity.RoutingDetails.Count == 0)
                routingModel.Entity.Sequence = 1;
            else
                routingModel.Entity.Sequence = RoutingModel.Entity.RoutingDetails.Last().Sequence + 1;
        }

        public override void Edit(RoutingDetailModel model)
        {
        }

        /// <summary>
        /// Finds the rows just before and after by Sequence, so deleting 3 looks at 2 and 4. If
        /// there is no previous row, or no next row, deletion is allowed.
        /// </summary>
        public override bool CanDelete(RoutingDetailModel model)
        {
            if (ModelsList.Count != 0)
            {
                var pre = ModelsList.Where(x => x.Entity.Sequence == (model.Entity.Sequence -1)).FirstOrDefault();
                var post = ModelsList.Where(x => x.Entity.Sequence == (model.Entity.Sequence + 1)).FirstOrDefault();

                if (pre != null)
                {
                    if (pre.Entity.Machine == null)
                    {
                        // Machines are fetched from App.DatabaseContext, not from this list's
                        // DbContext; First throws if none matches.
                        pre.Entity.Machine = App.DatabaseContext.Machines.Where(x => x.Id == pre.Entity.MachineId).First();
                    }
                    if (post != null)
                    {
                        if (post.Entity.Machine == null)
                        {
                            post.Entity.Machine = App.DatabaseContext.Machines.Where(x => x.Id == post.Entity.MachineId).First();
                        }
                        // Only the first output of the previous step and the first input of the
                        // next step are compared. A machine with no material of that kind blocks
                        // the deletion.
                        var preOutput = pre.Entity.Machine.MachineMaterials.Where(y => y.IsInputMaterial == false).FirstOrDefault();
                        var postInput = post.Entity.Machine.MachineMaterials.Where(y => y.IsInputMaterial == true).FirstOrDefault();
                        if (preOutput != null && postInput != null && preOutput.MaterialId == postInput.MaterialId)
                        {
                            return true;
                        }
                        else return false;
                    }
                    else return true; 
                }
                else return true;
            }
            
            return true;
        }

        public override void Delete(RoutingDetailModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
            {
                DataContext = new RoutingDetailDeleteViewModel(this, model)
            }));
        }
        public override void Filter()
        {
            // The query builder is reset before this call's expressions are built.
            Paginator.QueryBuilder.ResetDefaults();
            List<Expression<Func<RoutingDetail, bool>>> additionalExpressions = new List<Expression<Func<RoutingDetail, bool>>>();

            Page page = null;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Each space-separated term becomes its own expression matching machine code or
                // description. The foreach variable is scoped to each pass, so each lambda keeps
                // its own term.
                string[] mixedFilterCollection = FilterModel.MixedFilterString.Split(' ');

                foreach (string mixedFilter in mixedFilterCollection)
                {
                    Expression<Func<RoutingDetail, bool>> whereClause = entity =>
                        entity.Machine.Code.Contains(mixedFilter)
                        || entity.Machine.Description.Contains(mixedFilter);

                    additionalExpressions.Add(whereClause);
                }

                // A text filter returns to the first page; with no text, page stays null and is
                // passed as null.
                page = Page.FirstPage;
            }

            BuildListAsync(RoutingDetail =>
                {
                    var model = new RoutingDetailModel(RoutingDetail);
                    return model;
                },
                page, additionalExpressions);
        }
        #endregion Methods

        public override void ChangePage(Page page)
        {
            // Reloads through ModelBuilder at the requested page with no extra expressions.
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<RoutingDetail> sortableField)
        {
            // Updates the sorter's direction for the chosen field before the reload reads it.
            this.Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            BuildListAsync(ModelBuilder);
        }
    }
}
