/*
 * Edits the product ranges held in a parent entity collection (FatherCollection), keeping that
 * collection, the database context and a list of item view models in step. The item view models
 * are built lazily from ModelsList. After that, Add and Delete change the parent collection and
 * the item list together rather than rebuilding it. Edit is a no-op, and Dispose disposes every
 * item view model that was built.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Dynamic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class PaperTypeProductRangesInnerEditableListViewModel : BaseInnerEditableListViewModel<PaperTypeProductRangeModel, PaperTypeProductRange>
    {
        #region Attributes
        private ObservableCollection<PaperTypeProductRangeCollectionItemViewModel> _paperTypeProductRangeCollectionItemViewModels;
        #endregion

        #region Properties
        #region Items View Model Collection
        public ObservableCollection<PaperTypeProductRangeCollectionItemViewModel> PaperTypeProductRangeCollectionItemViewModels
        {
            get
            {
                if (_paperTypeProductRangeCollectionItemViewModels == null)
                {
                    // Built once from ModelsList, with each item sharing this list's window and
                    // context and pointing back to this list as its owner.
                    _paperTypeProductRangeCollectionItemViewModels = new ObservableCollection<PaperTypeProductRangeCollectionItemViewModel>(ModelsList.Select(x => new PaperTypeProductRangeCollectionItemViewModel(x, Window, DbContext, this)));
                }

                return _paperTypeProductRangeCollectionItemViewModels;
            }
        }
        #endregion
        #endregion

        #region Constructors
        public PaperTypeProductRangesInnerEditableListViewModel(ObservableCollection<PaperTypeProductRange> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }
        #endregion

        #region Methods
        public override PaperTypeProductRangeModel ModelBuilder(PaperTypeProductRange entity)
        {
            return new PaperTypeProductRangeModel(entity);
        }

        #region CRUD
        public override void Add(object param)
        {
            // A blank entity goes into the parent collection, and a new model and item view model
            // wrap that same instance.
            var x = new PaperTypeProductRange();
            FatherCollection.Add(x);

            PaperTypeProductRangeCollectionItemViewModels.Add(new PaperTypeProductRangeCollectionItemViewModel(new PaperTypeProductRangeModel(x), Window, DbContext, this));
        }

        public override void Edit(PaperTypeProductRangeModel model)
        {
        }

        public override void Delete(PaperTypeProductRangeModel model)
        {
            FatherCollection.Remove(model.Entity);

            // Entities not yet stored only leave the parent collection. Stored ones are also
            // removed from the context's set, so the deletion reaches the database on save.
            if (!model.Entity.IsNew)
            {
                DbContext.Set<PaperTypeProductRange>().Remove(model.Entity);
            }

            // Matches the item by model reference; First throws if no item wraps this model.
            PaperTypeProductRangeCollectionItemViewModels.Remove(PaperTypeProductRangeCollectionItemViewModels.First(x => x.Model == model));
        }
        #endregion

        #region IDisposable Support
        #region Attributes
        private bool disposedValue;
        #endregion

        #region Properties

        #endregion

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Each item is disposed before the list is cleared and dropped, so the items'
                    // own product search lists are released too.
                    if (_paperTypeProductRangeCollectionItemViewModels != null)
                    {
                        foreach (var item in _paperTypeProductRangeCollectionItemViewModels)
                        {
                            item.Dispose();
                        }
                        _paperTypeProductRangeCollectionItemViewModels.Clear();
                        _paperTypeProductRangeCollectionItemViewModels = null;
                    }
                }

                disposedValue = true;
            }
        }
        #endregion
        #endregion
    }
}
