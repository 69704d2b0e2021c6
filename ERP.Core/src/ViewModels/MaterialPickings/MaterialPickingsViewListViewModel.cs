/*
 * Drives the material pickings list, where the user selects rows and turns them into product
 * transactions. Rows are sorted by start time, newest first, then by row number; Excel export is
 * forced off and adding or editing is disabled. CreateProductTransactions passes the selected
 * first-pass rows to ProductionOrderRowModel and shows each returned notification. It then writes
 * one sync log entry per affected production order row, renders one PDF per created transaction
 * and rebuilds the list. The tri-state select-all flag is refreshed on every validation tick so it
 * follows changes made to single row checkboxes.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.MaterialPickings;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Utilities;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.MaterialPickings
{
	public class MaterialPickingsViewListViewModel : BaseViewListViewModel<MaterialPickingItem>
	{
		private DelegateCommand _createProductTransactionsCommand;
		public DelegateCommand CreateProductTransactionsCommand => _createProductTransactionsCommand ?? (_createProductTransactionsCommand = new DelegateCommand(param =>
		{
			CreateProductTransactions();
		}));

		/// <summary>
		/// Created on the first read of FilterViewModel with BuildList as its callback, so a filter
		/// change rebuilds this list.
		/// </summary>
		public MaterialPickingsViewFilterViewModel _materialPickingsViewFilterViewModel;

		public override BaseViewFilterViewModel<MaterialPickingItem> FilterViewModel
		{
			get
			{
				if (_materialPickingsViewFilterViewModel == null)
				{
					_materialPickingsViewFilterViewModel = new MaterialPickingsViewFilterViewModel(BuildList);
				}
				return _materialPickingsViewFilterViewModel;
			}
		}

		private UserControl _editableListSelectableActions;
		public override UserControl EditableListSelectableActions => _editableListSelectableActions ?? (_editableListSelectableActions = new MaterialPickingsViewListSelectableActions(this));

		public MaterialPickingsViewListViewModel()
		{
			CanExportExcelPermission = false;
			DefaultOrderExpressions.Add(new OrderExpression(nameof(MaterialPickingItem.StartTime), OrderMode.DESC));
			DefaultOrderExpressions.Add(new OrderExpression(nameof(MaterialPickingItem.RowNumber), OrderMode.ASC));
			// The sort expressions are added before the first build so that the initial list is
			// already ordered.
			BuildList();
		}

		public override void SetPermissions(bool canEditPermission, bool canAddPermission, bool canViewPermission, bool canExportExcelPermission, bool canExportCrystalPermission, bool canDuplicatePermission, bool canDeletePermission)
		{
			// Excel export stays disabled whatever the caller grants, in line with the
			// constructor.
			canExportExcelPermission = false;
			base.SetPermissions(canEditPermission, canAddPermission, canViewPermission, canExportExcelPermission, canExportCrystalPermission, canDuplicatePermission, canDeletePermission);
		}

		public override Task OnValidationTickElapsed()
		{
			NotifyPropertyChanged(nameof(AreAllItemsSelected));

			return base.OnValidationTickElapsed();
		}

		private List<MaterialPickingItem> _materialPickingItem;

		/// <summary>
		/// Always reads as true; assigning any value only raises a change notification.
		/// </summary>
		public bool IsSelectable
		{
			get => true;
			set => NotifyPropertyChanged(nameof(IsSelectable));
		}

		public bool? AreAllItemsSelected
		{
			get
			{
				// An empty collection reads as true, because All succeeds when there are no items.
				// A mix of selected and unselected rows reads as null, the indeterminate state of
				// a three-state checkbox.
				if (ItemsCollection.All(x => x.IsSelected))
				{
					return true;
				}
				else if (ItemsCollection.All(x => !x.IsSelected))
				{
					return false;
				}
				else
				{
					return null;
				}
			}
			set
			{
				// A null value, which is what the indeterminate state writes back, leaves the rows
				// untouched and only re-notifies.
				if (value != null)
				{
					foreach (var item in ItemsCollection)
					{
						item.IsSelected = (bool)value;
					}
				}

				NotifyPropertyChanged(nameof(AreAllItemsSelected));
			}
		}

		private async void CreateProductTransactions()
		{
			// Only selected rows whose RowNumber is 1 go on; selected rows with any other row
			// number are ignored.
			var firstPassItems = ItemsCollection
						.Where(x => x.IsSelected && x.RowNumber == 1)
						.ToList();

			var createdProductTransactions = ProductionOrderRowModel.CreateProductTransactions(firstPassItems, out Dictionary<string, NotificationType> notifications);

			foreach (var notification in notifications)
			{
				// Error entries get the error title and every other type gets the material usages
				// title; the key and the type are passed through as given.
				NotificationAlert.NotificationAlertManager.Send(
					notification.Value == NotificationType.Error ? App.Resources.GetByKey("ComboBoxes.ProjectRowActualDurationsEditingReasons.Items.Error") :
					App.Resources.GetByKey("Views.MainWindow.Menu.Items.RowMaterialUsages.Text"),
					notification.Key,
					notification.Value,
					"");
			}

            if (createdProductTransactions != null)
            {
				List<string> labels = new List<string> {};

				// Each production order row touched by a non-deleted transaction row is logged
				// once, together with the production order that owns it. First throws if the row
				// id is not found.
				foreach (var productionOrderId in createdProductTransactions.SelectMany(x => x.ProductTransactionRows).Where(x => !x.IsDeleted).Select(x => x.ProductionOrderRowId).Distinct())
				{
					var productionOrderIdd = DbContext.ProductionOrderRows.Where(x => x.Id == productionOrderId).Select(x => x.ProductionOrderId).First();

					SyncDataLog.Write(
						DbContext,
						DrDataTransferClass.Beseleset,
						(int)productionOrderId,
						productionOrderIdd);
				}

				// Printing starts at index 0, so one file path is produced for each created
				// transaction before StartAll runs and the list is rebuilt.
				labels = labels.Concat(await this._printMaterialPicking(createdProductTransactions, index: 0)).ToList();

				labels.StartAll();

				BuildList();
			}
        }

		private async Task<List<string>> _printMaterialPicking(List<ProductTransaction> productTransactions, int index)
        {
			List<string> files = new List<string>() { };
			// Exports run one after another, so the returned paths keep the order of
			// productTransactions.
			while (index < productTransactions.Count())
			{
				using (ProductTransactionModel dataSource = new ProductTransactionModel(productTransactions[index]))
				{
					PdfExporter<ProductTransaction> dataExporter = new PdfExporter<ProductTransaction>()
					{
						DataSource = dataSource
					};

					// The template is chosen by the name of its type item and is looked up again
					// on every pass.
					PdfTemplate template = DbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "MaterialPicking");

					using (PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(template))
					{
						var progress = new Progress<int>();

						string file = await Exporter.ExportTask(dataExporter, pdfTemplateModel, basePath: null, fileName: null, progress: progress);

						files.Add(file);
					}
				}
				index++;
			}
			return files;
		}

		public override bool CanAdd(object param)
		{
			return false;
		}

		public override void Add(object param)
		{

		}

		public override void Edit(MaterialPickingItem viewItem)
		{

		}

		public override void Undock(object param)
		{
			// Opens a fresh list control in a maximized child window whose title is the material
			// pickings menu resource key.
			WindowsManager.OpenWindow(
				new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new MaterialPickingsViewList()))
				{
					WindowState = System.Windows.WindowState.Maximized,
					SizeToContent = System.Windows.SizeToContent.Manual
				},
				"Views.MainWindow.Menu.Items.MaterialPickings.Text"
			);
		}
	}
}
