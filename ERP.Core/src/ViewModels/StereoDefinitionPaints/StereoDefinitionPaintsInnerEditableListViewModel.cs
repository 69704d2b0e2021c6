/*
 * Shows one paint slot per painting unit of a stereo definition, backed by the definition's shared
 * ink collection. On first read the slot list is built, and each slot takes the paint of its
 * sequence or a new empty paint added to that collection. Delete removes a paint from the
 * collection and from the database context, then refills its slot the same way, so every slot
 * always has a record.
 */
using ERP.Core.Models;
using ERP.Domain.Components;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.StereoDefinitionPaints
{
    /// <summary>
    /// Keeps a fixed number of paint slots of a stereo definition, one per painting unit, beside
    /// its ink slots in the same collection: the paint slots take the sequences after the printing
    /// units (printingUnits .. printingUnits + paintingUnits - 1).
    /// </summary>
    public class StereoDefinitionPaintsInnerEditableListViewModel : BaseInnerEditableListViewModel<StereoDefinitionInkModel, Database.StereoDefinitionInk>
    {
        /// <summary>
        /// Read from the settings on every use; both the constructor's filter and newly created
        /// paints rely on it.
        /// </summary>
        private static int PaintMaterialTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint");

        public int ElementsNumber { get; set; }

        public int FirstSequence { get; set; }

        private ObservableCollection<StereoDefinitionPaintCollectionItemViewModel> _stereoDefinitionPaintCollectionItemViewModels;
        public ObservableCollection<StereoDefinitionPaintCollectionItemViewModel> StereoDefinitionPaintCollectionItemViewModels
        {
            get
            {
                // Built once, so changing ElementsNumber or FirstSequence after the first read has
                // no effect.
                if (_stereoDefinitionPaintCollectionItemViewModels == null)
                {
                    _stereoDefinitionPaintCollectionItemViewModels = new ObservableCollection<StereoDefinitionPaintCollectionItemViewModel>();
                    // Example: with 4 printing units and 2 painting units, the slots hold
                    // sequences 4 and 5.
                    for (int item = 0; item < ElementsNumber; item++)
                        _stereoDefinitionPaintCollectionItemViewModels.Add(new StereoDefinitionPaintCollectionItemViewModel(GetStereoDefinitionPaintModel(FirstSequence + item), Window, DbContext));
                }
                return _stereoDefinitionPaintCollectionItemViewModels;
            }
        }

        public StereoDefinitionPaintsInnerEditableListViewModel(ObservableCollection<Database.StereoDefinitionInk> fatherCollection, Database.ErpDatabaseContainer dbContext, int paintingUnits, int printingUnits) :
            base(fatherCollection, dbContext, x => x != null && x.MaterialTypeId == PaintMaterialTypeId && x.IsDeleted == false)
        {
            ElementsNumber = paintingUnits;
            FirstSequence = printingUnits;
        }

        public override void Add(object param)
        {
        }

        public override void Edit(StereoDefinitionInkModel model)
        {
        }

        /// <summary>
        /// Takes the paint out and puts an empty paint of the same sequence in its slot.
        /// </summary>
        public override void Delete(StereoDefinitionInkModel model)
        {
            FatherCollection.Remove(model.Entity);
            // A record that was saved, or is tracked as added, is removed from the context too;
            // for an added record this only stops it being inserted.
            if (model.Entity.IsNew == false || DbContext.Entry(model.Entity).State == EntityState.Added)
                DbContext.Set<Database.StereoDefinitionInk>().Remove(model.Entity);

            var viewModel = StereoDefinitionPaintCollectionItemViewModels.FirstOrDefault(x => x.Model.Entity == model.Entity);
            if (viewModel != null)
                viewModel.Model = GetStereoDefinitionPaintModel(model.Entity.Sequence.Value);
        }

        public override StereoDefinitionInkModel ModelBuilder(Database.StereoDefinitionInk entity)
        {
            return new StereoDefinitionInkModel(entity);
        }

        private StereoDefinitionInkModel GetStereoDefinitionPaintModel(int sequence)
        {
            // Takes the first matching paint of that sequence; if there is none, a new one is
            // added to the collection so the slot still has a record to edit.
            var paint = FatherCollection.ToList().Where(Predicate).FirstOrDefault(x => x.Sequence == sequence);
            if (paint == null)
            {
                paint = new Database.StereoDefinitionInk { Sequence = sequence, MaterialTypeId = PaintMaterialTypeId };
                FatherCollection.Add(paint);
            }
            return new StereoDefinitionInkModel(paint);
        }
    }
}
