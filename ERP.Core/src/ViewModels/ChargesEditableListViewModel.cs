/*
 * Drives an editable, paged list of charges for one sales order row, built on the shared
 * editable-list base. The constructor sets up the query builder, sortable columns and paginator,
 * and Filter, ChangePage and Sort all reload through BuildListAsync with that shared paginator
 * state. Add, Edit and Delete open dialogs that receive this view model so they can act back on
 * the list. ChargesWarning turns the loaded list and the row's closed state into a foreground
 * brush. Export writes the linked product transaction to PDF in three labelled copies and records
 * the file as an attachment.
 */
using ERP.Core.UserControls.Charges;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Utilities.Pdf;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;

using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.Models;
using ERP.Core.Interfaces;
using MongoDB.Driver;
using MongoDB.Bson.Serialization.Attributes;
using System.Data.Entity;
using MongoDB.Bson;

using System.Transactions;
using System.Windows.Threading;
using MongoDB.Bson.Serialization;
using System.Security.Policy;
using Application = System.Windows.Application;
using System.Windows.Interop;
using Newtonsoft.Json;
using System.Web;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Documents;
using ERP.Database;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using System.Drawing.Printing;

namespace ERP.Core.ViewModels
{
    public class ChargesEditableListViewModel : BaseEditableListViewModel<ChargeModel, Charge>
    {

        #region Attributes

        /// <summary>
        /// Created on first read of ExportCommand and reused afterwards.
        /// </summary>
        private DelegateCommand _exportCommand;

        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                    _exportCommand = new DelegateCommand(param =>  Export(param as ChargeModel),param => CanExport(param as ChargeModel));
                return _exportCommand;
            }
        }

     
        /// <summary>
        /// Set once by the constructor; Add reads the order's customer through it and
        /// ChargesWarning reads its closed flag.
        /// </summary>
        private SalesOrderRowModel _salesOrderRowModel;
        public SalesOrderRowModel SalesOrderRowModel
        {
            get { return _salesOrderRowModel; }
            set { _salesOrderRowModel = value; NotifyPropertyChanged("SalesOrderRowModel"); }
        }


        /// <summary>
        /// Built fresh on each read, holding a single "Foreground" entry; any brush resource the
        /// application lacks comes through as null.
        /// </summary>
        public Dictionary<string, dynamic> ChargesWarning
        {
            get {
                var result = new Dictionary<string, dynamic>();

                var thmb = System.Windows.Application.Current.TryFindResource("PrimaryHueMidBrush") as Brush;
                var twr = System.Windows.Application.Current.TryFindResource("WarningRed") as Brush;
                var twy = System.Windows.Application.Current.TryFindResource("WarningYellow") as Brush;

                if (ModelsList != null)
                {
                    // An empty list and a null list both give the primary hue brush.
                    if (ModelsList.Count == 0)
                        result.Add("Foreground", thmb);
                    else
                    {
                        // Red needs all three conditions, for example a closed order row with two
                        // charges of which one is still open; a closed row whose charges are all
                        // closed, or any open row, gives yellow.
                        if (ModelsList.Count > 0 && SalesOrderRowModel.Entity.IsClosed && ModelsList.Any(x => x.Entity.IsClosed == false)) 
                            result.Add("Foreground", twr);
                        else
                            result.Add("Foreground", twy);
                        
                    }
                }
                else
                    result.Add("Foreground",thmb);
                


                return result;
            
            }
        }

        #endregion

        public ChargesEditableListViewModel(SalesOrderRowModel salesOrderRowModel, bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            SalesOrderRowModel = salesOrderRowModel;

            // The default expression is always true, so the query builder's default filter keeps
            // every charge.
            var queryBuilder = new QueryBuilder<Charge>(DbSet);
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Ten columns can be sorted, including nested paths through Product and
            // TransactionType; the numeric arguments are passed on to SortableField unchanged.
            var sortableFields = new List<SortableField<Charge>>
            {
                new SortableField<Charge>(entity => entity.Product.ProductGroup.Description, 0, 0),
                new SortableField<Charge>(entity => entity.Product.Code, 1, 0),
                new SortableField<Charge>(entity => entity.Description1, 0, 0),
                new SortableField<Charge>(entity => entity.Description2, 0, 0),
                new SortableField<Charge>(entity => entity.Description3, 0, 0),
                new SortableField<Charge>(entity => entity.Quantity, 0, 0),
                new SortableField<Charge>(entity => entity.Price, 0, 0),
                new SortableField<Charge>(entity => entity.TransactionType.Code, 0, 0),
                new SortableField<Charge>(entity => entity.Discount1, 0, 0),
                new SortableField<Charge>(entity => entity.IsClosed, 0, 0)
            };

            var sorter = new Domain.Components.Sorter.Sorter<Charge>(sortableFields);
            // Fifteen rows per page, with at most seven page links shown; Filter, ChangePage and
            // Sort all go through this paginator.
            Paginator = new Paginator<Charge>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);

        }

        #region IEditableListViewModel

        public override ChargeModel ModelBuilder(Charge entity)
        {
            return new ChargeModel(entity);
        }

        public override void Add(object param)
        {

            var newEntity = new ChargeModel();
            // The customer is found through the sales order row's order; when none matches, the
            // charge transaction type falls back to 0, as it does when the customer has no charge
            // transaction type.
            var customer = App.DatabaseContext.Customers.FirstOrDefault(x => x.Id == SalesOrderRowModel.Entity.Order.CustomerId);
            newEntity.Entity.TransactionTypeId = customer?.ChargeTransactionTypeId ?? 0;

            // The dialog gets this view model as well as the new model, so saving can act on this
            // list.
            var addChargeDialog = new ChargeAdd(this ,newEntity) ;
           
            ShowDialog(UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(addChargeDialog), string.Empty);
        }

        public override void Edit(ChargeModel model)
        {
            var editChargeDialog = new ChargeEdit(this, model);
            ShowDialog(UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(editChargeDialog), string.Empty);

        }

        public override void Delete(ChargeModel model)
        {
            // Unlike Add and Edit, the delete dialog is a shared confirmation control whose
            // behaviour comes from the ChargeDeleteViewModel set as its DataContext.
            var deleteChargeDialog = new ConfirmDeletionDialog();
            deleteChargeDialog.DataContext = new ChargeDeleteViewModel(this, model);

            ShowDialog(UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(deleteChargeDialog), string.Empty);
        }



        public override void Filter()
        {
            // Defaults are reset before the new filter expressions are built.
            Paginator.QueryBuilder.ResetDefaults();

            var whereExpressions = new List<System.Linq.Expressions.Expression<Func<Charge, bool>>>();
            Page pageToChange = null;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Splitting on single spaces means repeated spaces yield empty tokens, and each of
                // those still adds an expression with empty search text.
                var mixedFilters = FilterModel.MixedFilterString.Split(' ');

                foreach (var mixedFilter in mixedFilters)
                {
                    // One expression per token; each lambda captures its own foreach variable, so
                    // the tokens "abc 12" give one expression searching "abc" and another
                    // searching "12" across product code, descriptions, numbers as text and
                    // transaction type.
                    System.Linq.Expressions.Expression<Func<Charge, bool>> whereMixedFilters =
                        entity => entity.Product.Code.Contains(mixedFilter)
                        || entity.Description1.Contains(mixedFilter)
                        || entity.Description2.Contains(mixedFilter)
                        || entity.Description3.Contains(mixedFilter)
                        || entity.Quantity.ToString().Contains(mixedFilter)
                        || entity.Price.ToString().Contains(mixedFilter)
                        || entity.Discount1.ToString().Contains(mixedFilter)
                        || entity.Discount2.ToString().Contains(mixedFilter)
                        || entity.TransactionType.Code.Contains(mixedFilter)
                        || entity.TransactionType.Description.Contains(mixedFilter);

                    whereExpressions.Add(whereMixedFilters);

                }

                // With filter text the list goes back to the first page; with none, pageToChange
                // stays null and no page is named.
                pageToChange = Domain.Components.Paginator.Page.FirstPage;
            }

            // This lambda builds ChargeModel the same way ModelBuilder does.
            BuildListAsync(Charge => new ChargeModel(Charge), pageToChange, whereExpressions);

        }

        public override void ChangePage(Page page)
        {
            // Only the page changes; the paginator keeps its current filter and sort.
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Charge> sortableField)
        {
            // The sorter records the chosen field's new direction, and the list is rebuilt without
            // naming a page.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }

        #endregion
        #region BarcoderPDFGenerator


        private bool CanExport(ChargeModel chargeModel)
        {
            return false;
        }

        private async void Export(ChargeModel chargeModel)
        {
            // The progress dialog is opened on the main window and set indeterminate, and it stays
            // open until the export call below returns.
            var progressDialog = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowProgressAsync(App.Current.MainWindow as MetroWindow, String.Empty, String.Empty, false);
            progressDialog.SetIndeterminate();

                

            var exporter = new PdfExporter<ProductTransaction>();

            // The PDF is made from the product transaction linked to the charge, not from the
            // charge.
            var pTransaction = chargeModel.LinkedProductTransactionModel;

            var copies = new List<ProductTransactionModel>();

            // The three copies wrap the same entity and differ only in the DdtCopy label taken
            // from the application resources, so the PDF holds three copies with different labels.
            var CopiaTrasferente = new ProductTransactionModel(pTransaction.Entity);
            CopiaTrasferente.DdtCopy = App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransfererCopy.Label");
            copies.Add(CopiaTrasferente);


            var CopiaDestinatario = new ProductTransactionModel(pTransaction.Entity);
            CopiaDestinatario.DdtCopy = App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransfereeCopy.Label");
            copies.Add(CopiaDestinatario);


            var CopiaDestinatario2 = new ProductTransactionModel(pTransaction.Entity);
            CopiaDestinatario2.DdtCopy = App.Resources.GetByKey("Entities.ProductTransaction.Properties.CarrierCopy.Label");
            copies.Add(CopiaDestinatario2);



            exporter.DataSource = copies;
            // The attachment type is looked up by a fixed name; when none exists the file is still
            // created and opened but not recorded.
            var attachmentType = App.DatabaseContext.AttachmentTypes.Where(x=>x.Name == "OutboundProductTransaction").FirstOrDefault();
            // The callback runs with the generated file's path; the attachment type's base path,
            // or null, is passed as the target.
            Exporter.Export(exporter, typeof(ProductTransaction).Name, attachmentType?.AbsoluteBasePath, null, (generatedFilePath) =>
            {
                // The copy count, here 3, is passed with the path when page numbers are set.
                PdfUtils.SetPageNumbers(generatedFilePath, copies.Count, App.Resources);

                if (!(attachmentType is null))
                {

                    var attachmentModel = new AttachmentModel();


                    attachmentModel.Entity = new Database.Attachment();
                    attachmentModel.Entity.AttachmentType = attachmentType;
                    attachmentModel.Entity.IsPrintable = attachmentType.DefaultIsPrintable;
                    attachmentModel.SetAttachmentLink(generatedFilePath);

                    // The attachment points at the product transaction's Id, matching the
                    // transaction the PDF was built from.
                    attachmentModel.Entity.TableRecordId = pTransaction.Entity.Id;
                    attachmentModel.Entity.CreationDate = DateTime.Now;

                    App.DatabaseContext.Attachments.Add(attachmentModel.Entity);
                    // Saving right away writes the new attachment row before the file is opened.
                    App.DatabaseContext.SaveChanges();


                    NotifyPropertyChanged("productTransactionModel");
                }

                else
                {
                    // The message is queued through the dispatcher so the snackbar is updated on
                    // the UI thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { MainWindow.Snackbar.MessageQueue.Enqueue("Allegato non aggiunto: Crea un Tipo di Allegato di nome OutboundProductTransaction"); }));
                }


                // The generated file is opened whether or not an attachment was saved.
                Process.Start(generatedFilePath);
                NotifyPropertyChanged("productTransactionModel");

            });

            await progressDialog.CloseAsync();
        }


        #endregion

    }
}
