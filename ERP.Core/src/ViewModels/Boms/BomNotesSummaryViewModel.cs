/*
 * Builds a read-only tree of notes for one BOM: the BOM's own notes, then one entry per routing
 * reached through its components, each holding routing and component notes plus one entry per
 * non-deleted routing material with that material's product notes. All loading happens in the
 * constructors, top down, and the same dbContext is handed to each level for machine and product
 * lookups. The context is only passed on and is never disposed here.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.Boms
{
	public class BomNotesSummaryViewModel : BaseViewModel
	{
		public BomNotesSummary BomNotesSummary { get; set; }
		public BomNotesSummaryViewModel(Bom bom, ErpDatabaseContainer dbContext) : base(true)
		{
			BomNotesSummary = new BomNotesSummary
												(bom, dbContext);
		}
		/// <summary>
		/// Description is built from resources once, at construction, and is not rebuilt here when
		/// the culture changes.
		/// </summary>
		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
		{
		}
	}

	public class BomNotesSummary
	{
		public string Description { get; set; }
		public ObservableCollection<Note> BomNotes { get; set; }
		public ObservableCollection<BomRoutingsNotesSummary> BomRoutingsNotesSummary { get; set; }
		public BomNotesSummary(Bom bom, ErpDatabaseContainer dbContext)
		{
			BomNotes = new ObservableCollection<Note>(new BomModel(bom).Notes);
			BomRoutingsNotesSummary = new ObservableCollection<BomRoutingsNotesSummary>();

			Description = Resources.Entities_BomDetail_Properties_Code_Label + ": " + bom.Code;

			// Only the routing's own IsDeleted flag is tested here. Routings are not deduplicated,
			// so a routing reached through two components yields two summary entries.
			foreach (var bomRouting in bom.BomComponents.Where(x => x.BomRouting != null).Where(x => !x.BomRouting.IsDeleted).Select(x => x.BomRouting))
			{
				BomRoutingsNotesSummary.Add(new BomRoutingsNotesSummary(bomRouting, dbContext));
			}
		}
	}

	public class BomRoutingsNotesSummary
	{
		public string Description { get; set; }
		public ObservableCollection<Note> BomRoutingsNotes { get; set; }
		public ObservableCollection<BomRoutingMaterialsNotesSummary> BomRoutingMaterialsNotesSummary { get; set; }
		public BomRoutingsNotesSummary(BomRouting bomRouting, ErpDatabaseContainer dbContext)
		{
			// Routing notes come first, followed by the notes of each non-deleted component of the
			// routing, in collection order.
			BomRoutingsNotes = new ObservableCollection<Note>(new BomRoutingModel(bomRouting).Notes);

			foreach (var bomComponent in bomRouting.BomComponents.Where(x => !x.IsDeleted))
			{
				var x = new BomComponentModel(bomComponent);
				foreach (var y in x.Notes)
				{
					BomRoutingsNotes.Add(y);
				}
			}

			BomRoutingMaterialsNotesSummary = new ObservableCollection<BomRoutingMaterialsNotesSummary>();

			// MachineId is cast to int? so IsNullOrZero can be applied; with no machine (null or
			// 0) Description stays null.
			if (!((int?)bomRouting.MachineId).IsNullOrZero())
			{
				var machineModel = new MachineModel(bomRouting.MachineId, dbContext);
				Description = machineModel.Entity.Code + " - " + machineModel.Entity.Description;
			}

			foreach (var bomRoutingMaterial in bomRouting.BomRoutingMaterials.Where(x => !x.IsDeleted))
			{
				BomRoutingMaterialsNotesSummary.Add(new BomRoutingMaterialsNotesSummary(bomRoutingMaterial, dbContext));
			}
		}
	}

	public class BomRoutingMaterialsNotesSummary
	{
		public string Description { get; set; }
		public ObservableCollection<Note> BomRoutingMaterialsNotes { get; set; }
		public BomRoutingMaterialsNotesSummary(BomRoutingMaterial bomRoutingMaterial, ErpDatabaseContainer dbContext)
		{
			BomRoutingMaterialsNotes = new ObservableCollection<Note>();
			// Without a product (null or 0) the entry keeps its empty notes list and a null
			// Description.
			if (!((int?)bomRoutingMaterial.ProductId).IsNullOrZero())
			{
				var product = new ProductModel(bomRoutingMaterial.ProductId, dbContext);
				BomRoutingMaterialsNotes = new ObservableCollection<Note>(product.Notes);
				Description = product.DescriptionFullName;
			}

		}

	}
}
