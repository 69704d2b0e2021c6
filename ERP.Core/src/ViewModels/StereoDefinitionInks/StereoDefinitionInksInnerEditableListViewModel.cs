/*
 * Keeps a fixed number of ink slots for a stereo definition, one per sequence from 0 to
 * ElementsNumber minus 1. Each slot is a collection item view model over the ink entity with that
 * sequence. A missing ink is created on demand and added to the parent collection. Delete removes
 * an ink from the parent collection, and also from the context when it is saved or pending insert,
 * then resets the matching slot to a fresh blank ink. The base Predicate, set in the constructor,
 * limits which inks count as present.
 */
using ERP.Core.Models;
using ERP.Domain.Components;
using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.StereoDefinitionInks
{
    public class StereoDefinitionInksInnerEditableListViewModel : BaseInnerEditableListViewModel<StereoDefinitionInkModel, Database.StereoDefinitionInk>
    {
        public int ElementsNumber { get; set; }

        private StereoDefinitionModel _fatherModel;
		public StereoDefinitionModel FatherModel
        {
			get { return _fatherModel; }
			set { _fatherModel = value; NotifyPropertyChanged("FatherModel"); }
		}

        private ObservableCollection<StereoDefinitionInkCollectionItemViewModel> _stereoDefinitionInkCollectionItemViewModels;
        public ObservableCollection<StereoDefinitionInkCollectionItemViewModel> StereoDefinitionInkCollectionItemViewModels
        {
            get
            {
                // The slots are built once, on first read. Reading this property can add blank
                // inks to FatherCollection, and a later change to ElementsNumber does not resize
                // the list.
                if (_stereoDefinitionInkCollectionItemViewModels == null)
                {
                    _stereoDefinitionInkCollectionItemViewModels = new ObservableCollection<StereoDefinitionInkCollectionItemViewModel>();

                    for (int item = 0; item < ElementsNumber; item++)
                    {
                        _stereoDefinitionInkCollectionItemViewModels.Add(new StereoDefinitionInkCollectionItemViewModel(GetStereoDefinitionInkModel(item), Window, DbContext, this));
                    }
                }

                return _stereoDefinitionInkCollectionItemViewModels;
            }
        }

        /// <summary>
        /// The Predicate passed to the base admits only non-null, non-deleted inks whose
        /// MaterialTypeId equals the colour material type read from AppSettings.
        /// </summary>
        public StereoDefinitionInksInnerEditableListViewModel(ObservableCollection<Database.StereoDefinitionInk> fatherCollection, Database.ErpDatabaseContainer dbContext, int elementsNumber, StereoDefinitionModel fatherModel) :
            base(fatherCollection, dbContext, x => x != null && x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color") && x.IsDeleted == false)
        {
            ElementsNumber = elementsNumber;
            FatherModel = fatherModel;
        }

        public override void Add(object param)
        {

        }
        public override void Edit(StereoDefinitionInkModel model)
        {
        }
        public override void Delete(StereoDefinitionInkModel model)
        {
            FatherCollection.Remove(model.Entity);
            // An entity whose IsNew is false, or that the context tracks as Added, is removed from
            // the context's set. For an Added entity this cancels the pending insert.
            if (model.Entity.IsNew == false || DbContext.Entry(model.Entity).State == EntityState.Added)
            {
                DbContext.Set<Database.StereoDefinitionInk>().Remove(model.Entity);
            }

            // Sequence is used directly as the slot index, so the slot list must already have been
            // built and the deleted ink's Sequence must be set and below ElementsNumber.
            var viewModel = _stereoDefinitionInkCollectionItemViewModels.ElementAt(model.Entity.Sequence.Value);

            viewModel.Coverage_perc = null;
            viewModel.SheetCoverage_cmq = null;
            viewModel.PieceCoverage_cmq = null;


            // Because the deleted entity has left FatherCollection, this creates a new blank ink
            // with the same sequence and adds it. Deleting the ink at sequence 2, for example,
            // leaves slot 2 holding a fresh entity with Sequence 2.
            viewModel.Model = GetStereoDefinitionInkModel(model.Entity.Sequence.Value);
            viewModel.ProductsSearchListViewModel.SelectedModel = null;
            viewModel.Model.Entity.StereoProductId = null;

            viewModel.StereoProductsSearchListViewModel.SelectedModel = null;
        }

        public override StereoDefinitionInkModel ModelBuilder(Database.StereoDefinitionInk entity)
        {
            return new StereoDefinitionInkModel(entity);
        }

        private StereoDefinitionInkModel GetStereoDefinitionInkModel(int sequence)
        {
            // ToList takes a snapshot before filtering. This returns the first existing ink that
            // passes the Predicate and has the given sequence, or otherwise builds one of the
            // colour material type and adds it to FatherCollection.
            if (FatherCollection.ToList().Where(this.Predicate).Any(x => x.Sequence == sequence))
            {

                return new StereoDefinitionInkModel(FatherCollection.ToList().Where(this.Predicate).First(x => x.Sequence == sequence));
            }

            var dbModel = new Database.StereoDefinitionInk() { Sequence = sequence, MaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color") };

            FatherCollection.Add(dbModel);

            return new StereoDefinitionInkModel(dbModel);
        }

    }
}
