/*
 * Manages a routing detail's paint rows as fixed slots, one per printing unit; PrintingUnits
 * returns 1, so there is one slot. Each slot is backed by the paint-processing material in the
 * father collection whose Sequence equals the slot index, and slots with no match get a new entity
 * appended. Deleting a row removes its entity and refills the slot with a fresh entity for the
 * same sequence. ResetColors drops the slots so the next read rebuilds them.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.RoutingDetails;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.Entity;

namespace ERP.Core.ViewModels.RoutingDetailMaterials.Paint
{
    public class RoutingDetailMaterialPaintsInnerEditableListViewModel : BaseInnerEditableListViewModel<RoutingDetailMaterialModel, RoutingDetailMaterial>
    {
        private RoutingDetailCollectionItemViewModel _routingDetailCollectionItemViewModel;
        public int? _printingUnits;
        public RoutingDetailCollectionItemViewModel RoutingDetailCollectionItemViewModel
        {
            get { return _routingDetailCollectionItemViewModel; }
            set
            {
                _routingDetailCollectionItemViewModel = value;
                NotifyPropertyChanged(nameof(RoutingDetailCollectionItemViewModel));
            }
        }
        public int PrintingUnits
        {
            get
            {
                return 1;
            }
        }
        private ObservableCollection<RoutingDetailMaterialPaintCollectionItemViewModel> _routingDetailMaterialPaintCollectionItemViewModel;
        public ObservableCollection<RoutingDetailMaterialPaintCollectionItemViewModel> RoutingDetailMaterialPaintCollectionItemViewModel
        {
            get
            {
                if (_routingDetailMaterialPaintCollectionItemViewModel == null)
                {
                    _routingDetailMaterialPaintCollectionItemViewModel = new ObservableCollection<RoutingDetailMaterialPaintCollectionItemViewModel>();
                    for (int i = 0; i < PrintingUnits; i++)
                    {
                        _routingDetailMaterialPaintCollectionItemViewModel.Add(new RoutingDetailMaterialPaintCollectionItemViewModel(GetRoutingDetailMaterialModel(i), Window, DbContext, this));
                    }
                }
                return _routingDetailMaterialPaintCollectionItemViewModel;
            }
        }
        /// <summary>
        /// Only non-deleted entities whose material type and type ids match the Paint and
        /// Processing settings belong here; the same two settings stamp new entities in
        /// GetRoutingDetailMaterialModel.
        /// </summary>
        public RoutingDetailMaterialPaintsInnerEditableListViewModel(RoutingDetailCollectionItemViewModel routingDetailCollectionItemViewModel, ObservableCollection<RoutingDetailMaterial> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext, x => !x.IsDeleted
        && x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint")
        && x.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"))
        {
            RoutingDetailCollectionItemViewModel = routingDetailCollectionItemViewModel;
        }
        public override RoutingDetailMaterialModel ModelBuilder(RoutingDetailMaterial entity)
        {
            return new RoutingDetailMaterialModel(entity);
        }
        public override void Add(object param)
        {
        }
        public override void Edit(RoutingDetailMaterialModel model)
        {
        }
        public override void Delete(RoutingDetailMaterialModel model)
        {
            FatherCollection.Remove(model.Entity);
            // Only entities already saved are removed from the context set; a new entity is only
            // dropped from the father collection.
            if (!model.Entity.IsNew)
            {
                DbContext.Set<RoutingDetailMaterial>().Remove(model.Entity);
            }

            // Sequence doubles as the slot index, so sequence 0 is the first slot.
            var viewModel = _routingDetailMaterialPaintCollectionItemViewModel.ElementAt((int)model.Entity.Sequence);
            // The chained assignment runs the grammage setter and then sets coverage to 0, both on
            // the deleted row's model, before the slot is given a new model.
            viewModel.Coverage_perc = viewModel.Quantity_gm2 = 0;
            // The entity was just removed from the father collection, so this creates and appends
            // a fresh entity with the same sequence.
            viewModel.Model = GetRoutingDetailMaterialModel((int)model.Entity.Sequence);
            // Clearing the product stores 0 on the fresh entity and raises the product
            // notifications and command refreshes.
            viewModel.ProductId = null;
        }

        private RoutingDetailMaterialModel GetRoutingDetailMaterialModel(int sequence)
        {
            // The first filtered entity with this sequence is used, so any others with the same
            // sequence are ignored.
            if (FatherCollection.Where(Predicate).Any(x => x.Sequence == sequence))
            {
                return new RoutingDetailMaterialModel(FatherCollection.Where(Predicate).First(x => x.Sequence == sequence));
            }
            // Otherwise a new entity with this sequence and the paint and processing type ids is
            // appended, so it joins the routing detail's materials.
            var entity = new RoutingDetailMaterial() { Sequence = sequence, MaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint"), TypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing") };
            FatherCollection.Add(entity);
            return new RoutingDetailMaterialModel(entity);
        }
        public void ResetColors()
        {
            // Only the cached slots are discarded, and no change is announced; the next read of
            // the collection rebuilds them from the father collection.
            _routingDetailMaterialPaintCollectionItemViewModel = null;
        }
    }
}
