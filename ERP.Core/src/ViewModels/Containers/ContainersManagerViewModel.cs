/*
 * Turns a chosen list of containers into draft stock documents, one per deposit, lets them be
 * checked and then writes them to the database. The constructor stores the mode and starts
 * ParseIds, which wraps each container and lets every item add further containers it finds.
 * Confirm groups the manageable containers by ActualDepositId and builds one ProductTransaction
 * per group, with rows copied from the inbound documents already linked to those containers. In
 * Open mode it also reads the valid Excel files into ContainersDataTable and turns matching lines
 * into pallets. Save then stores rows, container links and documents, and in Open mode sets SSCC
 * codes and prints labels. ParseIds, Confirm and Save share one cancellation source, the IsLoading
 * flag and _currentCancellationToken, and Save relies on the container map that Confirm fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Xml.Linq;
using System.Collections.Concurrent;

namespace ERP.Core.ViewModels.Containers
{
	public class ContainersManagerViewModel : BaseViewModel
	{
		#region Fields

		/// <summary>
		/// Read through the CancellationTokenSource property, which creates it when needed; a run
		/// that finds another still active cancels, disposes and drops it.
		/// </summary>
		private CancellationTokenSource _cancellationTokenSource;
		private bool _isLoading;
		private ObservableCollection<ContainerManagementItem> _containers;
		private ObservableCollection<ProductTransactionManagementItem> _productTransactions;
		private ObservableCollection<FileManagementItem> _fileManagementItems;
		private DataTable _containersDataTable;
		private ProductTransactionRowManagementItem _productTransactionRowManagementItem;
		private DelegateCommand _confirmCommand;
		private DelegateCommand _saveCommand;
		/// <summary>
		/// CancellationToken.None means no run is active. Each run takes a real token after its 200
		/// ms pause and sets None again on success or failure, and the next run tests this before
		/// cancelling.
		/// </summary>
		private CancellationToken _currentCancellationToken = CancellationToken.None;
		private Dictionary<int, string> _depositsComboItems;
		private Dictionary<int, string> _parsedDepositsComboItems;
		private Dictionary<int, string> _transactionTypesComboItems;
		/// <summary>
		/// Filled by Confirm and read by Save: for each draft document it keeps the ids of the
		/// containers it was built from. It is keyed by item reference, so only the same item
		/// instances can be looked up.
		/// </summary>
		private Dictionary<ProductTransactionManagementItem, List<int>> _documentsContainerIds = new Dictionary<ProductTransactionManagementItem, List<int>>();
		private ContainerManagementMode _mode;

		#endregion

		#region Properties

		/// <summary>
		/// Once set to null, the next read returns a fresh source, so a cancelled and disposed
		/// source is never handed out again.
		/// </summary>
		public CancellationTokenSource CancellationTokenSource
		{
			get
			{
				if (_cancellationTokenSource == null)
				{
					_cancellationTokenSource = new CancellationTokenSource();
				}

				return _cancellationTokenSource;
			}

			set
			{
				_cancellationTokenSource = value;
			}
		}

		public bool IsLoading
		{
			get
			{
				return _isLoading;
			}

			set
			{
				// Invoke on the calling thread's dispatcher runs the assignment and the change
				// notification at once, before the setter returns.
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					_isLoading = value;
					NotifyPropertyChanged("IsLoading");
				});
			}
		}

		public ObservableCollection<ContainerManagementItem> Containers
		{
			get
			{
				if (_containers == null)
				{
					_containers = new ObservableCollection<ContainerManagementItem>();
				}

				return _containers;
			}
		}

		public ObservableCollection<ProductTransactionManagementItem> ProductTransactions
		{
			get
			{
				if (_productTransactions == null)
				{
					_productTransactions = new ObservableCollection<ProductTransactionManagementItem>();
				}

				return _productTransactions;
			}
		}

		public ObservableCollection<FileManagementItem> FileManagementItems
		{
			get
			{
				if (_fileManagementItems == null)
				{
					_fileManagementItems = new ObservableCollection<FileManagementItem>();
				}

				return _fileManagementItems;
			}
		}

		public DataTable ContainersDataTable
		{
			get
			{
				return _containersDataTable;
			}

			set
			{
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					_containersDataTable = value;
					NotifyPropertyChanged("ContainersDataTable");
				});
			}
		}

		public ProductTransactionRowManagementItem ProductTransactionRowManagementItem
		{
			get
			{
				return _productTransactionRowManagementItem;
			}

			set
			{
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					_productTransactionRowManagementItem = value;
					NotifyPropertyChanged("ProductTransactionRowManagementItem");
				});
			}
		}

		public DelegateCommand ConfirmCommand
		{
			get
			{
				if (_confirmCommand == null)
				{
					_confirmCommand = new DelegateCommand(
						param =>
						{
							_ = Confirm();
						},
						param =>
						{
							return CanConfirm();
						});
				}

				return _confirmCommand;
			}
		}

		public DelegateCommand SaveCommand
		{
			get
			{
				if (_saveCommand == null)
				{
					_saveCommand = new DelegateCommand(
						param =>
						{
							_ = Save();
						},
						param =>
						{
							return CanSave();
						});
				}

				return _saveCommand;
			}
		}

		/// <summary>
		/// All non-deleted deposits as "Code - Description", keyed by deposit Id. Loaded on first
		/// read and cached for the life of the view model.
		/// </summary>
		public Dictionary<int, string> DepositsComboItems
		{
			get
			{
				if (_depositsComboItems == null)
				{
					using (DepositModel depositModel = new DepositModel())
					{
						_depositsComboItems = depositModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
					}
				}

				return _depositsComboItems;
			}
		}

		/// <summary>
		/// Deposits filtered on IsUdcHandled by Mode at first read: only Open asks for handled
		/// deposits, while Transfer, Return and any other mode ask for unhandled ones. The result
		/// is cached, so a later Mode change does not reload it.
		/// </summary>
		public Dictionary<int, string> ParsedDepositsComboItems
		{
			get
			{
				if (_parsedDepositsComboItems == null)
				{
					using (DepositModel depositModel = new DepositModel())
					{
						bool isUdcHandled = false;

						switch (Mode)
						{
							case ContainerManagementMode.Transfer:
								isUdcHandled = false;
								break;

							case ContainerManagementMode.Open:
								isUdcHandled = true;
								break;

							case ContainerManagementMode.Return:
								isUdcHandled = false;
								break;

							default:
								break;
						}

						_parsedDepositsComboItems = depositModel.GetEntities(x => !x.IsDeleted && x.IsUdcHandled == isUdcHandled).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
					}
				}

				return _parsedDepositsComboItems;
			}
		}

		/// <summary>
		/// Transaction types of the Deposit account type, with the inbound treatment in Open mode
		/// and the outbound one in Transfer and Return. Both ids come from settings. Any other mode
		/// leaves both filters at 0, and the result is cached after the first read.
		/// </summary>
		public Dictionary<int, string> TransactionTypesComboItems
		{
			get
			{
				if (_transactionTypesComboItems == null)
				{
					using (TransactionTypeModel transactionTypeModel = new TransactionTypeModel())
					{
						int depositTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");
						int outboundTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
						int inboundTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
						int treatment = 0;
						int accountType = 0;

						switch (Mode)
						{
							case ContainerManagementMode.Transfer:
								treatment = outboundTreatmentId;
								accountType = depositTypeId;
								break;

							case ContainerManagementMode.Open:
								treatment = inboundTreatmentId;
								accountType = depositTypeId;
								break;

							case ContainerManagementMode.Return:
								treatment = outboundTreatmentId;
								accountType = depositTypeId;
								break;

							default:
								break;
						}

						_transactionTypesComboItems = transactionTypeModel.GetEntities(x => x.TreatmentId == treatment && x.AccountTypeId == accountType && !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
					}
				}

				return _transactionTypesComboItems;
			}
		}

		public ContainerManagementMode Mode
		{
			get
			{
				return _mode;
			}

			set
			{
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					_mode = value;
					NotifyPropertyChanged("Mode");
				});
			}
		}

		#endregion

		#region Constructos

		/// <summary>
		/// ParseIds is started but not awaited, so the constructor returns while the containers are
		/// still being loaded.
		/// </summary>
		public ContainersManagerViewModel(List<ContainerItem> containerItems, ContainerManagementMode mode)
		: base(true)
		{
			Mode = mode;

			_ = ParseIds(containerItems);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Re-queries CanExecute of both commands on each validation tick, so their enabled state
		/// follows changes to containers, files and documents.
		/// </summary>
		public override Task OnValidationTickElapsed()
		{
			ConfirmCommand.RaiseCanExecuteChanged();
			SaveCommand.RaiseCanExecuteChanged();
			return base.OnValidationTickElapsed();
		}

		/// <summary>
		/// Rebuilds Containers from the given items: any run still active is cancelled, the list is
		/// cleared and each item is wrapped. Each wrapper then parses itself with the current
		/// token, mode and DbContext.
		/// </summary>
		public async Task ParseIds(List<ContainerItem> containerItems)
		{
			if (_currentCancellationToken != CancellationToken.None)
			{
				CancellationTokenSource.Cancel();
				CancellationTokenSource.Dispose();
				CancellationTokenSource = null;
			}

			Containers.Clear();

			IsLoading = true;

			// The 200 ms pause comes after IsLoading is raised and before the new token is read
			// from the source.
			await Task.Delay(200);

			_currentCancellationToken = CancellationTokenSource.Token;

			try
			{
				foreach (ContainerItem containerItem in containerItems)
				{
					Containers.Add(new ContainerManagementItem() { Container = containerItem });
				}

				// A copy is walked, since the callback below adds to Containers.
				foreach (ContainerManagementItem containerManagementItem in Containers.ToList())
				{
					// The callback adds a container only when no entry with the same Container.Id
					// is listed yet. Containers it adds are not parsed in this loop, because the
					// loop walks a snapshot.
					await containerManagementItem.Parse(
						_currentCancellationToken,
						Mode,
						DbContext,
						(ContainerManagementItem container) =>
						{
							if (!Containers.Select(x => x.Container.Id).Contains(container.Container.Id))
							{
								Containers.Add(container);
							}
						});
				}

				_currentCancellationToken = CancellationToken.None;

				IsLoading = false;

				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					NotifyPropertyChanged("Containers");
				});
			}
			catch (System.Exception ex)
			{
				_currentCancellationToken = CancellationToken.None;
				IsLoading = false;
			}
		}

		#region Confirm

		/// <summary>
		/// Reads every valid file's first worksheet, skips the header row and maps the first four
		/// cells of each row to SerialNumber, Sscc, MainQuantity and ProductCode. A row is kept
		/// only when its serial number matches a listed container; for example, a row "SN1, S1, 10,
		/// P1" is dropped unless some container has SerialNumber "SN1". Columns are created while
		/// the first row is read, so a file with only a header yields a table with no columns.
		/// </summary>
		private DataTable _readExcelsAndGetDataTable()
		{
			try
			{
				List<string> columns = new List<string>
				{
					ContainerFileField.SerialNumber.ToString(),
					ContainerFileField.Sscc.ToString(),
					ContainerFileField.MainQuantity.ToString(),
					ContainerFileField.ProductCode.ToString(),
				};

				DataTable dt = new DataTable();

				List<string> excelFiles = FileManagementItems.Where(x => x.IsValid).Select(x => x.FilePath).ToList();

				foreach (string excelFile in excelFiles)
				{
					using (SpreadsheetDocument sheet = SpreadsheetDocument.Open(excelFile, false))
					{
						WorkbookPart workbookPart = sheet.WorkbookPart;

						WorksheetPart worksheetPart = workbookPart.WorksheetParts.First();

						SheetData sheetData = worksheetPart.Worksheet.Elements<SheetData>().First();

						IEnumerable<Row> rows = sheetData.Elements<Row>().Skip(1);

						foreach (Row row in rows)
						{
							List<Cell> cells = row.Elements<Cell>().ToList();

							DataRow dataRow = dt.NewRow();

							foreach (string column in columns)
							{
								// Cells are taken by position, so the file's first four columns
								// must follow the list order. A row with fewer cells throws, and
								// the whole read then fails with that error.
								Cell cell = cells[columns.IndexOf(column)];

								if (!dt.Columns.Contains(column))
								{
									dt.Columns.Add(new DataColumn(column)
									{
										Namespace = "="
									});
								}

								string value = null;

								// A shared-string cell holds an index into the workbook's shared
								// string table, so the text is looked up there; other cells hold
								// their value directly.
								if (cell.DataType != null && cell.DataType == CellValues.SharedString)
								{
									int id = Convert.ToInt32(cell.InnerText);
									value = workbookPart.SharedStringTablePart.SharedStringTable.Elements<SharedStringItem>().ElementAt(id).InnerText;
								}
								else
								{
									value = cell.InnerText;
								}

								dataRow[column] = value;
							}

							if (!dt.Columns.Contains("Parsed"))
							{
								dt.Columns.Add(new DataColumn("Parsed")
								{
									Namespace = "="
								});
							}

							// Every kept row starts as not parsed; _loadPackingList sets it to
							// true when the row becomes a pallet.
							dataRow["Parsed"] = false;

							// Index 0 is the SerialNumber column, since it is first in the column
							// list.
							if (Containers.Select(x => x.Container.SerialNumber).Contains(dataRow[0]?.ToString()))
							{
								dt.Rows.Add(dataRow);
							}
						}
					}
				}

				return dt;
			}
			catch (Exception ex)
			{
				// The error is rethrown, so Confirm's catch shows its message.
				throw;
			}
		}

		/// <summary>
		/// Transfer and Return need at least one manageable container, and Open also needs at least
		/// one valid file. Any other mode disables the command.
		/// </summary>
		private bool CanConfirm()
		{
			switch (Mode)
			{
				case ContainerManagementMode.Transfer:
					return Containers.Any(x => x.CanManage);

				case ContainerManagementMode.Open:
					return Containers.Any(x => x.CanManage) && FileManagementItems.Any(x => x.IsValid);

				case ContainerManagementMode.Return:
					return Containers.Any(x => x.CanManage);

				default:
					return false;
			}
		}

		/// <summary>
		/// Builds the draft documents shown for review. Earlier drafts and the container map are
		/// cleared first, so each Confirm starts again from the current containers.
		/// </summary>
		private async Task Confirm()
		{
			if (_currentCancellationToken != CancellationToken.None)
			{
				CancellationTokenSource.Cancel();
				CancellationTokenSource.Dispose();
				CancellationTokenSource = null;
			}

			ProductTransactions.Clear();
			_documentsContainerIds.Clear();

			IsLoading = true;

			await Task.Delay(200);

			_currentCancellationToken = CancellationTokenSource.Token;

			try
			{
				if (Mode == ContainerManagementMode.Open)
				{
					// The Excel table is stored before any rows load, because _loadPackingList
					// reads ContainersDataTable for every row.
					DataTable excelDataTable = _readExcelsAndGetDataTable();

					if (excelDataTable == null)
					{
						_currentCancellationToken = CancellationToken.None;
						IsLoading = false;
						return;
					}

					ContainersDataTable = excelDataTable;
				}

				int printedStateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");

				// Only manageable containers with a deposit take part, one group per deposit;
				// containers A and B at deposit 5 and C at deposit 7 give two groups.
				IEnumerable<IGrouping<int?, ContainerManagementItem>> groups = Containers.Where(x => x.CanManage && x.Container.ActualDepositId.HasValue).GroupBy(x => x.Container.ActualDepositId);

				foreach (IGrouping<int?, ContainerManagementItem> group in groups)
				{
					ProductTransactionManagementItem productTransactionManagementItem = new ProductTransactionManagementItem();

					int holderDepositId = 0;
					int depositId = 0;

					// In Transfer and Return the group's deposit becomes DepositId with
					// HolderDepositId 0; in Open it becomes HolderDepositId with DepositId 0.
					switch (Mode)
					{
						case ContainerManagementMode.Transfer:
							holderDepositId = 0;
							depositId = group.Key.Value;
							break;

						case ContainerManagementMode.Open:
							holderDepositId = group.Key.Value;
							depositId = 0;
							break;

						case ContainerManagementMode.Return:
							holderDepositId = 0;
							depositId = group.Key.Value;
							break;

						default:
							break;
					}

					ProductTransaction productTransaction = new ProductTransaction()
					{
						HolderDepositId = holderDepositId,
						DepositId = depositId,
						DocumentDate = DateTime.Today,
						StateId = printedStateId
					};

					productTransactionManagementItem.ProductTransaction = productTransaction;

					List<int> containerIds = group.Select(x => x.Container.Id).ToList();

					List<ProductTransactionRowManagementItem> productTransactionRowsManagementItems = await _loadProductTransactionRows(_currentCancellationToken, containerIds);

					foreach (ProductTransactionRowManagementItem productTransactionRowsManagementItem in productTransactionRowsManagementItems)
					{
						productTransactionManagementItem.ProductTransactionRows.Add(productTransactionRowsManagementItem);
					}

					// A group whose containers give no rows produces no document and no entry in
					// the container map.
					if (productTransactionRowsManagementItems.Any())
					{
						ProductTransactions.Add(productTransactionManagementItem);
						_documentsContainerIds[productTransactionManagementItem] = containerIds;
					}
				}

				_currentCancellationToken = CancellationToken.None;

				IsLoading = false;
			}
			catch (System.Exception ex)
			{
				_currentCancellationToken = CancellationToken.None;
				IsLoading = false;

				// Every failure, including a bad Excel file or a quantity that is not a number,
				// ends here as a message dialog.
				await DialogManager.ShowMessageAsync(Window, String.Empty, ex.Message);
			}
		}

		/// <summary>
		/// Collects the non-deleted rows of non-deleted inbound documents linked to the given
		/// containers, removes duplicates and loads them with product, group, category and measure
		/// units untracked. Inside, _currentCancellationToken is this parameter, not the field.
		/// Each row is then reset so it can be inserted as a new row of the draft document.
		/// </summary>
		private async Task<List<ProductTransactionRowManagementItem>> _loadProductTransactionRows(
			CancellationToken _currentCancellationToken,
			List<int> containerIds)
		{
			#region Load product transaction rows and putting them in to product transaction row management items

			int inbound = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");

			IQueryable<ProductTransactionRow> productTransactionRowsQuery = DbContext.Containers
				.Where(x => containerIds.Contains(x.Id))
				.SelectMany(x => x.ProductTransactionContainers)
				.Where(y => !y.IsDeleted && y.ProductTransaction.TransactionType.TreatmentId == inbound)
				.SelectMany(x => x.ProductTransaction.ProductTransactionRows)
				.Where(x => !x.IsDeleted)
				.Distinct();

			#region Putting product transaction rows in product transaction row management items

			var items = await productTransactionRowsQuery.Select(x => new
			{
				ProductTransactionRow = x,
				Product = x.Product,
				ProductGroup = x.Product.ProductGroup,
				ProductCategory = x.ProductCategory,
				MainMeasureUnit = x.MainMeasureUnit,
				AlternativeMeasureUnit = x.AlternativeMeasureUnit,
				InvoiceMeasureUnit = x.InvoiceMeasureUnit
			}).AsNoTracking().ToListAsync(_currentCancellationToken);

			List<ProductTransactionRowManagementItem> productTransactionRowManagementItems = items.Select(x => new ProductTransactionRowManagementItem()
			{
				ProductTransactionRow = x.ProductTransactionRow,
				Product = x.Product,
				ProductGroup = x.ProductGroup,
				ProductCategory = x.ProductCategory,
				MainMeasureUnit = x.MainMeasureUnit,
				AlternativeMeasureUnit = x.AlternativeMeasureUnit,
				InvoiceMeasureUnit = x.InvoiceMeasureUnit,
			}).ToList();

			#endregion

			// Rows are numbered from 1 in the order the query returned them.
			int rowNumber = 1;

			foreach (ProductTransactionRowManagementItem productTransactionRowManagementItem in productTransactionRowManagementItems)
			{
				ProductTransactionRow productTransactionRow = productTransactionRowManagementItem.ProductTransactionRow;

				productTransactionRow.RowNumber = rowNumber;

				// With Id and ProductTransactionId at 0, adding the row in Save inserts it as a
				// new record instead of touching the source row.
				productTransactionRow.Id = 0;
				productTransactionRow.ProductTransactionId = 0;

				#region Price nulling

				// Values and discounts are zeroed and ConaiPriceDate moves to today, so the copy
				// carries no price from the source document.
				productTransactionRow.ValuePerUnit = 0;
				productTransactionRow.InvoiceValuePerUnit = 0;
				productTransactionRow.Discount1 = 0;
				productTransactionRow.Discount2 = 0;
				productTransactionRow.DiscountAmount = 0;
				productTransactionRow.ConaiPriceDate = DateTime.Today;

				#endregion

				productTransactionRow.PurchaseOrderRowId = null;

				// Called for every row, but it only adds pallets in Open mode when a table has
				// been read.
				_loadPackingList(productTransactionRowManagementItem);

				rowNumber++;
			}

			#endregion

			return productTransactionRowManagementItems;
		}

		/// <summary>
		/// Finds the table lines whose ProductCode equals the row's product code and whose serial
		/// number belongs to a manageable container. Each becomes a pallet on this row, with the
		/// file's Sscc as ExternalReference and MainQuantity parsed as an integer. Sscc and Barcode
		/// stay empty until Save.
		/// </summary>
		private void _loadPackingList(ProductTransactionRowManagementItem productTransactionRowManagementItem)
		{
			if (Mode == ContainerManagementMode.Open && ContainersDataTable != null)
			{
				var items = ContainersDataTable.AsEnumerable()
				.Select(m => new
				{
					DataTableRow = m,
					SerialNumber = m.Field<string>(ContainerFileField.SerialNumber.ToString()),
					Sscc = m.Field<string>(ContainerFileField.Sscc.ToString()),
					MainQuantity = m.Field<string>(ContainerFileField.MainQuantity.ToString()),
					ProductCode = m.Field<string>(ContainerFileField.ProductCode.ToString())
				})
				.Where(x => x.ProductCode == productTransactionRowManagementItem.Product.Code).Where(x => Containers.Where(y => y.CanManage).Select(y => y.Container.SerialNumber).Contains(x.SerialNumber));

				#region Packing list putting

				var panelDataTableItems = items.ToList();

				foreach (var panelDataTableItem in panelDataTableItems)
				{
					string externalReference = panelDataTableItem.Sscc;

					Pallet pallet = new Pallet()
					{
						Sscc = String.Empty,
						Barcode = String.Empty,
						ExternalReference = externalReference,
						ProductId = productTransactionRowManagementItem.ProductTransactionRow.ProductId,
						InboundProductTransactionRow = productTransactionRowManagementItem.ProductTransactionRow,
						ProductionOrderRowId = productTransactionRowManagementItem.ProductTransactionRow.ProductionOrderRowId,
						OriginalProductionOrderRowId = productTransactionRowManagementItem.ProductTransactionRow.ProductionOrderRowId,
						Quantity = int.Parse(panelDataTableItem.MainQuantity),
						DepositLocationId = 0
					};

					// Marks the table line as used for a pallet.
					panelDataTableItem.DataTableRow["Parsed"] = true;

					ProductTransactionRowPallet productTransactionRowPallet = new ProductTransactionRowPallet()
					{
						Pallet = pallet,
						ProductTransactionRow = productTransactionRowManagementItem.ProductTransactionRow,
						Quantity = pallet.Quantity,
					};

					productTransactionRowManagementItem.ProductTransactionRow.ProductTransactionRowPallets.Add(productTransactionRowPallet);
				}

				#endregion
			}
		}

		#endregion

		#region Save

		/// <summary>
		/// Transfer and Open need every document to have a HolderDepositId and a DocumentNumber,
		/// and Open also needs every row valid. All is true on an empty list, so with no documents
		/// these two modes allow Save. Return only needs a manageable container.
		/// </summary>
		private bool CanSave()
		{
			switch (Mode)
			{
				case ContainerManagementMode.Transfer:
					return ProductTransactions.All(x =>
					{
						return x.ProductTransaction.HolderDepositId != null && !String.IsNullOrEmpty(x.ProductTransaction.DocumentNumber);
					});

				case ContainerManagementMode.Open:
					return ProductTransactions.All(x =>
					{
						return x.ProductTransaction.HolderDepositId != null && !String.IsNullOrEmpty(x.ProductTransaction.DocumentNumber) && x.ProductTransactionRows.All(y => y.IsValid);
					});

				case ContainerManagementMode.Return:
					return Containers.Any(x => x.CanManage);

				default:
					return false;
			}
		}

		/// <summary>
		/// Writes the drafts in one SaveChangesAsync: rows, container links and documents are added
		/// per document. In Open mode a second save stores SSCC codes, and labels are printed per
		/// document. On success all draft state is cleared.
		/// </summary>
		private async Task Save()
		{
			if (_currentCancellationToken != CancellationToken.None)
			{
				CancellationTokenSource.Cancel();
				CancellationTokenSource.Dispose();
				CancellationTokenSource = null;
			}

			IsLoading = true;

			await Task.Delay(200);

			_currentCancellationToken = CancellationTokenSource.Token;

			try
			{

				foreach (ProductTransactionManagementItem productTransaction in ProductTransactions)
				{
					#region Products transaction rows

					foreach (ProductTransactionRow productTransactionRow in productTransaction.ProductTransactionRows.Select(x => x.ProductTransactionRow))
					{
						// Each row is added to the context and to its document, so it is saved
						// under the new document.
						DbContext.ProductTransactionRows.Add(productTransactionRow);
						productTransaction.ProductTransaction.ProductTransactionRows.Add(productTransactionRow);

						if (Mode == ContainerManagementMode.Open)
						{
							// The location is the deposit's DefaultInboundLocationId, or else the
							// first non-deleted location of that deposit. If neither exists,
							// FirstOrDefaultAsync gives 0 and the pallets get location 0; the
							// lookup runs once per row.
							int? defaultInboundLocationId = await DbContext.Deposits.Where(x => x.Id == productTransaction.ProductTransaction.DepositId).Select(x => x.DefaultInboundLocationId).FirstOrDefaultAsync();

							if (defaultInboundLocationId.IsNullOrZero())
							{
								defaultInboundLocationId = await DbContext.DepositLocations.Where(x => x.DepositId == productTransaction.ProductTransaction.DepositId && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
							}

							foreach (Pallet pallet in productTransactionRow.ProductTransactionRowPallets.Select(x => x.Pallet))
							{
								pallet.DepositLocationId = defaultInboundLocationId.GetValueOrDefault(0);
							}
						}
					}

					#endregion

					#region Containers

					// Each document is linked to the manageable containers of the deposit it was
					// drafted for, and in Open mode those are marked as not closed.
					foreach (int containerId in _documentsContainerIds[productTransaction])
					{
						if (Mode == ContainerManagementMode.Open)
						{
							// First throws when the container id is not found, and the whole save
							// stops with that error.
							Container container = DbContext.Containers.First(x => x.Id == containerId);
							container.IsClosed = false;
						}

						DbContext.ProductTransactionsContainers.Add(new ProductTransactionContainer()
						{
							ContainerId = containerId,
							ProductTransaction = productTransaction.ProductTransaction
						});
					}

					DbContext.ProductTransactions.Add(productTransaction.ProductTransaction);

					#endregion
				}

				#region Transaction handling

				int saveResultTransaction = await DbContext.SaveChangesAsync();

				// A result of -1 ends the method here, before stock handling, label printing and
				// clean-up.
				if (saveResultTransaction == -1)
				{
					return;
				}

				#endregion

				if (Mode == ContainerManagementMode.Open)
				{
					#region Stock handling

					// It is not efficient to handle both at the end, but in this way we can search for correct sscc and customer barcode

					foreach (Pallet pallet in ProductTransactions.SelectMany(x => x.ProductTransactionRows).SelectMany(x => x.ProductTransactionRow.ProductTransactionRowPallets).Select(x => x.Pallet))
					{
						// Pallet Ids exist only after the first save. The code built from the Id
						// fills both Sscc and Barcode, and the second save stores it.
						string sscc = Utility.BuildSscc(pallet.Id);
						pallet.Sscc = sscc;
						pallet.Barcode = sscc;
					}

					await DbContext.SaveChangesAsync();

					#endregion

					#region Printing labels based on pallet records

					// Each document gets its own progress dialog, which is closed once its labels
					// have been exported.
					foreach (ProductTransactionManagementItem productTransaction in ProductTransactions)
					{
						ProgressDialogController loader = await DialogManager.ShowProgressAsync(Window, String.Empty, String.Empty);

						loader.SetIndeterminate();

						using (DynaInboundProductTransactionModel model = new DynaInboundProductTransactionModel(productTransaction.ProductTransaction.Id, DbContext))
						{
							await DynaInboundProductTransactionEditViewModel.Export(Window, model, DbContext);

							await loader.CloseAsync();
						}
					}

					#endregion
				}

				// Drafts, files, the selected row and the Excel table are cleared. Only manageable
				// containers leave the list, so the others stay shown; the container map is
				// cleared by the next Confirm.
				ProductTransactions.Clear();
				FileManagementItems.Clear();
				ProductTransactionRowManagementItem = null;
				ContainersDataTable = null;

				foreach (ContainerManagementItem container in Containers.ToList())
				{
					if (container.CanManage)
					{
						Containers.Remove(container);
					}
				}

				_currentCancellationToken = CancellationToken.None;

				IsLoading = false;
			}
			catch (System.Exception ex)
			{
				_currentCancellationToken = CancellationToken.None;
				IsLoading = false;

				// Any failure from either save or from printing is shown as a message, and the
				// drafts stay in place.
				await DialogManager.ShowMessageAsync(Window, String.Empty, ex.Message);
			}
		}
		#endregion

		#endregion
	}
}
