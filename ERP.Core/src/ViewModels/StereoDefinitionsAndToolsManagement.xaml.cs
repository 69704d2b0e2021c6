/*
 * Opens a maximized dialog for editing the inbound receipt of a pending purchase order row. It
 * first finds the latest inbound transaction row for that order row. From that row it fills the
 * item's system status and invoice value per unit. It then hands the row id, the item and the open
 * database context to the edit control.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DocumentFormat.OpenXml.Vml.Office;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.StereoDefinitionsAndToolsManagement;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using Humanizer;
using Microsoft.Win32;
using PdfSharp;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Security;
using Application = System.Windows.Application;
using DateTime = System.DateTime;
using Pair = System.Collections.Generic.KeyValuePair<string, string>;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Domain;
using ERP.Core.UserControls.StereoDefinitionsAndToolsManagement;
using System.Linq.Dynamic.Core;
using SpreadsheetLight;
using ERP.Core.Models;
using MahApps.Metro.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using Model = ERP.Core.ViewModels.StereoDefinitionsAndToolsManagementViewModel;

namespace ERP.Core.ViewModels
{
    public partial class StereoDefinitionsAndToolsManagementViewModel : BaseViewModel
    {
        /// <summary>
        /// Mutates the passed item before the dialog opens, so the caller's object carries the
        /// resolved status and unit value.
        /// </summary>
        private async Task ShowInboundEditPendant(PendantPurchaseOrderRow item)
        {
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {

                // Takes the highest Id among non-deleted rows of inbound-treatment transactions
                // linked to item.Id. DefaultIfEmpty(0) turns "no such row" into 0 instead of an
                // empty MaxAsync.
                int productTransactionRowId = await db.ProductTransactionRows
                        .Where(row => row.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId &&
                                      row.PurchaseOrderRowId == item.Id &&
                                      !row.IsDeleted)
                        .Select(x => x.Id)
                        .DefaultIfEmpty(0)
                        .MaxAsync();

                    // A missing row and a row with a null status both come out as 0 here.
                    var systemStatusId = await db.ProductTransactionRows
                        .Where(x => x.Id == productTransactionRowId)
                        .Select(x => x.SystemStatusId ?? 0)
                        .DefaultIfEmpty(0)
                        .FirstOrDefaultAsync();

                    // Fallback order is the row's own status, then the configured default
                    // available status, then the first available non-deleted status in the table.
                    // A 0 at each step moves on to the next.
                    if (systemStatusId == 0)
                    {
                       systemStatusId = AppSettings.GetValue<int>($"ManufacturingInformations.DefaultAvailableSystemStatusId");
                        if (systemStatusId == 0)
                        {
                            systemStatusId = await db.SystemStatus
                                        .Where(x => x.IsAvailable && !x.IsDeleted)
                                        .Select(x => x.Id)
                                        .FirstOrDefaultAsync();

                        }
                    }


                    item.SystemStatusId = systemStatusId;

                    // Reads the unit value from the same row. Null values and missing rows give
                    // 0m.
                    item.InvoiceValuePerUnit = await (db.ProductTransactionRows.Where(x => x.Id == productTransactionRowId).Select(x => x.InvoiceValuePerUnit ?? 0)).DefaultIfEmpty(0m).FirstOrDefaultAsync();

                    // The edit control gets a row id of 0 when no inbound row was found.
                    var stereoDefinitionsAndToolsManagementLightInboundEdit = new StereoDefinitionsAndToolsManagementLightInboundEdit(productTransactionRowId, item, db);


                    var window = new Child(stereoDefinitionsAndToolsManagementLightInboundEdit)
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    };

                    (window.DataContext as BaseViewModel).Window = window;
                    // Owns the dialog by this view model's window when it has one, otherwise by
                    // the main window. The title joins the inbounds menu text, the supplier label
                    // and the supplier name.
                    WindowsManager.OpenWindowDialog(window, Window != null ? Window : App.Current.MainWindow as MetroWindow, $"{App.Resources.GetByKey("Views.MainWindow.Menu.Items.Inbounds.Text")} - {App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label")} {item.SupplierName}");

            }
        }
    }
}
