/*
 * Manages the alternative tools attached to a product and keeps two lists in step. One is the
 * parent-owned entity collection behind ModelsList. The other is a lazily built collection of
 * per-row item view models, each sharing this view model's window and database context. Add
 * creates an entity bound to the product's tool and appends it to both lists. Delete removes it
 * from both and, if the context tracks it, from the context set. Each change raises a ModelsList
 * notice.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.AlternativeTools;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.ViewModels.AlternativeTools
{
    public class AlternativeToolsInnerEditableListViewModel : BaseInnerEditableListViewModel<AlternativeToolModel, AlternativeTool>
    {
        private int _toolId;
        public int ToolId { get { return _toolId; } set { _toolId = value; NotifyPropertyChanged(nameof(ToolId)); } }

        private ProductModel _productModel;
        public ProductModel ProductModel { get { return _productModel; } set { _productModel = value; NotifyPropertyChanged(nameof(ProductModel)); } }

        private ObservableCollection<AlternativeToolsCollectionItemViewModel> _alternativeToolsCollectionItemViewModels;
        public ObservableCollection<AlternativeToolsCollectionItemViewModel> AlternativeToolsCollectionItemViewModels
        {
            get
            {
                if (_alternativeToolsCollectionItemViewModels == null)
                {
                    // Built once from ModelsList on first read and never rebuilt, so Add and
                    // Delete must mirror every change into it by hand.
                    _alternativeToolsCollectionItemViewModels =
                        new ObservableCollection<AlternativeToolsCollectionItemViewModel>(
                            ModelsList.Select(x => new AlternativeToolsCollectionItemViewModel(x, Window, DbContext, this)));
                }

                return _alternativeToolsCollectionItemViewModels;
            }
        }

        public AlternativeToolsInnerEditableListViewModel(ProductModel productModel, ObservableCollection<AlternativeTool> fatherCollection, ErpDatabaseContainer dbContext) : base(
            fatherCollection, dbContext)
        {
            this.ProductModel = productModel;
        }

        public override void Add(object param)
        {
            // The new entity references the product's tool by both key and navigation property;
            // ProductModel and its ToolModel must be set before Add is called.
            var entity = new AlternativeTool { ToolId = this.ProductModel.ToolModel.Entity.Id, Tool = this.ProductModel.ToolModel.Entity };
            var item = new AlternativeToolModel(entity);
            this.FatherCollection.Add(entity);

            // If the item collection has not been built yet it is left alone, because its first
            // read will create it from ModelsList after this change; adding here as well would
            // show the row twice.
            if (_alternativeToolsCollectionItemViewModels != null)
            {
                this.AlternativeToolsCollectionItemViewModels.Add(new AlternativeToolsCollectionItemViewModel(item, this.Window, this.DbContext, this));
            }
            
            this.NotifyPropertyChanged(nameof(ModelsList));
        }

        public override void Delete(AlternativeToolModel model)
        {
            this.FatherCollection.Remove(model.Entity);

            // Entities the context does not track (Detached) are only removed from the collection;
            // tracked ones are also removed from the set so the deletion is saved with the
            // context.
            if (this.DbContext.Entry(model.Entity).State != EntityState.Detached)
            {
                this.DbContext.Set<AlternativeTool>().Remove(model.Entity);
            }

            // The row is found by reference to the model, and First throws
            // InvalidOperationException if no item view model wraps it.
            this.AlternativeToolsCollectionItemViewModels.Remove(AlternativeToolsCollectionItemViewModels.First(x => x.Model == model));
            NotifyPropertyChanged(nameof(ModelsList));
        }

        public override void Edit(AlternativeToolModel model) { }

        public override AlternativeToolModel ModelBuilder(AlternativeTool entity)
        {
            return new AlternativeToolModel(entity);
        }
    }
}
