/*
 * Manages the processing-material rows of one routing step. The base list comes from the step's
 * RoutingDetailMaterial collection, filtered to non-deleted Processing rows that are not color,
 * paint or cliche materials, and each row is wrapped in a
 * RoutingDetailMaterialCollectionItemViewModel. Add and Delete keep three places in step: the
 * father entity collection, the database context for saved rows, and the observable view-model
 * collection. The owning step view model supplies the window and database context that every row
 * receives.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.RoutingDetails;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.RoutingDetailMaterials.Material
{
    public class RoutingDetailMaterialsInnerEditableListViewModel : BaseInnerEditableListViewModel<RoutingDetailMaterialModel, RoutingDetailMaterial>
    {
        RoutingDetailCollectionItemViewModel _routingDetailCollectionItemViewModel;
        ObservableCollection<RoutingDetailMaterialCollectionItemViewModel> _routingDetailMaterialCollectionItemViewModels;

        public RoutingDetailCollectionItemViewModel RoutingDetailCollectionItemViewModel
        {
            get
            {
                return _routingDetailCollectionItemViewModel;
            }
            set
            {
                _routingDetailCollectionItemViewModel = value;
                NotifyPropertyChanged();
            }
        }       

        public ObservableCollection<RoutingDetailMaterialCollectionItemViewModel> RoutingDetailMaterialCollectionItemViewModels
        {
            get
            {
                if (_routingDetailMaterialCollectionItemViewModels is null)
                {
                    // Built from ModelsList on first read, so RoutingDetailCollectionItemViewModel
                    // must already be set, which the constructor does.
                    _routingDetailMaterialCollectionItemViewModels = new ObservableCollection<RoutingDetailMaterialCollectionItemViewModel>
                        (ModelsList.Select(x => new RoutingDetailMaterialCollectionItemViewModel(x, RoutingDetailCollectionItemViewModel.Window, RoutingDetailCollectionItemViewModel.DbContext, this)));
                }

                return _routingDetailMaterialCollectionItemViewModels;
            }
            set
            {
                _routingDetailMaterialCollectionItemViewModels = value;
                NotifyPropertyChanged();
            }
        }

        public RoutingModel RoutingModel { get; private set; }


        private int _colorProductTypeId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.Color;
        private int _paintProductTypeId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.Paint;
        private int _clicheProductTypeId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.Cliche;

        /// <summary>
        /// Read from the application settings once, when the list is constructed.
        /// </summary>
        private int _processingMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
    

        /// <summary>
        /// The predicate given to the base reads the setting ids each time it is evaluated. A
        /// non-deleted row of the Processing type is kept only when its material type id differs
        /// from the Color, Paint and Cliche ids.
        /// </summary>
        public RoutingDetailMaterialsInnerEditableListViewModel(RoutingDetailCollectionItemViewModel routingDetailCollectionItemViewModel, ObservableCollection<RoutingDetailMaterial> fatherCollection, ErpDatabaseContainer dbContext)
            :
            base(fatherCollection, dbContext, x =>
            !x.IsDeleted
            && x.MaterialTypeId != AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color")
            && x.MaterialTypeId != AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint")
            && x.MaterialTypeId != AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Cliche")
            && x.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"))
        {
            // RoutingModel wraps the step's Routing entity.
            RoutingModel = new RoutingModel(routingDetailCollectionItemViewModel.Model.Entity.Routing);
            RoutingDetailCollectionItemViewModel = routingDetailCollectionItemViewModel;
        }

        public override RoutingDetailMaterialModel ModelBuilder(RoutingDetailMaterial entity)
        {
            return new RoutingDetailMaterialModel(entity);
        }

        public override void Add(object param)
        {
            // A parameter that is not an int gives 0, so the new row starts without a product. For
            // example, param 42 selects product 42, while the string "42" gives 0.
            int id = (param is int) ? Convert.ToInt32(param) : default(int);

            // New rows get quantity 1, no sequence, the Processing type and the Other material
            // type.
            var routingDetailMaterial = new RoutingDetailMaterial
            {
                Sequence = null,
                Quantity = 1,
                TypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"),
                MaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Other"),
            };

            // The entity goes into the father collection first. Its row view model is then created
            // with the step's window and context.
            FatherCollection.Add(routingDetailMaterial);
            var itemViewModel = new RoutingDetailMaterialCollectionItemViewModel(new RoutingDetailMaterialModel(routingDetailMaterial), RoutingDetailCollectionItemViewModel.Window, RoutingDetailCollectionItemViewModel.DbContext, this);
            // Setting ProductId through the row view model also makes the parent list re-check its
            // commands whenever the id differs from the new entity's.
            itemViewModel.ProductId = id;
            // The new row is appended to the backing field directly rather than through the
            // property getter.
            _routingDetailMaterialCollectionItemViewModels.Add(itemViewModel);
        }

        /// <summary>
        /// The rows are edited in place, as in the step's other material lists.
        /// </summary>
        public override void Edit(RoutingDetailMaterialModel model)
        {
        }

        public override void Delete(RoutingDetailMaterialModel model)
        {
            // Rows that were never saved only leave the father collection. Saved rows are also
            // removed from the context, so the delete reaches the database on save.
            FatherCollection.Remove(model.Entity);

            if (!model.Entity.IsNew)
            {
                DbContext.RoutingDetailMaterials.Remove(model.Entity);
            }

            // The matching row view model is found by model reference, and First throws if no row
            // wraps this model.
            var first = RoutingDetailMaterialCollectionItemViewModels.Where(x => x.Model == model).First();

            RoutingDetailMaterialCollectionItemViewModels.Remove(first);
        }
    }
}
