/*
 * Shows the lots of one sales catalog row as an editable inner list and opens add and edit dialogs
 * over lot models that wrap database entities. The constructor stores the parent row model so that
 * new lots can be tied to that row's entity.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SalesCatalogRowLots;
using ERP.Database;

namespace ERP.Core.ViewModels.SalesCatalogRowLots
{
    public class SalesCatalogRowLotsInnerEditableListViewModel : BaseInnerEditableListViewModel<SalesCatalogRowLotModel, Database.SalesCatalogRowLot>
    {
        public ObservableCollection<SalesCatalogRowLotModel> ModelsList
        {
            get
            {
                // This is rebuilt on every read: the parent collection is filtered by the base
                // Predicate, sorted by ascending Quantity, and each entity is wrapped in a fresh
                // model, so changes to the returned collection do not reach the parent collection.
                return new ObservableCollection<SalesCatalogRowLotModel>(FatherCollection.Where(this.Predicate).OrderBy(x => x.Quantity).Select(child => ModelBuilder(child)));
            }
        }

		public SalesCatalogRowModel FatherModel { get; set; }

        public SalesCatalogRowLotsInnerEditableListViewModel(ObservableCollection<SalesCatalogRowLot> fatherCollection, ErpDatabaseContainer dbContext, SalesCatalogRowModel fatherModel) : base(fatherCollection, dbContext)
        {
			FatherModel = fatherModel;
        }

        public override void Add(object param)
        {
			// The new lot entity is linked to the parent row's entity before the add dialog opens,
			// so the dialog edits a lot that already belongs to that row.
			WindowsManager.OpenWindowDialog(new AddWindow(new SalesCatalogRowLotAdd(this, new SalesCatalogRowLotModel(new SalesCatalogRowLot() { SalesCatalogRow = FatherModel.Entity })), false), Window, "SalesCatalogRowLots.SalesCatalogRowLotAdd.Title.Label");
        }

        public override void Delete(SalesCatalogRowLotModel model)
        {
        }

        public override void Edit(SalesCatalogRowLotModel model)
        {
			WindowsManager.OpenWindowDialog(new EditWindow(new SalesCatalogRowLotEdit(this, model), false), Window, "SalesCatalogRowLots.SalesCatalogRowLotEdit.Title.Label");
		}

        public override SalesCatalogRowLotModel ModelBuilder(SalesCatalogRowLot entity)
        {
            return new SalesCatalogRowLotModel(entity);
        }
    }
}
