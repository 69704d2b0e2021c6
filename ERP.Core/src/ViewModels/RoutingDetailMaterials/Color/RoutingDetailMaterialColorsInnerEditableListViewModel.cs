/*
 * Shows the color readings of a routing detail operation as one editable slot per printing unit of
 * the operation's machine. Each slot is backed by a RoutingDetailMaterial from the father
 * collection that passes Predicate and has that slot's Sequence, or by a new entity that is
 * created and added to the collection. Add and Edit do nothing. Delete detaches an entity and puts
 * a fresh one in its slot. ResetColors drops the cached slots so the next read rebuilds them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Core.ViewModels.RoutingDetails;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Interfaces;

namespace ERP.Core.ViewModels.RoutingDetailMaterials.Color
{
    /// <summary>
    /// Modalidad de lecturas de color
    /// </summary>
    public class RoutingDetailMaterialColorsInnerEditableListViewModel : BaseInnerEditableListViewModel<RoutingDetailMaterialModel, RoutingDetailMaterial>
    {
        private RoutingDetailCollectionItemViewModel _routingDetailCollectionItemViewModel;
        /// <summary>
        /// Caches the machine's printing-unit count. Null means it has not been loaded yet.
        /// </summary>
        public int? _printingUnits;
        private ObservableCollection<RoutingDetailMaterialColorCollectionItemViewModel> _routingDetailMaterialColorCollectionItemViewModel;

        /// <summary>
        /// Ruteo detalle operación
        /// </summary>
        public RoutingDetailCollectionItemViewModel RoutingDetailCollectionItemViewModel
        {
            get => _routingDetailCollectionItemViewModel;
            set
            {
                _routingDetailCollectionItemViewModel = value;
                NotifyPropertyChanged(nameof(RoutingDetailCollectionItemViewModel));
            }
        }

        /// <summary>
        /// Unidades de Impresión
        /// </summary>
        public int PrintingUnits
        {
            get
            {
                // The query runs only while the cache is null. A null result leaves it null, so
                // the next read queries again.
                if (!_printingUnits.HasValue)
                {
                    // Uses its own short-lived, non-tracking context rather than DbContext. It
                    // reads RoutingDetailCollectionItemViewModel, which must already be set.
                    using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _printingUnits = ctx.Machines
                            .AsNoTracking()
                            .Where(x => x.Id == RoutingDetailCollectionItemViewModel.Model.Entity.MachineId)
                            .Select(x => x.PrintingUnits)
                            .FirstOrDefault();
                    }
                }

                if (!_printingUnits.HasValue)
                {
                    // With no count, the slot collection is built empty.
                    return 0;
                }

                return _printingUnits.Value;
            }
        }

        /// <summary>
        /// Items de lecturas de color
        /// </summary>
        public ObservableCollection<RoutingDetailMaterialColorCollectionItemViewModel> RoutingDetailMaterialColorCollectionItemViewModel
        {
            get
            {
                // The slots are built once. ResetColors clears them so this block runs again.
                if (_routingDetailMaterialColorCollectionItemViewModel == null)
                {
                    _routingDetailMaterialColorCollectionItemViewModel = new ObservableCollection<RoutingDetailMaterialColorCollectionItemViewModel>();

                    // Each index becomes a slot's Sequence. For example, 4 printing units give
                    // slots with sequences 0, 1, 2 and 3.
                    for (int i = 0; i < PrintingUnits; i++)
                    {
                        _routingDetailMaterialColorCollectionItemViewModel.Add(new RoutingDetailMaterialColorCollectionItemViewModel(GetRoutingDetalMaterialModel(i), Window, DbContext, this));
                    }
                }

                return _routingDetailMaterialColorCollectionItemViewModel;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RoutingDetailMaterialColorsInnerEditableListViewModel(RoutingDetailCollectionItemViewModel routingDetailCollectionItem, ObservableCollection<RoutingDetailMaterial> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext, x => !x.IsDeleted && x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color") && x.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"))
        {
            // The slot collection depends on this value through PrintingUnits, so it must be set
            // before the slots are first read.
            RoutingDetailCollectionItemViewModel = routingDetailCollectionItem;
        }

        /// <inheritdoc />
        public override RoutingDetailMaterialModel ModelBuilder(RoutingDetailMaterial entity)
        {
            return new RoutingDetailMaterialModel(entity);
        }

        /// <inheritdoc />
        public override void Add(object param)
        {
            // Ignoramos el add para que no haga nada
            return;
        }


        /// <inheritdoc />
        public override void Edit(RoutingDetailMaterialModel model)
        {
        }

        /// <inheritdoc />
        public override void Delete(RoutingDetailMaterialModel model)
        {
            // Obtenemos el item para borrar
            FatherCollection.Remove(model.Entity);

            // Dependiendo si el item era nuevo o existente voy a realizar alguna acción específica
            if (!model.Entity.IsNew)
            {
                // Entities that are still new are only removed from FatherCollection, with no call
                // to the context.
                DbContext.Set<RoutingDetailMaterial>().Remove(model.Entity);
            }

            // Reseteamos el elemento
            var createdItem = _routingDetailMaterialColorCollectionItemViewModel.ElementAt((int)model.Entity.Sequence);
            createdItem.Quantity_gm2 = 0M;
            createdItem.Coverage_perc = 0M;
            // The deleted entity is no longer in FatherCollection. Unless another matching entity
            // has this Sequence, a new blank entity is created here and added back.
            createdItem.Model = GetRoutingDetalMaterialModel((int)model.Entity.Sequence);

            // Limpiamos el color
            createdItem.ProductId = null;
            createdItem.ProductsSearchListViewModel.SelectedModel = null;

            // Limpiamos el stereo color
            createdItem.Model.Entity.StereoProductId = null;
            createdItem.StereoProductsSearchListViewModel.SelectedModel = null;
        }

        /// <summary>
        /// Finds the first entity that passes Predicate and has the given sequence. If none exists,
        /// it creates a color/processing entity with that sequence and adds it to FatherCollection,
        /// so it becomes part of the parent's materials.
        /// </summary>
        private RoutingDetailMaterialModel GetRoutingDetalMaterialModel(int sequence)
        {
            if (FatherCollection.Where(Predicate).Any(x => x.Sequence == sequence))
            {
                return new RoutingDetailMaterialModel(FatherCollection.Where(Predicate).First(x => x.Sequence == sequence));
            }
            else
            {
                var entity = new RoutingDetailMaterial
                {
                    Sequence = sequence,
                    MaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color"),
                    TypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing")
                };

                FatherCollection.Add(entity);
                return new RoutingDetailMaterialModel(entity);
            }
        }

        public void ResetColors()
        {
            // Only the slot cache is cleared. The printing-unit count stays cached.
            _routingDetailMaterialColorCollectionItemViewModel = null;
        }
    }
}
