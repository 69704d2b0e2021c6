/*
 * Exposes an outbound product transaction's transport date and expected-delivery date as full
 * date-times plus separate date-part and time-part bindings, picks the numbering counter for the
 * document, and supplies print data: cached rows, destination phones, additional fields, container
 * type and barcode images. The date-part and time-part setters write back through the full
 * date-time setters, which raise change notifications for all three views of the same value.
 * Counter selection tries the transaction type's counter, then the deposit's counter, then a
 * table-field rule, then the caller's default. The barcode properties render a CODE_128 image with
 * ZXing and convert it to a WPF bitmap through a GDI handle that must be freed. They return the
 * image as base64 text.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using ERP.Database;
using ERP.Core.Properties;
using ERP.Core.ViewModels;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.Images;
using Language = ERP.Core.Properties.Resources;
using static ERP.Domain.Utilities.MathExtensions.MathExtensions;
using ZXing;
using Transform = System.Windows.Media.Transform;
using BitmapSource = System.Windows.Media.Imaging.BitmapSource;

#endregion

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionModel : BaseModel<ProductTransaction, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Frees the GDI bitmap handle returned by Bitmap.GetHbitmap in the barcode properties.
        /// Disposing the System.Drawing bitmap does not release that handle, so each barcode read
        /// would otherwise leak a GDI object.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        #region Public

        #region DateTime

        /// <summary>
        /// Data di Trasporto, se non specificata assume il valore di ora, compreso di orario.
        /// </summary>
        public DateTime TransportDateTime
        {
            get
            {
                // Reading has a side effect: the first read of an unset transport date stores the
                // current time into the entity. No change notification is raised for that write.
                if (!Entity.TransportDateTime.HasValue)
                    Entity.TransportDateTime = DateTime.Now;
                return Entity.TransportDateTime.Value;
            }
            set
            {
                // The equality check stops redundant notifications. The date-part and time-part
                // properties are notified too, because both read this one stored value.
                if (Entity.TransportDateTime == value) return;
                Entity.TransportDateTime = value;
                NotifyPropertyChanged(nameof(TransportDateTime));
                NotifyPropertyChanged(nameof(TransportDateDatePart));
                NotifyPropertyChanged(nameof(TransportDateTimePart));
            }
        }

        public DateTime TransportDateDatePart
        {
            // The getter returns the full date-time; only the setter separates out the date.
            get { return TransportDateTime; }
            set
            {
                // Takes year, month and day from the new value and keeps the stored hour, minute
                // and second. For example, a stored 14:30:15 with a newly picked day D becomes D
                // at 14:30:15. Milliseconds are dropped when the value is rebuilt.
                if (TransportDateTime.Date != value.Date)
                    TransportDateTime = new DateTime(value.Year, value.Month, value.Day, TransportDateTime.Hour, TransportDateTime.Minute, TransportDateTime.Second);
            }
        }

        public DateTime TransportDateTimePart
        {
            get { return TransportDateTime; }
            set
            {
                // The comparison uses TimeOfDay, which includes milliseconds, but the rebuilt
                // value keeps only hour, minute and second on the stored day.
                if (TransportDateTime.TimeOfDay != value.TimeOfDay)
                    TransportDateTime = new DateTime(TransportDateTime.Year, TransportDateTime.Month, TransportDateTime.Day, value.Hour, value.Minute, value.Second);
            }
        }

        /// <summary>
        /// Data e ora prevista di consegna della spedizione.
        /// </summary>
        public DateTime? ExpectedDeliveryDateTime
        {
            // Unlike the transport date, no default is applied here, so the getter returns null
            // while unset.
            get { return Entity.ExpectedDeliveryDateTime; }
            set
            {
                if (Entity.ExpectedDeliveryDateTime == value) return;
                Entity.ExpectedDeliveryDateTime = value;
                NotifyPropertyChanged(nameof(ExpectedDeliveryDateTime));
                NotifyPropertyChanged(nameof(ExpectedDeliveryDateDatePart));
                NotifyPropertyChanged(nameof(ExpectedDeliveryDateTimePart));
            }
        }

        public DateTime? ExpectedDeliveryDateDatePart
        {
            get { return ExpectedDeliveryDateTime; }
            set
            {
                // Clearing the date part clears the whole expected delivery value, time included.
                if (!value.HasValue)
                {
                    ExpectedDeliveryDateTime = null;
                    return;
                }
                // With nothing stored, the lifted comparison is null against a date, so it counts
                // as different. The ?? 0 defaults then give the new date at midnight.
                if (ExpectedDeliveryDateTime?.Date != value.Value.Date)
                    ExpectedDeliveryDateTime = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, ExpectedDeliveryDateTime?.Hour ?? 0, ExpectedDeliveryDateTime?.Minute ?? 0, ExpectedDeliveryDateTime?.Second ?? 0);
            }
        }

        public DateTime? ExpectedDeliveryDateTimePart
        {
            get { return ExpectedDeliveryDateTime; }
            set
            {
                if (!value.HasValue)
                {
                    // Clearing the time part does not clear the value. It keeps the stored day, or
                    // today's date when nothing is stored, and sets the time to 00:00:00.
                    ExpectedDeliveryDateTime = new DateTime((ExpectedDeliveryDateTime?.Year ?? DateTime.Now.Year), (ExpectedDeliveryDateTime?.Month ?? DateTime.Now.Month), (ExpectedDeliveryDateTime?.Day ?? DateTime.Now.Day), 0, 0, 0);
                    return;
                }
                // With nothing stored, the day comes from DateTime.Now, with year, month and day
                // each read in a separate call.
                if (ExpectedDeliveryDateTime?.TimeOfDay != value?.TimeOfDay)
                    ExpectedDeliveryDateTime = new DateTime((ExpectedDeliveryDateTime?.Year ?? DateTime.Now.Year), (ExpectedDeliveryDateTime?.Month ?? DateTime.Now.Month), (ExpectedDeliveryDateTime?.Day ?? DateTime.Now.Day), value.Value.Hour, value.Value.Minute, value.Value.Second);
            }
        }

        #endregion DateTime

        #region AsyncFunctions

        /// <summary>
        /// Returns the first counter found, in this order: the transaction type's counter, the
        /// deposit's counter, the rule found through CountersViewModel.GetCounter, then
        /// defaulCounterModel. A linked counter is used when it has no undeleted user assignments,
        /// or when the current user has one. Without a session the user id is 0.
        /// </summary>
        public CounterModel GetCounterModel(CounterModel defaulCounterModel, ErpDatabaseContainer dbContext)
        {
            CounterModel counterModel = null;
            int userId = (SessionHandler.CurrentSession?.UserId ?? 0);

            if (!Entity.TransactionTypeId.IsNullOrZero() && counterModel == null) 
            {
                var transactionType = TransactionTypeModel.Entity;
                if(transactionType != null)
                    if (transactionType.CounterId != null)
                    {
                        var counter = dbContext.Counters.FirstOrDefault(x => x.Id == transactionType.CounterId);
                        if (counter != null)
                        {
                            // A counter with any undeleted UsersCounters rows is limited to those
                            // users; a counter with none is open to everyone. If rows exist but
                            // none is for this user, the search falls through to the next source.
                            if (dbContext.UsersCounters.Any(x => x.CounterId == counter.Id && x.IsDeleted == false))
                            {
                                // verifico se ho una imposizione da parte dell'utente
                                var userCounter = dbContext.UsersCounters.Where(x => x.IsDeleted == false && x.CounterId == counter.Id && x.UserId == userId).FirstOrDefault();
                                if (userCounter != null)
                                    counterModel = new CounterModel(counter);
                            }
                            else
                                counterModel = new CounterModel(counter);
                        }
                    }
            }

            // Same user rule applied to the deposit's counter, reached only when the transaction
            // type gave no counter.
            if (!Entity.DepositId.IsNullOrZero() && counterModel == null)
            {
                var deposit = dbContext.Deposits.FirstOrDefault(x => x.Id == Entity.DepositId);
                if (deposit != null)
                    if (deposit.CounterId != null)
                    {
                        var counter = dbContext.Counters.FirstOrDefault(x => x.Id == deposit.CounterId);
                        if (counter != null)
                        {
                            if (dbContext.UsersCounters.Any(x => x.CounterId == counter.Id && x.IsDeleted == false))
                            {
                                // verifico se ho una imposizione da parte dell'utente
                                var userCounter = dbContext.UsersCounters.Where(x => x.IsDeleted == false && x.CounterId == counter.Id && x.UserId == userId).FirstOrDefault();
                                if (userCounter != null)
                                    counterModel = new CounterModel(counter);
                            }
                            else
                                counterModel = new CounterModel(counter);
                        }
                    }
            }

            if (counterModel == null)
            {
                // se ho una regola in base alla tabella dei movimenti di magazzino e l informazione che esiste un tipo di movimento di magazzino, procedo con i contatori.
                int tableId = dbContext.Tables.Where(x => x.Name == "ProductTransactions").First().Id;
                // Both First() calls throw if the table row named "ProductTransactions" or its
                // TransactionTypeId field row is missing from the metadata tables.
                int tableFieldsGenericTablesModelId = dbContext.TableFields.Where(x => x.Name == nameof(ProductTransaction.TransactionTypeId) && x.TableId == tableId).Select(x => x.Id).First();
                // The rule lookup is keyed by table id, field id and the transaction type id as
                // text, narrowed by the entity's series.
                counterModel = CountersViewModel.GetCounter(tableId, tableFieldsGenericTablesModelId, Entity.TransactionTypeId.ToString(), dbContext, Entity.SeriesId);
            }

            // The caller's default is the last resort and is returned as given, even if it is
            // null.
            if (counterModel == null)
                counterModel = defaulCounterModel;

            return counterModel;
        }

        #endregion AsyncFunctions

        #region PlainFunctions

        #region Functions

        public List<DynaOutboundProductTransactionRowModel> DynaOutboundProductTransactionRowModels
        {
            get
            {
                // Rows are loaded on the first read and then served from the field, so later reads
                // on this model do not query again.
                if (_dynaOutboundProductTransactionRowModels == null)
                {
                    // Uses its own short-lived context with AsNoTracking, so the row entities are
                    // detached. Each navigation used later must be listed in Include, because lazy
                    // loading is not available after the context is disposed.
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Deleted rows are excluded. Ordering by Id after RowNumber keeps a stable
                        // order when row numbers repeat.
                        _dynaOutboundProductTransactionRowModels = new List<DynaOutboundProductTransactionRowModel>(
                            db.ProductTransactionRows
                                .Include("PurchaseOrderRow.PurchaseOrder")
                                .Include("Delivery.SalesOrderRow.Order")
                                .Include("Charge.SalesOrderRow.Order")
                                .Include("ProductionOrderRow.Order.Customer")
                                .Include("Product.ProductGroup.Material.ProductTypeIdComboBoxItem")
                                .Include("ProductCategory")
                                .Include("MainMeasureUnit")
                                .Include("AlternativeMeasureUnit")
                                .Include("InvoiceMeasureUnit")
                                .Include("ProductTransaction")
                                .Include("Certification")
                                .Where(x => x.ProductTransactionId == Entity.Id && x.IsDeleted == false)
                                .AsNoTracking()
                                .OrderBy(x => x.RowNumber)
                                .ThenBy(x => x.Id)
                                .ToList()
                                .Select(x => new DynaOutboundProductTransactionRowModel(x)));
                    }
                }
                return _dynaOutboundProductTransactionRowModels;
            }
        }

        /// <summary>
        /// Restituisce nome e telefono del primo contatto della destinazione.
        /// </summary>
        public Tuple<string, string> FirstPhoneDestinationContact
        {
            get
            {
                // Takes the first undeleted address book entry of the destination and pairs its
                // name with its first undeleted telephone detail of the customer-other address
                // type. The phone part is null when the entry has none. The whole result is null
                // when no undeleted entry exists. Empty strings are returned only when Destination
                // is null.
                if (Destination != null)
                {
                    int telephoneTypeId = AddressBookModel.TelephoneTypeId;
                    int customerOtherTypeId = AddressBookModel.CustomerOtherTypeId;
                    return Destination.AddressBooks.Where(x => !x.IsDeleted)
                        .Select(x => new Tuple<string, string>(x.Name, x
                            .AddressBookDetails
                            .Where(y => !y.IsDeleted && y.DocumentTypeId == telephoneTypeId && y.AddressTypeId == customerOtherTypeId)
                            .Select(y => y.Value).FirstOrDefault()))
                        .FirstOrDefault();
                }
                return new Tuple<string, string>(string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Restituisce il telefono per la spedizione del primo contatto della destinazione.
        /// </summary>
        public string PhoneDestination
        {
            get
            {
                if (Destination != null)
                {
                    int telephoneTypeId = AddressBookModel.TelephoneTypeId;
                    int despachTypeId = AddressBookModel.CustomerDespatchAdviceTypeId;
                    // Takes the telephone of the first undeleted entry only. If that entry has no
                    // despatch phone the result is null, even when a later entry has one. It is
                    // also null when there are no entries.
                    return Destination.AddressBooks.Where(x => !x.IsDeleted)
                        .Select(x => x
                            .AddressBookDetails
                            .Where(y => !y.IsDeleted && y.DocumentTypeId == telephoneTypeId && y.AddressTypeId == despachTypeId)
                            .Select(y => y.Value).FirstOrDefault())
                        .FirstOrDefault();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Restituisce le informazioni di intestazione documenti.
        /// </summary>
        public string HeadquartersInformation
        {
            get { return InstallationUtils.HeadquarterInformations; }
        }
        #endregion Functions

        #region Variables

        /// <summary>
        /// Restituisce la stringa con il tipo di contenituore che verrà usato in stampa.
        /// </summary>
        public string TypeDDT
        {
            get
            {
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // First() throws when the transaction has no rows. Only the first row's
                    // product is checked, using its oldest undeleted bill of materials. Type 1
                    // maps to the sheets label; any other type, or no bill, maps to boxes.
                    int productId = DynaOutboundProductTransactionRowModels.First().Entity.ProductId;
                    Bom test = db.Boms.Where(x => x.ProductId == productId && x.IsDeleted == false).OrderBy(x => x.CreatedAt).FirstOrDefault();

                    string typeDDT;
                    if (test != null)
                    {
                        if (test.Type == 1)
                            typeDDT = Resources.ComboBoxes_OrderTypes_Items_Sheets;
                        else
                            typeDDT = Resources.ComboBoxes_OrderTypes_Items_Boxes;
                    }
                    else
                        typeDDT = Resources.ComboBoxes_OrderTypes_Items_Boxes;
                    return typeDDT;
                }
            }
        }


        /// <summary>
        /// Restituisce un dictionary con i campi aggiuntivi, con la chiave uguale al nome del campo aggiuntivo, e il Valore corrispettivo, vuoto se non sono stati inseriti Campi Aggiuntivi sul Girono Documento.
        /// </summary>
        public Dictionary<string, string> AdditionalFields
        {
            get
            {
                // Keys are the definition names of this record's undeleted additional fields for
                // this model's table. The result is empty when there are none. ToDictionary throws
                // if two such fields share a definition name.
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))

                    // Getto solo quelli selezionati, ovvero che sono presenti e non eliminati nella tabella sotto con l'id della translDoc specifica, e corrispondenti alla tabella: ProductTransactions
                    return db.AdditionalFields
                        .Where(x => x.AdditionalFieldDefinition.TableId == Table.Id &&
                                    x.RecordId == Entity.Id &&
                                    x.IsDeleted == false)
                        .Include(x => x.AdditionalFieldDefinition)
                        .ToList()
                        .ToDictionary(x => x.AdditionalFieldDefinition.Name, x => x.Value);
            }
        }
        /// <summary>
        /// Restituisce il percorso del barcode per Arxivar.
        /// </summary>
        public string ArxivarBarcodePath
        {
            get
            {
                // The encoded text joins the transaction type code, document number, document date
                // year and HolderCodeAsync with hyphens. Entity.TransactionType must be loaded, or
                // this line throws.
                var barcodeValue = string.Format("{0}-{1}-{2}-{3}", Entity.TransactionType.Code, Entity.DocumentNumber, Entity.DocumentDate.Year, HolderCodeAsync);
                BarcodeWriter writer = new BarcodeWriter 
                { 
                    Format = BarcodeFormat.CODE_128, 
                    Options = {Width = 800, Height = 200, PureBarcode = true}
                };
                
                // barcodeDrawing è un bitmap type di System.Drawing()
                var barcodeDrawing = writer.Write(barcodeValue);

                // converto e prepare il Drawing.Bitmap > BitmaoImageper poterla visualizzare:
                IntPtr hBitmap = barcodeDrawing.GetHbitmap();
                // Int32Rect.Empty converts the whole bitmap. The GDI handle is freed right after
                // conversion, and then the System.Drawing bitmap is disposed, so neither outlives
                // this getter.
                var barcodeImage = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(hBitmap);
                barcodeDrawing.Dispose();
                // The returned "path" is the encoded image itself behind a "base64:" prefix, not a
                // file location.
                string barcodePath = @"base64:" + Images.ConvertToBase64(barcodeImage);

                return barcodePath;
            }
        }


        /// <summary>
        /// Restituisce il percorso del barcode per Arxivar.
        /// </summary>
        public string ArxivarVerticalBarcodePath
        {
            get
            {
                // Builds the same text and image as ArxivarBarcodePath, generated independently
                // rather than reusing that property.
                var barcodeValue = string.Format("{0}-{1}-{2}-{3}", Entity.TransactionType.Code, Entity.DocumentNumber, Entity.DocumentDate.Year, HolderCodeAsync);
                BarcodeWriter writer = new BarcodeWriter
                {
                    Format = BarcodeFormat.CODE_128,
                    Options = { Width = 800, Height = 200, PureBarcode = true }
                };

                // barcodeDrawing è un bitmap type di System.Drawing()
                var barcodeDrawing = writer.Write(barcodeValue);

                // converto e prepare il Drawing.Bitmap > BitmaoImageper poterla visualizzare:
                IntPtr hBitmap = barcodeDrawing.GetHbitmap();
                var barcodeImage = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(hBitmap);
                barcodeDrawing.Dispose();

                // Rotates the converted image 90 degrees clockwise, so the 800×200 barcode comes
                // out 200×800, standing upright for printing along a page edge.
                TransformedBitmap rotatedBarcode = new TransformedBitmap(barcodeImage, new System.Windows.Media.RotateTransform(90));
                string barcodePath = @"base64:" + Images.ConvertToBase64(rotatedBarcode);

                return barcodePath;
            }
        }

        #endregion Variables

        #endregion PlainFunctions
        #endregion Public
    }
}
