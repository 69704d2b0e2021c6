/*
 * Loads the attachments belonging to one production order row and opens a chosen one from disk.
 * The constructor starts LoadAttachments without awaiting it. That method cancels any load still
 * pending, shows the loading flag, waits briefly, and runs the query in _loadAttachments on a
 * worker thread before filling AttachmentModels. The cancellation fields are shared between
 * overlapping calls so a newer call can stop an older one.
 */
namespace ERP.Core.ViewModels.OrderRowsViews
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;
    using static ERP.Domain.DatabaseContextManager;
    using ZetaLongPaths;

    public class OrderRowsAttachmentsViewModel : BaseViewModel
    {
        private ObservableCollection<AttachmentModel> _attachmentModels;

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Stays CancellationToken.None while no load is pending; LoadAttachments compares against
        /// None to decide whether an earlier call must be cancelled first.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        private bool _isLoading;

        private DelegateCommand _openDocumentCommand;

        public ObservableCollection<AttachmentModel> AttachmentModels => _attachmentModels ?? (_attachmentModels = new ObservableCollection<AttachmentModel>());

        /// <summary>
        /// Created on first read, so after LoadAttachments sets the field to null a fresh source is
        /// made when the next token is taken.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get => _cancellationTokenSource ?? (_cancellationTokenSource = new CancellationTokenSource()); set => _cancellationTokenSource = value; }

        public bool IsLoading
        {
            get { return _isLoading; }

            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        public DelegateCommand OpenDocumentCommand
        {
            get
            {
                // Built once and cached; the parameter is cast with as, so anything that is not an
                // Attachment reaches CanOpenDocument and OpenDocument as null.
                return _openDocumentCommand ?? (_openDocumentCommand = new DelegateCommand(param =>
                {
                    OpenDocument(param as Attachment);
                }, param => CanOpenDocument(param as Attachment)));
            }

        }

        public OrderRowsAttachmentsViewModel(int productionOrderRowId) : base(true)
        {
            // The returned task is discarded, so the view model is usable at once and the list
            // fills later.
            _ = LoadAttachments(productionOrderRowId);
        }

        public async Task LoadAttachments(int productionOrderRowId)
        {
            // A token other than None means an earlier call is unfinished; cancelling its source
            // makes it stop at its cancellation check if it has not passed it yet.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            AttachmentModels.Clear();
            Application.Current.MainWindow?.Dispatcher.Invoke(() =>
            {
                IsLoading = true;
            });

            // The token is taken before the delay, so a call arriving within these 200 ms can
            // cancel this load.
            _currentCancellationToken = CancellationTokenSource.Token;
            var token = _currentCancellationToken;

            await Task.Delay(200); // Delay 200ms to avoid loading indicator flickering

            try
            {
                // The token only keeps the worker from starting if it is already cancelled; once
                // _loadAttachments runs, the query completes and the check below discards its
                // result.
                var attachments = await Task.Run(() => _loadAttachments(productionOrderRowId), token);

                token.ThrowIfCancellationRequested();

                foreach (var attachment in attachments)
                {
                    AttachmentModels.Add(attachment);
                }

                _currentCancellationToken = CancellationToken.None;

                Application.Current.MainWindow?.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;

                    NotifyPropertyChanged(nameof(AttachmentModels));
                });

            }
            catch (Exception)
            {
                // Any exception, the cancellation above included, is swallowed and only clears the
                // loading flag; _currentCancellationToken keeps its value, so the next call
                // cancels and replaces the source.
                Application.Current.MainWindow?.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }
        }

        /// <summary>
        /// Each call opens and disposes its own context. Results come in a fixed order: bill of
        /// materials attachments, then the order's, then the row's own.
        /// </summary>
        private List<AttachmentModel> _loadAttachments(int productionOrderRowId)
        {
            var result = new List<AttachmentModel>();

            using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                using (var pOR = new ProductionOrderRowModel(productionOrderRowId, context))
                {
                    // With no bill of materials, only the order and row attachments are loaded.
                    if (pOR.BomModel != null)
                    {
                        result.AddRange(pOR.BomModel.AttachmentModels);
                    }

                    // Order attachments match type name "Order" with the row's ProductionOrderId
                    // in TableRecordId, skipping deleted ones; Any and ToList each run the query.
                    var attachmentsOrder =
                        context.Attachments.Include("AttachmentType").Where(
                            x => x.AttachmentType.EntityName == "Order" && x.TableRecordId == pOR.Entity.ProductionOrderId && !x.IsDeleted);
                    if (attachmentsOrder.Any())
                    {
                        result.AddRange(attachmentsOrder.ToList().Select(x => new AttachmentModel(x)));
                    }

                    // Same pattern, with type name "ProductionOrderRow" and the row's own Id.
                    var attachmentsProdctionOrderRow =
                        context.Attachments.Include("AttachmentType").Where(
                            x => x.AttachmentType.EntityName == "ProductionOrderRow" && x.TableRecordId == pOR.Entity.Id && !x.IsDeleted);
                    if (attachmentsProdctionOrderRow.Any())
                    {
                        result.AddRange(attachmentsProdctionOrderRow.ToList().Select(x => new AttachmentModel(x)));
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Enables the command only when the resolved path is an existing file; ZlpIOHelper also
        /// handles paths past the classic Windows length limit.
        /// </summary>
        private bool CanOpenDocument(Attachment attachment)
        {
            return ZlpIOHelper.FileExists(AttachmentModel.GetFullPath(attachment));
        }

        /// <summary>
        /// Errors from Process.Start are swallowed, so a failed open does nothing visible.
        /// </summary>
        private void OpenDocument(Attachment attachment)
        {
            try
            {
                Process.Start(AttachmentModel.GetFullPath(attachment));
            }
            catch (Exception)
            {

            }
        }

    }
}
