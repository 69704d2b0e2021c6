/*
 * Lists the folding carton materials of one routing step and can fill them in from the step's
 * other routing sequences. The list is the parent's BomRoutingMaterial collection narrowed to live
 * processing rows of the folding carton material type, with both type ids read from AppSettings.
 * Each row is wrapped in an item view model in BomRoutingMaterialCollectionItemViewModels, and Add
 * and Delete update that list alongside the parent collection. PopulateFoldingCartons passes Add a
 * tuple of production quality and finished-good component, so the rows it creates are linked to
 * their component.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.BomComponents;
using ERP.Core.ViewModels.BomRoutingMaterials;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class BomRoutingMaterialsFoldingCartonsInnerEditableListViewModel : BaseInnerEditableListViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        #region Properties

        /// <summary>
        /// Built on the first read of PopulateFoldingCartonsCommand and reused after that.
        /// </summary>
        private DelegateCommand _populateFoldingCartonsCommand;

        public DelegateCommand PopulateFoldingCartonsCommand
        {
            get
            {
                if (this._populateFoldingCartonsCommand == null)
                {
                    this._populateFoldingCartonsCommand = new DelegateCommand(
                        param => this.PopulateFoldingCartons(),
                        param =>
                        {
                            // The command is enabled only when the edited routing's machine can
                            // laminate, the edit view's source list is a
                            // BomComponentsInnerViewModel, and its components span more than one
                            // routing sequence.
                            var componentsInnerViewModel = this.BomRoutingEditViewModel.SourceInnerEditableListViewModel as BomComponentsInnerViewModel;

                            if (!this.BomRoutingEditViewModel.Machine.CanLaminate)
                            {
                                return false;
                            }

                            if (componentsInnerViewModel == null)
                            {
                                return false;
                            }

                            // Components on sequences 10, 10 and 20 give two distinct values and
                            // enable the command; components all on 10 give one value and disable
                            // it.
                            return componentsInnerViewModel.BomComponents.Select(x => x.Model.Entity.BomRouting.RoutingSequence).Distinct().Count() > 1;
                        });
                }

                return this._populateFoldingCartonsCommand;
            }
        }

        /// <summary>
        /// Handles the other routing sequences one at a time, in ascending order. When a sequence
        /// has a folding carton finished good component and its last step by Sequence holds a live
        /// folding carton material, one linked material is added here.
        /// </summary>
        private void PopulateFoldingCartons()
        {
            // Reads the same setting key the constructor filter uses, so the material found below
            // matches the type this list shows.
            var foldingCartonTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:FoldingCarton");
            var componentsInnerViewModel = this.BomRoutingEditViewModel.SourceInnerEditableListViewModel as BomComponentsInnerViewModel;

            // Leaves out the components on the sequence being edited, so cartons are taken only
            // from other sequences.
            var bomRoutingEditViewModelsFiltered = componentsInnerViewModel
                .BomComponents
                .Where(x => x.Model.Entity.BomRouting.RoutingSequence != this.BomRoutingEditViewModel.Model.Entity.BomRouting.RoutingSequence);

            var bomRoutingEditViewModelsGroupedQuery = bomRoutingEditViewModelsFiltered
                .OrderBy(x => x.Model.Entity.BomRouting.RoutingSequence)
                .GroupBy(x => x.Model.Entity.BomRouting.RoutingSequence);

            foreach (var bomRoutingEditViewModelGrp in bomRoutingEditViewModelsGroupedQuery)
            {
                // Only the first component in the group whose output product type is a folding
                // carton finished good gets linked; a group without one is skipped.
                var componentRow = bomRoutingEditViewModelGrp
                    .Where(x => ProductGroupProductTypes.IsFoldingCartonFinishedGood(x.ProductGroupOutProductType))
                    .FirstOrDefault();

                if (componentRow != null)
                {
                    // This takes the step with the highest Sequence in the group.
                    var lastProcessingRow = bomRoutingEditViewModelGrp
                        .OrderByDescending(x => x.Model.Entity.BomRouting.Sequence)
                        .FirstOrDefault();

                    if (lastProcessingRow != null)
                    {
                        // Deleted materials and other material types are ignored; only the first
                        // live folding carton material of that last step is used.
                        var foldingCartonMaterial = lastProcessingRow
                            .Model
                            .Entity
                            .BomRouting
                            .BomRoutingMaterials
                            .Where(x => !x.IsDeleted && x.MaterialTypeId == foldingCartonTypeId)
                            .FirstOrDefault();

                        if (foldingCartonMaterial != null)
                        {
                            // A material without a ProductionQualityId passes 0. For example,
                            // quality 7 and component C become Tuple(7, C), which Add copies into
                            // ProductionQualityId and LinkedFinishedFoldingCartonBomComponent.
                            this.Add(new Tuple<int, BomComponent>(foldingCartonMaterial.ProductionQualityId ?? 0, componentRow.Model.Entity));
                        }
                    }
                }
            }
        }

        #endregion Properties

        #region Properties

        private BomRoutingEditViewModel _bomRoutingEditView;
        public BomRoutingEditViewModel BomRoutingEditViewModel
        {
            get
            {
                return this._bomRoutingEditView;
            }

            set
            {
                this._bomRoutingEditView = value;
                this.NotifyPropertyChanged(nameof(BomRoutingEditViewModel));
            }
        }

        /// <summary>
        /// Built on first read from ModelsList, with each item receiving the edit view's window and
        /// context, this list and UpdateBomWeight. After that, Add and Delete keep it in step by
        /// hand instead of rebuilding it.
        /// </summary>
        private ObservableCollection<BomRoutingMaterialFoldingCartonCollectionItemViewModel> _bomRoutingMaterialCollectionItemViewModels;
        public ObservableCollection<BomRoutingMaterialFoldingCartonCollectionItemViewModel> BomRoutingMaterialCollectionItemViewModels
        {
            get
            {
                if (this._bomRoutingMaterialCollectionItemViewModels == null)
                {
                    this._bomRoutingMaterialCollectionItemViewModels = new ObservableCollection<BomRoutingMaterialFoldingCartonCollectionItemViewModel>(
                        this.ModelsList.Select(x => new BomRoutingMaterialFoldingCartonCollectionItemViewModel(x, this.BomRoutingEditViewModel.Window, this.BomRoutingEditViewModel.DbContext, this, this.UpdateBomWeight)).ToList());
                }

                return this._bomRoutingMaterialCollectionItemViewModels;
            }

            set
            {
                this._bomRoutingMaterialCollectionItemViewModels = value;
                this.NotifyPropertyChanged(nameof(this.BomRoutingMaterialCollectionItemViewModels));
            }
        }

        public BomRoutingModel BomRoutingModel { get; private set; }

        /// <summary>
        /// Callback that recalculates the BOM weight. It is handed to every item view model and is
        /// called by Delete.
        /// </summary>
        public Action UpdateBomWeight { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The filter passed to the base keeps rows that are not deleted, have the folding carton
        /// material type with a nonzero id, and have the processing type. updateBomWeight defaults
        /// to null.
        /// </summary>
        public BomRoutingMaterialsFoldingCartonsInnerEditableListViewModel(BomRoutingEditViewModel bomRoutingEditViewModel, ObservableCollection<BomRoutingMaterial> fatherCollection, ErpDatabaseContainer dbContext, Action updateBomWeight = null)
            : base(
                  fatherCollection,
                  dbContext,
                  x => !x.IsDeleted && (x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:FoldingCarton")) && (x.MaterialTypeId != 0) && x.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"))
        {
            this.UpdateBomWeight = updateBomWeight;
            // Wraps the same BomRouting entity that the edit view model works on.
            this.BomRoutingModel = new BomRoutingModel(bomRoutingEditViewModel.Model.Entity.BomRouting);
            // The item list getter, the command and Add all read BomRoutingEditViewModel, so it
            // has to be set before any of them is first used.
            BomRoutingEditViewModel = bomRoutingEditViewModel;
        }

        #endregion Constructors

        #region Methods

        public override BomRoutingMaterialModel ModelBuilder(BomRoutingMaterial entity)
        {
            return new BomRoutingMaterialModel(entity);
        }

        public override void Add(object param)
        {
            // The calculation basis, material type and type ids come from settings, so a new row
            // passes the filter given to the base constructor.
            int _calculationBasisInput = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Input");
            int _materialTypeFoldingCartonId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:FoldingCarton");
            int typeProcessingId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");

            // The new row has no sequence, a quantity of 1 and no CONAI weight increase. Its
            // measure unit is the first non-deleted unit of Unit type, or 0 if the context has
            // none.
            var foldingCartonBomRoutingMaterial = new BomRoutingMaterial()
            {
                Sequence = null,
                Quantity = 1,
                TypeId = typeProcessingId,
                MaterialTypeId = _materialTypeFoldingCartonId,
                ShouldIncreaseConaiWeight = false,
                CalculationBasisId = _calculationBasisInput,
                MeasureUnitId = DbContext.MeasureUnits.Where(x => !x.IsDeleted && (x.Type == (int)ERP.Domain.Helpers.MeasureUnitTypeEnum.Unit)).Select(x => x.Id).FirstOrDefault(),
            };

            // Only a Tuple<int, BomComponent> sets the production quality and the linked
            // component; a null parameter or any other kind leaves both unset.
            if (param != null && param is Tuple<int, BomComponent>)
            {
                foldingCartonBomRoutingMaterial.ProductionQualityId = (param as Tuple<int, BomComponent>).Item1;
                foldingCartonBomRoutingMaterial.LinkedFinishedFoldingCartonBomComponent = (param as Tuple<int, BomComponent>).Item2;
            }

            // The entity goes into the parent collection, and an item view model wrapping it is
            // appended directly to the displayed list.
            this.FatherCollection.Add(foldingCartonBomRoutingMaterial);
            var foldingCartonBomRoutingMaterialModel = new BomRoutingMaterialFoldingCartonCollectionItemViewModel(new BomRoutingMaterialModel(foldingCartonBomRoutingMaterial), this.BomRoutingEditViewModel.Window, this.BomRoutingEditViewModel.DbContext, this, this.UpdateBomWeight);
            this.BomRoutingMaterialCollectionItemViewModels.Add(foldingCartonBomRoutingMaterialModel);
        }

        public override void Edit(BomRoutingMaterialModel model)
        {
        }

        public override void Delete(BomRoutingMaterialModel model)
        {
            this.FatherCollection.Remove(model.Entity);

            // Rows created by Add and never saved are Detached, so they only leave the collection;
            // tracked rows are also removed from the context's BomRoutingMaterials set.
            if (this.DbContext.Entry(model.Entity).State != EntityState.Detached)
            {
                this.DbContext.BomRoutingMaterials.Remove(model.Entity);
            }

            // The item view model is matched by reference to the same model instance and then
            // removed from the displayed list.
            var vm = BomRoutingMaterialCollectionItemViewModels.Where(x => x.Model == model).First();
            BomRoutingMaterialCollectionItemViewModels.Remove(vm);

            // Only rows that count toward the CONAI weight trigger a weight recalculation; rows
            // created by Add start with this flag false.
            if (model.Entity.ShouldIncreaseConaiWeight)
            {
                this.UpdateBomWeight.Invoke();
            }
        }

        #endregion Methods
    }
}
