/*
 * Shows the paper-type rows of a parent collection as sorted models, opens add and edit dialogs
 * that receive this view model, and recalculates prices in place on the shared row entities.
 * Within each paper type, the row with no flute definition holds the base price. Each row that has
 * a flute gets that base price times the flute's take-up factor.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.QualityCatalogRows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
	public class QualityCatalogPaperTypeRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<QualityCatalogPaperTypeRowModel, QualityCatalogPaperTypeRow>
	{
		#region Fields

		private Interfaces.DelegateCommand _recalculateCommand;

		#endregion Fields

		#region Properties

		public Interfaces.DelegateCommand RecalculateCommand
		{
			get
			{
				if (_recalculateCommand == null)
				{
					_recalculateCommand = new Interfaces.DelegateCommand(
						param => { Recalculate(param); },
						param => { return true; }
					);
				}
				return _recalculateCommand;
			}
		}

		public string PriceString
		{
			get
			{
				// A setting of 1 gives the price label followed by the m² label in parentheses;
				// any other value, e.g. 1000, gives "price x 1000 (m²)".
				int priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

				return priceManagement == 1 ?
					Resources.Entities_Default_Properties_Price_Label + " (" + Resources.Entities_Widget_Properties_M2_Label + ")"
					: string.Format("{0} x {1} ({2})", Resources.Entities_Default_Properties_Price_Label, priceManagement, Resources.Entities_Widget_Properties_M2_Label);
			}
		}

		public ObservableCollection<QualityCatalogPaperTypeRowModel> ModelsList
		{
			get
			{
				// A new collection is built on every read from rows passing Predicate, so the list
				// changes only when bindings read it again; sorting by paper type code first keeps
				// each paper type's rows together.
				return new ObservableCollection<QualityCatalogPaperTypeRowModel>(
					from child in FatherCollection.Where(Predicate)
					select ModelBuilder(child)
					into m
					orderby m.PaperTypeCode, m.Entity.Price, m.FluteDefinitionCode
					select m);
			}
		}

		#endregion Properties

		#region Constructors

		public QualityCatalogPaperTypeRowsInnerEditableListViewModel(
			ObservableCollection<QualityCatalogPaperTypeRow> fatherCollection,
			ErpDatabaseContainer dbContext
		) : base(fatherCollection, dbContext)
		{
		}

		#endregion Constructors

		public override QualityCatalogPaperTypeRowModel ModelBuilder(QualityCatalogPaperTypeRow entity)
		{
			return new QualityCatalogPaperTypeRowModel(entity);
		}

		public override void Add(object param)
		{
			WindowsManager.OpenWindowDialog(
				new AddWindow(new QualityCatalogPaperTypeRowAdd(this, new QualityCatalogPaperTypeRowModel(new QualityCatalogPaperTypeRow())), false),
				Window,
				"Destinations.DestinationAdd.Title.Label"
			);
		}

		public override void Edit(QualityCatalogPaperTypeRowModel model)
		{
			WindowsManager.OpenWindowDialog(
				new EditWindow(new QualityCatalogPaperTypeRowEdit(this, model), false),
				Window,
				"Destinations.DestinationEdit.Title.Label"
			);
		}

		public override void Delete(QualityCatalogPaperTypeRowModel model)
		{
		}

		#region Recalculate Methods

		public void Recalculate(object param)
		{
			// Take-up factors are read through a separate container on the selected connection
			// string, with one query per flute row.
			using (var container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				foreach (IGrouping<int, QualityCatalogPaperTypeRow> group in FatherCollection.GroupBy(x => x.PaperTypeId))
				{
					// ToList fixes the set of flute rows before their prices are written.
					foreach (QualityCatalogPaperTypeRow row in group.Where(x => x.FluteDefinitionId.HasValue).ToList())
					{
						// If a group has no row without a flute, FirstOrDefault gives 0 and every
						// flute row in that group is priced 0.
						decimal paperTypePrice = group.Where(x => !x.FluteDefinitionId.HasValue).Select(x => x.Price).FirstOrDefault();
						// A flute id that is not in the database also gives a factor of 0; for
						// example, a base of 2.50 with a take-up factor of 1.40 gives 3.50.
						decimal takeUpFactor = container.FluteDefinitions.Where(x => x.Id == row.FluteDefinitionId).Select(x => x.TakeUpFactor).FirstOrDefault();
						row.Price = paperTypePrice * takeUpFactor;
					}
				}
			}
		}

		#endregion Recalculate Methods
	}
}
