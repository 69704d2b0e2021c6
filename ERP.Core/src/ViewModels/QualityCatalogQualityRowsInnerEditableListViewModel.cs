/*
 * Backs the editable quality rows of one quality catalog. Add and edit open centred 1000x500
 * dialogs that receive this view model. A bulk-add command opens a dialog over the whole parent
 * collection and the database context, and is enabled only while some non-deleted row has a
 * nonzero price. Because that condition depends on row contents, it is re-evaluated on each
 * validation tick. After the bulk-add dialog, a change notification for ModelsList makes bindings
 * re-read the rows.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.QualityCatalogRows;
using ERP.Core.UserControls.QualityCatalogRows.QualityCatalogQualityRows;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
	public class QualityCatalogQualityRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<QualityCatalogQualityRowModel, QualityCatalogQualityRow>
	{
		#region Fields

		private DelegateCommand _bulkAddQualityCatalogQualityRowQuantitiesCommand;

		#endregion Fields

		#region Properties

		public DelegateCommand BulkAddQualityCatalogQualityRowQuantitiesCommand
		{
			get
			{
				// Created once, so each validation tick re-queries the same instance that bindings
				// hold.
				if (_bulkAddQualityCatalogQualityRowQuantitiesCommand == null)
				{
					_bulkAddQualityCatalogQualityRowQuantitiesCommand = new DelegateCommand(
						param => { BulkAddQualityCatalogQualityRowQuantities(); },
						param => { return CanBulkAddQualityCatalogQualityRowQuantities(); }
					);
				}
				return _bulkAddQualityCatalogQualityRowQuantitiesCommand;
			}
		}

		public string PriceString
		{
			get
			{
				// Same rule as the paper-type list: 1 gives the price label plus the m² label, and
				// e.g. 1000 gives "price x 1000 (m²)".
				int priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

				return priceManagement == 1 ?
					Resources.Entities_Default_Properties_Price_Label + " (" + Resources.Entities_Widget_Properties_M2_Label + ")"
					: string.Format("{0} x {1} ({2})", Resources.Entities_Default_Properties_Price_Label, priceManagement, Resources.Entities_Widget_Properties_M2_Label);
			}
		}

		public QualityCatalog QualityCatalog { get; set; }

		#endregion Properties

		#region Constructors

		public QualityCatalogQualityRowsInnerEditableListViewModel(ObservableCollection<QualityCatalogQualityRow> fatherCollection, ErpDatabaseContainer dbContext, QualityCatalog qualityCatalog) : base(fatherCollection, dbContext)
		{
			QualityCatalog = qualityCatalog;
		}

		#endregion Constructors

		public override QualityCatalogQualityRowModel ModelBuilder(QualityCatalogQualityRow entity)
		{
			return new QualityCatalogQualityRowModel(entity);
		}

		public override void Add(object param)
		{
			// The dialog gets this view model together with a model wrapping a blank entity.
			AddWindow newWindow = new AddWindow(new QualityCatalogQualityRowAdd(this, new QualityCatalogQualityRowModel(new QualityCatalogQualityRow())), false)
			{
				WindowStartupLocation = WindowStartupLocation.CenterScreen,
				Width = 1000,
				Height = 500
			};
			WindowsManager.OpenWindowDialog(
				newWindow,
				Window,
				"QualityCatalogQualityRows.QualityCatalogQualityRowAdd.Title.Label"
			);
		}

		public override void Edit(QualityCatalogQualityRowModel model)
		{
			EditWindow newWindow = new EditWindow(new QualityCatalogQualityRowEdit(this, model), false)
			{
				WindowStartupLocation = WindowStartupLocation.CenterScreen,
				Width = 1000,
				Height = 500
			};
			WindowsManager.OpenWindowDialog(
				newWindow,
				Window,
				"QualityCatalogQualityRows.QualityCatalogQualityRowEdit.Title.Label"
			);
		}

		public override void Delete(QualityCatalogQualityRowModel model)
		{
		}

		public override Task OnValidationTickElapsed()
		{
			// Prices and deletion flags change without notifying the command, so CanExecute is
			// re-queried before the base tick logic runs.
			BulkAddQualityCatalogQualityRowQuantitiesCommand.RaiseCanExecuteChanged();
			return base.OnValidationTickElapsed();
		}

		#region BulkAddQualityCatalogQualityRowQuantities Methods

		private bool CanBulkAddQualityCatalogQualityRowQuantities()
		{
			// Returns false on an empty collection.
			return FatherCollection.Any(x => !x.IsDeleted && x.Price != decimal.Zero);
		}

		private async Task BulkAddQualityCatalogQualityRowQuantities()
		{
			// The dialog works on the entity collection and the shared context, not on models.
			Child newChild = new Child(new BulkAddQualityCatalogQualityRowQuantities(FatherCollection, DbContext))
			{
				WindowStartupLocation = WindowStartupLocation.CenterScreen
			};
			newChild.SetStaticDimensions(700, 500);

			// The callback raises the ModelsList notification, so rows added by the dialog appear
			// in the bound list.
			WindowsManager.OpenWindowDialog(
				newChild,
				Window,
				"QualityCatalog.BulkAddQualityCatalogQualityRowQuantities.Text",
				() => NotifyPropertyChanged("ModelsList"));
		}

		#endregion BulkAddQualityCatalogQualityRowQuantities Methods
	}
}
