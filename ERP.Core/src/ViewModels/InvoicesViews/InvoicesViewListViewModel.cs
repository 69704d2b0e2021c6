/*
 * Backs the invoice list view by supplying a lazily built filter, the related rows to include when
 * loading, and the actions on its items. The constructor calls BuildList at once, and the filter
 * receives BuildList as a delegate. Add and Edit open the invoice builder in a maximized child
 * window, and their callbacks null both database contexts before rebuilding the list. Delete and
 * OpenAttachments each wrap an InvoiceModel, bound to the current DbContext, in a using block.
 */
using ERP.Database.Views;
using System.Collections.Generic;
using ERP.Core.ViewModels.InvoicesView;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Invoices;
using ERP.Core.Models;
using System.Linq;
using ERP.Core.ViewModels.Invoices;

namespace ERP.Core.ViewModels.InvoicesViews
{
    public class InvoicesViewListViewModel : BaseViewListViewModel<InvoiceItem>
    {
        public InvoicesViewFilterViewModel _InvoicesViewFilterViewModel;
        public override BaseViewFilterViewModel<InvoiceItem> FilterViewModel
        {
            get
            {
                if (_InvoicesViewFilterViewModel == null)
                {
                    // Hands BuildList to the filter so it can trigger a rebuild of this list.
                    _InvoicesViewFilterViewModel = new InvoicesViewFilterViewModel(BuildList);
                }
                return _InvoicesViewFilterViewModel;
            }
        }

        private List<string> _defaultIncludes;
        public override List<string> DefaultIncludes
        {
            get
            {
                if (_defaultIncludes == null)
                {
                    // Export reads InvoiceRowItems from each loaded item, so this include name
                    // must match that navigation.
                    _defaultIncludes = new List<string>
                    {
                        "InvoiceRowItems"
                    };
                }
                return _defaultIncludes;
            }
        }

        public override void Export()
        {
            // Flattens the rows of every loaded invoice, ordered by document number and then by
            // row number. For example, invoice A with rows 2 and 1 and invoice B with row 1 become
            // A1, A2, B1 when A sorts before B.
            var invoicesViewExportViewModel = new InvoicesViewExportViewModel(new System.Collections.ObjectModel.ObservableCollection<InvoiceRowItem>(ItemsCollection.SelectMany(x => x.InvoiceRowItems).OrderBy(x => x.InvoiceItem.DocumentNumber).ThenBy(x => x.RowNumber).ToList()));


            var window = new BaseViewExportWindow(invoicesViewExportViewModel);

            WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }

        public InvoicesViewListViewModel()
        {
            BuildList();
        }

        public override void Add(object param)
        {
            // Passing 0 starts a new invoice, whereas Edit passes the real Id of an existing one.
            var invoiceBuilder = new InvoiceBuilder(0);
            var InvoiceWindow = new Child(invoiceBuilder)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual,
            };

            WindowsManager.OpenWindow(InvoiceWindow, "Invoices.InvoiceAdd.Title.Label", () =>
            {
                // Both contexts are cleared before BuildList runs in this callback, so the rebuild
                // does not go through the contexts that were used before the window opened.
                ViewsDbContext = null;
                DbContext = null;
                BuildList();
            });
        }

        public override void Edit(InvoiceItem InvoiceItem)
        {
            var invoiceBuilder = new InvoiceBuilder(InvoiceItem.Id);
            var invoiceWindow = new Child(invoiceBuilder)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual,
            };

            WindowsManager.OpenWindow(invoiceWindow, "Invoices.InvoiceEdit.Title.Label", () =>
            {
                ViewsDbContext = null;
                DbContext = null;
                BuildList();
            });
        }

        public override void Undock(object param)
        {
            var childWindow = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new InvoicesViewList()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };

            WindowsManager.OpenWindow(childWindow, "Views.MainWindow.Menu.Items.Invoices.Text");
        }

        public override bool Delete(int id)
        {
            // The model is disposed once Delete returns, and its result is passed straight back.
            using(var InvoiceModel = new InvoiceModel(id, DbContext))
            {
                return InvoiceModel.Delete(DbContext);
            }
        }

        public override void OpenAttachments(InvoiceItem param)
        {
            var InvoiceId = param.Id;
            // The dialog is opened inside this using block, so the model is disposed only after
            // OpenWindowDialog returns.
            using (var InvoiceModel = new InvoiceModel(InvoiceId, DbContext, new List<string>{"InvoiceRows"}))
            {
                var AttachmentsVM = new AttachmentsViewModel<ERP.Database.Invoice, InvoiceModel>(DbContext.AttachmentTypes, DbContext.Attachments, InvoiceModel, true, null);
                var attachmentsWindowCtrl = new AttachmentsWindow(AttachmentsVM);
                WindowsManager.OpenWindowDialog(attachmentsWindowCtrl, Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
            }
        }

    }
}
