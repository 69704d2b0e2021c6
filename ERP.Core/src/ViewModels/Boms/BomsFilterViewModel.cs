/*
 * Builds the filter definition for the BOM list. InitializeViewModel fills FilterableFields with
 * text predicates over MixedFilterString, advanced predicates driven by a BomFilterModel and,
 * depending on installation type, BomType toggles. It then assigns that same BomFilterModel to
 * FilterModel, so the base class and the predicates share one instance. GetDimensionsExpression
 * separately composes a dimension predicate with a percentage tolerance from a given
 * BomFilterModel, chaining conditions with LinqKit's And.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Boms;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.Boms
{
	/// <summary>
	/// ViewModel dei filtri delle distinte
	/// </summary>
	public class BomsFilterViewModel : BaseFilterViewModel<BomModel, Bom>
	{
		#region Costruttori

		/// <summary>
		/// Costruttore con passaggio da parametro dell'azione da associare al metodo filtra
		/// </summary>
		/// <param name="filter">Metodo da associare all'azione filtra</param>
		public BomsFilterViewModel(Action filter, bool shouldLoadAdvancedFilters = true)
			: base(filter, shouldLoadAdvancedFilters)
		{
		}
		#endregion

		#region Metodi inizializzazione del FilterModel nel ViewModel base

		/// <summary>
		/// Inizializza il ViewModel, associando il FilterModel specifico e creando la lista
		/// delle proprietà filtrabili a cui associare le Espressioni
		/// </summary>
		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			// Carico dei filtri avanzati
			if (shouldLoadAdvancedFilters)
			{
				// Skipped when shouldLoadAdvancedFilters is false, so this method then leaves
				// AdvancedFilter unassigned.
				AdvancedFilter = new BomsAdvancedFilter(this);
			}

			HasCustomFilterableExpression = true;

			// Instanzio il model dei filtri
			var filterModel = new BomFilterModel();
			// Both ids are read from settings once per initialization and captured as fixed values
			// by the cutter filter below. A BOM passes that filter when some component's routing
			// runs on a machine whose cutting mode differs from cuttingModeId and lists a material
			// of type typeId whose product is the chosen cutter. A null CutterId lets every BOM
			// pass.
			var typeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
			// The lambdas below capture filterModel itself, so they read its current property
			// values whenever they are evaluated. Each advanced field lets every BOM through when
			// its id is null. The customer field also treats 0 as no filter: CustomerId 5 keeps
			// only BOMs with CustomerId 5, while 0 or null keeps all. The other ids compare 0
			// literally. Text fields match when the column contains MixedFilterString, and the
			// customer-reference field looks only at non-deleted product customer references.
			var cuttingModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");

			// Creo la lista di tutti i campi filtrabili
			FilterableFields = new System.Collections.Generic.List<FilterableField<Bom>>
			{
				new FilterableField<Bom>(
					bom => bom.Code.Contains(MixedFilterString),
					App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
				new FilterableField<Bom>(
					bom => bom.Customer.Name1.Contains(MixedFilterString),
					App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label")),
				new FilterableField<Bom>(
					bom => filterModel.CustomerId != null && filterModel.CustomerId != 0 && bom.CustomerId == filterModel.CustomerId
							|| (filterModel.CustomerId == 0 || filterModel.CustomerId == null),
					App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"),
					isAdvanced: true),
				new FilterableField<Bom>(
					bom => bom.Product.Description1.Contains(MixedFilterString)
						|| bom.Product.Description2.Contains(MixedFilterString)
						|| bom.Product.Description3.Contains(MixedFilterString),
					App.Resources.GetByKey("Entities.Bom.ProductFilter.Label")),
				new FilterableField<Bom>(
					bom => (bom.ProductId == filterModel.ProductId && filterModel.ProductId != null) || filterModel.ProductId == null,
					App.Resources.GetByKey("Entities.Product.Properties.Product.Label"),
					isAdvanced: true),
				new FilterableField<Bom>(
					bom => (bom.BomDetail.BomStatusId == filterModel.BomStatusId && filterModel.BomStatusId != null) || filterModel.BomStatusId == null,
					App.Resources.GetByKey("Entities.Bom.Properties.BomStatus.Label"),
					isAdvanced: true),
				new FilterableField<Bom>(
					bom => (bom.BomDetail.RequestQualityId == filterModel.RequestQualityId && filterModel.RequestQualityId != null) || filterModel.RequestQualityId == null,
					App.Resources.GetByKey("Entities.BomDetail.Properties.RequestQuality.Label"),
					isAdvanced: true),
				new FilterableField<Bom>(
					bom => (bom.BomDetail.ProductionQualityId == filterModel.ProductionQualityId && filterModel.ProductionQualityId != null) || filterModel.ProductionQualityId == null,
					App.Resources.GetByKey("Entities.BomDetail.Properties.ProductionQuality.Label"),
					isAdvanced: true),
				new FilterableField<Bom>(
					bom => (bom.BomComponents.Where(y => y.BomRouting != null && y.BomRouting.Machine.CuttingModeId != cuttingModeId && y.BomRouting.BomRoutingMaterials.Where(z => z.TypeId == typeId && z.ProductId == filterModel.CutterId).FirstOrDefault() != null).FirstOrDefault() != null && filterModel.CutterId != null)
						|| (filterModel.CutterId == null),
					App.Resources.GetByKey("ComboBoxes.DepositLocationTypes.Items.Cutter"),
					isAdvanced: true),
				new FilterableField<Bom>(
					bom => bom.Product.ProductCustomerReferences.Any(productCustomer => productCustomer.IsDeleted == false  &&  productCustomer.Reference.Contains(MixedFilterString)),
					App.Resources.GetByKey("Entities.SalesOrder.Properties.CustomerReference.Label"))
			};

			// Aggiungo nei filtri caratteristici
			if (InstallationUtils.IsIntegratedFactory())
			{
				// On integrated installations two toggles sharing the group "BomType" select box
				// and sheet BOMs by their Type value.
				FilterableFields.Add(new FilterableField<Bom>(
					bom => bom.Type == (int)BomType.Box,
					App.Resources.GetByKey("Entities.Bom.Properties.ShowBoxBoms.Label"),
					group: "BomType"));

				FilterableFields.Add(new FilterableField<Bom>(
					bom => bom.Type == (int)BomType.SHEET,
					App.Resources.GetByKey("Entities.Bom.Properties.ShowSheetsBoms.Label"),
					group: "BomType"));
			}

			// The bag toggle is added only when the installation is a bags factory and also at
			// least one of box, integrated, sheets or folding-carton. A bags-only installation
			// therefore gets no bag toggle.
			if (InstallationUtils.IsBagsFactory())
			{
				if (InstallationUtils.IsBoxFactory() || InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory() || InstallationUtils.IsFoldingCartonFactory())
				{
					FilterableFields.Add(new FilterableField<Bom>(
					bom => bom.Type == (int)BomType.Bag,
					App.Resources.GetByKey("Entities.Bom.Properties.ShowBagBoms.Label"),
					group: "BomType"));
				}
			}

			// Associo l'istanza del model dei filtri
			FilterModel = filterModel;
		}

		/// <summary>
		/// GestModel_CurrentCulturePropertyChanged per l'implementazione delle risorse multi linguaggio
		/// </summary>
		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) { }

		#endregion

		#region Aggiornamento espressioni filtri

		/// <summary>
		/// Aggiorna le espressioni di tutti i filtri esistenti
		/// </summary>
		public override void UpdateFilterableFields()
		{
			// Only casts FilterModel; the cast throws InvalidCastException when FilterModel holds
			// an object that is not a BomFilterModel.
			var filterModel = (BomFilterModel)FilterModel;
		}

		/// <summary>
		/// Restituisce l'espressione di filtro sulle dimensioni, con la tolleranza indicata
		/// </summary>
		public Expression<Func<Bom, bool>> GetDimensionsExpression(BomFilterModel filterModel)
		{
			// Seed predicate that accepts every BOM, so a model with no complete dimension group
			// yields a filter that keeps everything. Each group below is appended with And.
			Expression<Func<Bom, bool>> expression = x => true;

			// A group is added only when all its inputs are non-null, and this check runs when the
			// method is called. Clearing a value later leaves the group in an expression already
			// built, while the lambda still reads filterModel's values when evaluated.
			if (filterModel.SheetWidth != null && filterModel.SheetLength != null)
			{
				// A BOM passes when both sheet sizes equal the inputs exactly, or when each lies
				// within ±Tollerance percent of its input. Example: SheetLength 1000 with
				// Tollerance 5 gives 1000 - 50 to 1000 + 50, so 950 to 1050.
				expression = expression.And(bom =>
					bom.BomDetail.SheetLength == filterModel.SheetLength
					  && bom.BomDetail.SheetWidth == filterModel.SheetWidth
					|| (
						bom.BomDetail.SheetLength >= filterModel.SheetLength - filterModel.SheetLength * filterModel.Tollerance / 100
						&& bom.BomDetail.SheetLength <= filterModel.SheetLength + filterModel.SheetLength * filterModel.Tollerance / 100
						&& bom.BomDetail.SheetWidth >= filterModel.SheetWidth - filterModel.SheetWidth * filterModel.Tollerance / 100
						&& bom.BomDetail.SheetWidth <= filterModel.SheetWidth + filterModel.SheetWidth * filterModel.Tollerance / 100
						));
			}

			if (filterModel.ToolWidth != null && filterModel.ToolLength != null)
			{
				// Same rule for tool width and length; both must fall in their bands together, so
				// a width in range with a length out of range fails.
				expression = expression.And(bom =>
					bom.BomDetail.ToolWidth == filterModel.ToolWidth
					  && bom.BomDetail.ToolLength == filterModel.ToolLength
				|| (
						bom.BomDetail.ToolWidth >= filterModel.ToolWidth - filterModel.ToolWidth * filterModel.Tollerance / 100
						&& bom.BomDetail.ToolWidth <= filterModel.ToolWidth + filterModel.ToolWidth * filterModel.Tollerance / 100
						&& bom.BomDetail.ToolLength >= filterModel.ToolLength - filterModel.ToolLength * filterModel.Tollerance / 100
						&& bom.BomDetail.ToolLength <= filterModel.ToolLength + filterModel.ToolLength * filterModel.Tollerance / 100
						));
			}

			if (filterModel.ExternalDimension1 != null && filterModel.ExternalDimension2 != null && filterModel.ExternalDimension3 != null)
			{
				// ExternalDimension1, 2 and 3 are compared with BoxWidth, BoxLength and BoxHeight
				// in that order, each with its own tolerance band, and all three must pass.
				expression = expression.And(bom =>
									bom.BomDetail.BoxWidth == filterModel.ExternalDimension1
									&& bom.BomDetail.BoxLength == filterModel.ExternalDimension2
									&& bom.BomDetail.BoxHeight == filterModel.ExternalDimension3
								|| (
									bom.BomDetail.BoxWidth >= filterModel.ExternalDimension1 - filterModel.ExternalDimension1 * filterModel.Tollerance / 100
									&& bom.BomDetail.BoxWidth <= filterModel.ExternalDimension1 + filterModel.ExternalDimension1 * filterModel.Tollerance / 100
									&& bom.BomDetail.BoxLength >= filterModel.ExternalDimension2 - filterModel.ExternalDimension2 * filterModel.Tollerance / 100
									&& bom.BomDetail.BoxLength <= filterModel.ExternalDimension2 + filterModel.ExternalDimension2 * filterModel.Tollerance / 100
									&& bom.BomDetail.BoxHeight >= filterModel.ExternalDimension3 - filterModel.ExternalDimension3 * filterModel.Tollerance / 100
									&& bom.BomDetail.BoxHeight <= filterModel.ExternalDimension3 + filterModel.ExternalDimension3 * filterModel.Tollerance / 100
									));
			}

			if (filterModel.InternalDimension1 != null && filterModel.InternalDimension2 != null && filterModel.InternalDimension3 != null)
			{
				// The internal group uses the same order: InternalDimension1 against
				// BoxInternalWidth, 2 against BoxInternalLength, 3 against BoxInternalHeight.
				expression = expression.And(bom =>
					bom.BomDetail.BoxInternalWidth == filterModel.InternalDimension1
					&& bom.BomDetail.BoxInternalLength == filterModel.InternalDimension2
					&& bom.BomDetail.BoxInternalHeight == filterModel.InternalDimension3
				|| (
					bom.BomDetail.BoxInternalWidth >= filterModel.InternalDimension1 - filterModel.InternalDimension1 * filterModel.Tollerance / 100
					&& bom.BomDetail.BoxInternalWidth <= filterModel.InternalDimension1 + filterModel.InternalDimension1 * filterModel.Tollerance / 100
					&& bom.BomDetail.BoxInternalLength >= filterModel.InternalDimension2 - filterModel.InternalDimension2 * filterModel.Tollerance / 100
					&& bom.BomDetail.BoxInternalLength <= filterModel.InternalDimension2 + filterModel.InternalDimension2 * filterModel.Tollerance / 100
					&& bom.BomDetail.BoxInternalHeight >= filterModel.InternalDimension3 - filterModel.InternalDimension3 * filterModel.Tollerance / 100
					&& bom.BomDetail.BoxInternalHeight <= filterModel.InternalDimension3 + filterModel.InternalDimension3 * filterModel.Tollerance / 100
					));
			}

			if (filterModel.PieceWidth != null && filterModel.PieceLength != null)
			{
				// Piece width and length follow the same exact-or-band rule.
				expression = expression.And(bom =>
					bom.BomDetail.PieceWidth == filterModel.PieceWidth
					&& bom.BomDetail.PieceLength == filterModel.PieceLength
				|| (
					bom.BomDetail.PieceWidth >= filterModel.PieceWidth - filterModel.PieceWidth * filterModel.Tollerance / 100
					&& bom.BomDetail.PieceWidth <= filterModel.PieceWidth + filterModel.PieceWidth * filterModel.Tollerance / 100
					&& bom.BomDetail.PieceLength >= filterModel.PieceLength - filterModel.PieceLength * filterModel.Tollerance / 100
					&& bom.BomDetail.PieceLength <= filterModel.PieceLength + filterModel.PieceLength * filterModel.Tollerance / 100
					));
			}

			// The result is the conjunction of every group whose inputs were complete; with none
			// complete it still accepts every BOM.
			return expression;
		}

		#endregion
	}
}
