/*
 * Manages the inline-edited list of processing materials that belong to a bill-of-materials
 * routing. The base receives the parent entity collection, the database context and a filter that
 * keeps non-deleted rows whose type is Processing and whose material type is Other, both ids read
 * from app settings. Each row is wrapped in an item view model built from the owning edit view
 * model's Window and DbContext. Add and Delete keep the parent entity collection, the context and
 * the wrapper collection in step. Delete calls the weight-update callback when the removed
 * entity's ShouldIncreaseConaiWeight flag is set.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.BomRoutingMaterials;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using ERP.Core.Interfaces.ViewModels;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Domain;
using System.Data.Entity;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.ViewModels
{
    public class BomRoutingMaterialsInnerEditableListViewModel : BaseInnerEditableListViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        #region Members

        /// <summary>
        /// Product-type ids are copied from ProductGroupProductTypes when the instance is created.
        /// </summary>
        int _colorProductTypeId = ProductGroupProductTypes.Color;
        int _paintProductTypeId = ProductGroupProductTypes.Paint;
        int _clicheProductTypeId = ProductGroupProductTypes.Cliche;
        int _processingMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
        private BomRoutingEditViewModel _bomRoutingEditView;
        private ObservableCollection<BomRoutingMaterialCollectionItemViewModel> _bomRoutingMaterialCollectionItemViewModels;

        #endregion

        #region Properties

        public BomRoutingEditViewModel BomRoutingEditViewModel
        {
            get => _bomRoutingEditView;
            set
            {
                _bomRoutingEditView = value;
                NotifyPropertyChanged("BomRoutingEditViewModel");
            }
        }

        public ObservableCollection<BomRoutingMaterialCollectionItemViewModel> BomRoutingMaterialCollectionItemViewModels
        {
            get
            {
                if (_bomRoutingMaterialCollectionItemViewModels == null)
                {
                    // The collection is built on first read from ModelsList, so it reflects the
                    // filtered rows at that moment; after that, Add and Delete change it directly.
                    // BomRoutingEditViewModel must already be set, because each wrapper takes its
                    // Window and DbContext.
                    _bomRoutingMaterialCollectionItemViewModels = new ObservableCollection<BomRoutingMaterialCollectionItemViewModel>(
                        ModelsList.Select(x => new BomRoutingMaterialCollectionItemViewModel(x, BomRoutingEditViewModel.Window, BomRoutingEditViewModel.DbContext, this, UpdateBomWeight)));
                }

                return _bomRoutingMaterialCollectionItemViewModels;
            }
            set
            {
                _bomRoutingMaterialCollectionItemViewModels = value;
                NotifyPropertyChanged("BomRoutingMaterialCollectionItemViewModels");
            }
        }

        public BomRoutingModel BomRoutingModel { get; private set; }

        #endregion


        #region Actions

        /// <summary>
        /// Callback given to the constructor, null by default, and handed to every row wrapper. It
        /// is called with ?., so a null value is skipped.
        /// </summary>
        public Action UpdateBomWeight { get; set; }

        #endregion


        /// <summary>
        /// The filter reads both setting ids each time it is evaluated. The extra MaterialTypeId !=
        /// 0 check rejects rows with an unset material type even if the Other setting were zero.
        /// </summary>
        public BomRoutingMaterialsInnerEditableListViewModel(
            BomRoutingEditViewModel bomRoutingEditViewModel,
            ObservableCollection<BomRoutingMaterial> fatherCollection,
            ErpDatabaseContainer dbContext,
            Action updateBomWeight = null) : base(fatherCollection, dbContext,
            x => !x.IsDeleted && x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Other") &&
                              x.MaterialTypeId != 0 && x.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"))
        {
            UpdateBomWeight = updateBomWeight;
            // Wraps the routing entity reached through the edit view model's entity in a new model
            // instance, separate from the edit view model's own Model.
            BomRoutingModel = new BomRoutingModel(bomRoutingEditViewModel.Model.Entity.BomRouting);
            BomRoutingEditViewModel = bomRoutingEditViewModel;
        }

        #region Methods

        public override BomRoutingMaterialModel ModelBuilder(BomRoutingMaterial entity) => new BomRoutingMaterialModel(entity);

        public override void Add(object param)
        {
            // Only a boxed int is taken as the product id; anything else, including null, gives 0.
            // For example, Add(42) gives 42, while Add("42") gives 0.
            var productId = param is int integer ? Convert.ToInt32(param) : 0;

            // Type and material type are set to Processing and Other, so the new row matches the
            // same filter the list was loaded with. Quantity starts at 1 and Sequence is left
            // empty.
            var materialNewForCollection = new BomRoutingMaterial
            {
                Sequence = null,
                Quantity = 1,
                TypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing"),
                MaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Other")
            };
            //Agregamos el objeto a la colección principal del BomRouting
            FatherCollection.Add(materialNewForCollection);

            //Creamos un model para el observable collection
            var newMaterialModel = new BomRoutingMaterialModel(materialNewForCollection);
            //Insertamos en la colección principal
            var bomRoutingInnerViewModel = new BomRoutingMaterialCollectionItemViewModel(newMaterialModel, BomRoutingEditViewModel.Window, BomRoutingEditViewModel.DbContext, this, UpdateBomWeight);
            bomRoutingInnerViewModel.ProductId = productId;
            // Reading the property here first builds the collection from ModelsList if it has not
            // been built yet.
            BomRoutingMaterialCollectionItemViewModels.Add(bomRoutingInnerViewModel);
        }

        /// <summary>
        /// Rows are edited inline in the list; no edit form is opened.
        /// </summary>
        public override void Edit(BomRoutingMaterialModel model)
        {
        }

        public override void Delete(BomRoutingMaterialModel model)
        {
            //Eliminar practicamente el modelo del observable collection
            //y el objeto/itemmodel question
            //1) Eliminar de la colección del padre
            FatherCollection.Remove(model.Entity);
            //2) Si no es nuevo, eliminar del contexto
            if (!model.Entity.IsNew)
            {
                // A saved row is marked as deleted in the context and is removed on save. A new
                // row was never stored, so it is detached instead, and saving will not insert it.
                DbContext.Set<BomRoutingMaterial>().Remove(model.Entity);
            }
            else
            {
                //De lo contrario, removerlo del cache
                DbContext.Entry(model.Entity).State = EntityState.Detached;
            }
            // The wrapper is matched by == on its Model, and First throws
            // InvalidOperationException if no wrapper holds this model.
            var bomRoutingMaterialViewModelToRemove = BomRoutingMaterialCollectionItemViewModels.Where(x => x.Model == model).First();
            BomRoutingMaterialCollectionItemViewModels.Remove(bomRoutingMaterialViewModelToRemove);
            // The flag is read after removal, which still works because the entity object remains
            // in memory.
            if (model.Entity.ShouldIncreaseConaiWeight)
            {
                //Actualizar los valores de las racetas
                UpdateBomWeight?.Invoke();
            }
        }

        #endregion

    }
}
