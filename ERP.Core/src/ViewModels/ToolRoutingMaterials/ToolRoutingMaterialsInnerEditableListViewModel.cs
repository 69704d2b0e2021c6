/*
 * Manages the editable list of tool routing materials held in a parent entity's collection. Each
 * entity is wrapped in a collection item view model that shares this list's DbContext and window.
 * Add and Delete change the parent collection, the context and the wrapper collection together so
 * the three stay in step.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.ToolRoutingMaterials
{
    public class ToolRoutingMaterialsInnerEditableListViewModel : BaseInnerEditableListViewModel<ToolRoutingMaterialModel, ToolRoutingMaterial>
    {
        #region Propriedades
        System.Collections.ObjectModel.ObservableCollection<ToolRoutingMaterialCollectionItemViewModel> _toolRoutingMaterialCollectionItemViewModels;
        public System.Collections.ObjectModel.ObservableCollection<ToolRoutingMaterialCollectionItemViewModel> ToolRoutingMaterialCollectionItemViewModels
        {
            get
            {
                // Built once from ModelsList; later changes go through Add and Delete, which
                // update this collection by hand.
                if( _toolRoutingMaterialCollectionItemViewModels == null )
                {
                    _toolRoutingMaterialCollectionItemViewModels = new System.Collections.ObjectModel.ObservableCollection<ToolRoutingMaterialCollectionItemViewModel>( 
                        ModelsList.Select( x => new ToolRoutingMaterialCollectionItemViewModel( x, base.Window, DbContext, this ) ) );
                }

                return _toolRoutingMaterialCollectionItemViewModels;
            }
        }
        #endregion Propriedades
        #region Construtores
        public ToolRoutingMaterialsInnerEditableListViewModel(System.Collections.ObjectModel.ObservableCollection<ToolRoutingMaterial> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
        }
        #endregion Construtores
        #region Métodos
        public override void Add( object param )
        {
            // New rows start with quantity 1 and with type and material type ids read from
            // application settings.
            var ToolRoutingMaterial = new ToolRoutingMaterial()
            {
                Quantity = decimal.One,
                TypeId = AppSettings.GetValue<int>( "Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing" ),
                MaterialTypeId = AppSettings.GetValue<int>( "Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Other" )
            };

            // The entity goes into the parent collection first, then gets a wrapper that uses the
            // same context and window as the existing rows.
            FatherCollection.Add( ToolRoutingMaterial );
            ToolRoutingMaterialCollectionItemViewModel newItemModel = new ToolRoutingMaterialCollectionItemViewModel( new ToolRoutingMaterialModel( ToolRoutingMaterial ), base.Window, this.DbContext, this );
            ToolRoutingMaterialCollectionItemViewModels.Add( newItemModel );
        }

        public override void Edit(ToolRoutingMaterialModel model)
        {
        }

        public override void Delete(ToolRoutingMaterialModel model)
        {
            FatherCollection.Remove( model.Entity );
            // A row that was never saved is only detached, since there is nothing to delete in the
            // database; a saved row is marked for deletion when the context is saved.
            if( model.Entity.IsNew )
            {
                DbContext.Entry( model.Entity ).State = System.Data.Entity.EntityState.Detached;
            }
            else
            {
                DbContext.Set<ToolRoutingMaterial>().Remove( model.Entity );
            }

            // The wrapper is found by reference to the given model, so the model must be one held
            // by a wrapper in this list, otherwise First throws.
            var itemModel = ToolRoutingMaterialCollectionItemViewModels.Where( x => x.Model == model ).First();
            ToolRoutingMaterialCollectionItemViewModels.Remove( itemModel );
        }

        public override ToolRoutingMaterialModel ModelBuilder(ToolRoutingMaterial entity)
        {
            return new ToolRoutingMaterialModel(entity);
        }

        #endregion Métodos


    }

}
