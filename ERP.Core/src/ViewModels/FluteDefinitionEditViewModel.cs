/*
 * Backs the flute definition edit form. It loads or receives a FluteDefinitionModel and builds the
 * search lists, the palletization rule list and the machine combo items from that model's entity,
 * each on first access. It then saves or reverts the entity through the shared DbContext. Each
 * lazy member reads Model.Entity, so both constructors set or receive Model before anything binds.
 * Saving refreshes the owning list and shows a snackbar, while cancelling reloads the entity from
 * the database.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.FluteDefinitionPalletizationRules;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Extensions;
using Humanizer;


namespace ERP.Core.ViewModels
{
    public class FluteDefinitionEditViewModel : BaseEditViewModel<FluteDefinitionModel, FluteDefinition>
    {
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
        private FluteDefinitionPalletizationRulesInnerEditableListViewModel _fluteDefinitionPalletizationRulesInnerEditableListViewModel;

        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel

        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    // The enum value is copied into a local, which the filter expression below
                    // captures. When the entity has no product group, GetValueOrDefault passes 0
                    // to the search list.
                    var finishedGood = ProductGroupProductTypes.FinishedGood;
                    _productGroupsSearchListViewModel =
                        new ProductGroupsSearchListViewModel(Model.Entity.SheetsOrdersFinishedGoodProductGroupId.GetValueOrDefault(), Window);
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Material.ProductTypeId == finishedGood);

                }

                return _productGroupsSearchListViewModel;
            }
        }

        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel

        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    _productCategoriesSearchListViewModel =
                        new ProductCategoriesSearchListViewModel(Model.Entity.SheetsOrdersFinishedGoodProductCategoryId.GetValueOrDefault(), Window);
                }

                return _productCategoriesSearchListViewModel;
            }
        }

        public FluteDefinitionPalletizationRulesInnerEditableListViewModel FluteDefinitionPalletizationRulesInnerEditableListViewModel
        {
            get
            {
                if (_fluteDefinitionPalletizationRulesInnerEditableListViewModel == null)
                {
                    // The inner list shares the entity's rule collection and this view model's
                    // DbContext, so rule edits are tracked by the same context that Save uses.
                    _fluteDefinitionPalletizationRulesInnerEditableListViewModel = new FluteDefinitionPalletizationRulesInnerEditableListViewModel(Model.Entity.FluteDefinitionPalletizationRules,
                        DbContext);
                }

                return _fluteDefinitionPalletizationRulesInnerEditableListViewModel;
            }
        }

        private Dictionary<int, string> _machinesComboItems;

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    // The MachineModel is disposed right after the query. The dictionary is
                    // cached, so later assignment changes only show up in a new view model. Keys
                    // are machine ids and values read as Code - Description. ToDictionary throws
                    // if an id repeats.
                    using (var machineModel = new MachineModel())
                    {
                        _machinesComboItems = machineModel.GetEntities(_buildMachinesExpression())
                            .Select(x => new
                            {
                                x.Id,
                                x.Code,
                                x.Description
                            })
                            .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                    }
                }

                return _machinesComboItems;
            }
        }

        /// <summary>
        /// Chooses which machines the combo offers. If this definition has non-deleted
        /// MachinesAvailableFlutes rows, only those non-deleted machines are returned. For example,
        /// rows for machines 3 and 3 plus a deleted row for 7 give [3]. Otherwise the choice falls
        /// back to machines in the three corrugator groups whose ids come from AppSettings and that
        /// have no non-deleted available-flute rows.
        /// </summary>
        private Expression<Func<Machine, bool>> _buildMachinesExpression()
        {
            // ToList runs this query now, so the expression below captures a plain in-memory id
            // list that Entity Framework can turn into an IN condition.
            var machineIds = DbContext.MachinesAvailableFlutes.Where(x => !x.IsDeleted && x.FluteDefinitionId == Model.Entity.Id).Select(x => x.MachineId).Distinct().ToList();

            if (machineIds.Any())
            {
                Expression<Func<Machine, bool>> whereExpression = x => machineIds.Contains(x.Id) && !x.IsDeleted;

                return whereExpression;
            }

            var corrugatorMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
            var bagsCorrugatorMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
            var singleCorrugatorMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");


            var machineGroups = new List<int> { corrugatorMachineGroupId, bagsCorrugatorMachineGroupId, singleCorrugatorMachineGroupId };

            Expression<Func<Machine, bool>> defaultWhereExpression = x => machineGroups.Contains(x.MachineGroupId) && !x.AvailableFlutes.Any(y => !y.IsDeleted);

            return defaultWhereExpression;
        }

        public FluteDefinitionEditViewModel(IEditableListViewModel<FluteDefinitionModel, FluteDefinition> editableListViewModel, int fluteDefinitionId) : base(editableListViewModel, fluteDefinitionId)
        {
            // The include loads the palletization rules together with the entity, which the inner
            // rule list needs.
            Model = new FluteDefinitionModel(fluteDefinitionId, DbContext, new List<string>
            {
                "FluteDefinitionPalletizationRules"
            });

            InitializeViewModel();
        }

        /// <summary>
        /// Used when the definition comes from an inner editable list: the given model is used as
        /// is and not reloaded.
        /// </summary>
        public FluteDefinitionEditViewModel(BaseInnerEditableListViewModel<FluteDefinitionModel, FluteDefinition> innerEditableListViewModel, FluteDefinitionModel model) :
            base(innerEditableListViewModel, model)
        {
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Save counts as failure. On success the source list is filtered
            // again and the snackbar is queued through the window's dispatcher.
            var result = Model.Save(DbContext);

            if (result != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));

            return false;
        }

        public override async Task CancelAsync()
        {
            // Overwrites the tracked entity's property values with the database values, dropping
            // unsaved edits held by this DbContext.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }
    }
}
