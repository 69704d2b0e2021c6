/*
 * Lets a user paste or scan SSCC codes, one per line, and attach the matching pallets to rows of
 * one trip. The constructor loads the trip's non-deleted rows and collects, for each row, the
 * pallets available to it and not yet linked to it. Each edit of PalletsSSCC restarts a 500 ms
 * timer; when it ticks, the text is parsed into correct codes (available pallets) and wrong codes.
 * Confirming links each correct pallet to its trip row and adds the pallet's BOM volume to the
 * row's TruckloadM3. All changes are saved through the shared DbContext, and then the window
 * closes.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ERP.Core.ViewModels.TripPickings
{
    internal class TripPickingsQuickPalletSelectionViewModel : BaseViewModel
    {
        private DelegateCommand _confirmPalletSelectionCommand;
        /// <summary>
        /// Starts empty, so a tick before any input finds nothing to parse.
        /// </summary>
        private string _palletsSSCC = string.Empty;
        private bool _isPalletAddElaborating;
        private System.Windows.Forms.Timer _timer;
        private List<ParsedPallet> _parsedWrongSSCC;
        private List<ParsedPallet> _parsedCorrectSSCC;
        private List<AvailablePallet> _availablePallets;
        private List<TripRowModel> _tripRowModels;

        public DelegateCommand ConfirmPalletSelectionCommand
        {
            get
            {
                if (_confirmPalletSelectionCommand == null) { _confirmPalletSelectionCommand = new DelegateCommand(param => ConfirmPalletSelection(), param => CanConfirmPalletSelection()); }
                return _confirmPalletSelectionCommand;
            }
        }

        public string PalletsSSCC
        {
            get => _palletsSSCC;
            set
            {
                // Stop followed by Start restarts the countdown. Typing "A" and then "B" within
                // 500 ms produces one parse, 500 ms after the last change.
                _palletsSSCC = value;
                Timer.Stop();
                Timer.Start();
                NotifyPropertyChanged(nameof(PalletsSSCC));
            }
        }
        public bool IsPalletAddElaborating
        {
            get => _isPalletAddElaborating;
            set
            {
                _isPalletAddElaborating = value;
                NotifyPropertyChanged(nameof(IsPalletAddElaborating));
            }
        }
        public System.Windows.Forms.Timer Timer
        {
            get
            {
                if (_timer == null)
                {
                    // The assignment goes through the setter, which stores the timer in _timer;
                    // the next line then attaches the Tick handler to it.
                    Timer = new System.Windows.Forms.Timer
                    {
                        Interval = 500,
                    };

                    _timer.Tick += new EventHandler(OnTimerEvent);
                }
                return _timer;
            }
            set
            {
                _timer = value;
                NotifyPropertyChanged(nameof(Pallet));
            }
        }
        public int TripId { get; set; }
        public List<ParsedPallet> ParsedWrongSSCC
        {
            get => _parsedWrongSSCC;
            set
            {
                _parsedWrongSSCC = value;
                NotifyPropertyChanged(nameof(ParsedWrongSSCC));
            }
        }
        public List<ParsedPallet> ParsedCorrectSSCC
        {
            get => _parsedCorrectSSCC;
            set
            {
                _parsedCorrectSSCC = value;
                NotifyPropertyChanged(nameof(ParsedCorrectSSCC));
            }
        }
        public List<AvailablePallet> AvailablePallets
        {
            get
            {
                if (_availablePallets == null) { _availablePallets = new List<AvailablePallet>(); }
                return _availablePallets;
            }
            set
            {
                _availablePallets = value;
                NotifyPropertyChanged(nameof(AvailablePallets));
            }
        }
        public List<TripRowModel> TripRowModels
        {
            get
            {
                if (_tripRowModels == null) { _tripRowModels = new List<TripRowModel>(); }
                return _tripRowModels;
            }
            set
            {
                _tripRowModels = value;
                NotifyPropertyChanged(nameof(TripRowModels));
            }
        }

        public TripPickingsQuickPalletSelectionViewModel(int id, ErpDatabaseContainer dbContext) : base(true)
        {
            DbContext = dbContext;
            TripId = id;

            // Loads the trip's non-deleted rows together with their Delivery, Trip and
            // Delivery.SalesOrderRow.Order, then collects the available pallets for each row.
            var tripRows = dbContext.TripRows.Where(x => x.IsDeleted == false && x.TripId == TripId).Include(nameof(TripRow.Delivery)).Include(nameof(TripRow.Trip)).Include("Delivery.SalesOrderRow.Order").ToList();
            if (tripRows.Any())
            {
                foreach (var tripRow in tripRows)
                {
                    var tripRowModel = new TripRowModel(tripRow);
                    if (tripRowModel == null) { continue; }

                    GetAvailablePallets(tripRowModel, dbContext);
                    TripRowModels.Add(tripRowModel);
                }
            }
        }

        public void GetAvailablePallets(TripRowModel tripRowModel, ErpDatabaseContainer dbContext)
        {
            // A pallet is skipped if a non-deleted TripRowPallet already links it to this row.
            // This check costs one query per pallet. The same SSCC can appear for several rows,
            // giving several AvailablePallet entries.
            var pallets = TripRowPalletModel.GetAvailablePallets(tripRowModel, dbContext);
            if (pallets != null)
            {
                foreach (var pallet in pallets.AsNoTracking())
                {
                    if (dbContext.TripRowPallets.Any(x => x.PalletId == pallet.Id && x.TripRowId == tripRowModel.Entity.Id && x.IsDeleted == false) == false)
                    {
                        AvailablePallets.Add(new AvailablePallet(tripRowModel.Entity.Id, pallet.Sscc));
                    }
                }
            }
        }

        public void OnTimerEvent(Object source, EventArgs e)
        {
            // A tick with empty text only stops the timer. The parse is not awaited, so the tick
            // returns and the timer stops while parsing goes on.
            if (string.IsNullOrEmpty(PalletsSSCC) == false)
            {
                _parsePallets();
            }

            Timer.Stop();
        }

        private async Task _parsePallets()
        {
            // Sets the busy flag and waits 50 ms before parsing.
            IsPalletAddElaborating = true;

            await Task.Delay(50);

            // Fresh lists on every parse replace the previous results.
            ParsedCorrectSSCC = new List<ParsedPallet>();
            ParsedWrongSSCC = new List<ParsedPallet>();

            // Lines are split on '\n', and '\r' is stripped at each comparison. Distinct runs on
            // the unstripped text, so "A\r" and "A" both pass it; the checks against
            // ParsedCorrectSSCC then keep "A" only once.
            var palletSSCCs = PalletsSSCC.Split('\n').Distinct().ToList();
            foreach (var palletSSCC in palletSSCCs)
            {
                if (string.IsNullOrEmpty(palletSSCC) == true) { continue; }

                // A match must exist, be non-deleted and have HasBeenDownloaded false. A matching
                // pallet that is not in AvailablePallets is listed as wrong. A code with no match
                // is also wrong, unless it is blank after stripping, such as a lone "\r" from an
                // empty line.
                var pallet = DbContext.Pallets.Where(x => x.Sscc == palletSSCC.Replace("\r", "") && x.IsDeleted == false && x.HasBeenDownloaded == false).FirstOrDefault();
                if (pallet != null)
                {
                    if (AvailablePallets.Any(x => x.Sscc == palletSSCC.Replace("\r", "")))
                    {
                        if (ParsedCorrectSSCC.Any(x => x.Sscc == palletSSCC.Replace("\r", "")) == false)
                        {
                            // With several available entries for the same SSCC, the first entry's
                            // trip row id is used.
                            ParsedCorrectSSCC.Add(new ParsedPallet(palletSSCC, AvailablePallets.Where(x => x.Sscc == palletSSCC.Replace("\r", "")).Select(x => x.TripRowId).FirstOrDefault()));
                        }
                    }
                    else if (ParsedWrongSSCC.Any(x => x.Sscc == palletSSCC.Replace("\r", "")) == false)
                    {
                        ParsedWrongSSCC.Add(new ParsedPallet(palletSSCC, null));
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(palletSSCC.Replace("\r", "")) == false)
                    {
                        ParsedWrongSSCC.Add(new ParsedPallet(palletSSCC, null));
                        NotifyPropertyChanged(nameof(ParsedWrongSSCC));
                    }
                }
            }

            IsPalletAddElaborating = false;
        }

        public bool CanConfirmPalletSelection()
        {
            // Requires at least one correct code. OnValidationTickElapsed re-checks this on every
            // validation tick.
            return ParsedCorrectSSCC != null && ParsedCorrectSSCC.Any();
        }

        public void ConfirmPalletSelection()
        {
            foreach (var parsedPallet in ParsedCorrectSSCC)
            {
                // Pallet opens a separate context on each read, so each code costs one more query
                // here.
                var pallet = parsedPallet.Pallet;
                var tripRowPallet = _createTripRowPallet(pallet);

                if (tripRowPallet != null)
                {
                    // The link is added only when _createTripRowPallet returns one, which means no
                    // non-deleted TripRowPallet exists for this pallet in any row.
                    var tripRow = DbContext.TripRows.Where(x => x.Id == parsedPallet.TripRowId && x.IsDeleted == false).FirstOrDefault();
                    tripRow.TripRowPallets.Add(tripRowPallet);

                    var productId = pallet.ProductId;

                    if (((int?)productId).IsNullOrZero() == false)
                    {
                        // The first non-deleted BOM component for the product supplies the pallet
                        // dimensions. No volume is added when there is no product or no BOM
                        // component.
                        var bomComponent = DbContext.BomComponents.Include(nameof(BomComponent.BomRouting)).Where(x => x.ProductId == productId && x.IsDeleted == false).AsNoTracking().FirstOrDefault();
                        if (bomComponent != null)
                        {
                            // Each dimension is divided by 1000, and a missing dimension counts as
                            // 0, which makes the volume 0. Example: height 1200, width 800 and
                            // length 1500 give 1.2 × 1.5 × 0.8 = 1.44 added to TruckloadM3.
                            var bomComponentHeight = (decimal)(bomComponent.BomRouting.PalletOverallHeight ?? 0) / 1000;
                            var bomComponentWidth = (decimal)(bomComponent.BomRouting.PalletOverallWidth ?? 0) / 1000;
                            var bomComponentDepth = (decimal)(bomComponent.BomRouting.PalletOverallLength ?? 0) / 1000;
                            var bomComponentVolume = bomComponentHeight * bomComponentDepth * bomComponentWidth;
                            tripRow.TruckloadM3 += bomComponentVolume;
                        }
                    }
                }
            }

            // One SaveChanges call stores all new links and truckload changes at once.
            DbContext.SaveChanges();
            Window.Close();
        }

        private TripRowPallet _createTripRowPallet(Pallet pallet)
        {
            // Returns null if a non-deleted link for this pallet already exists on any trip row,
            // or if pallet.Id is zero. Otherwise it returns a new entity carrying the pallet's id
            // and quantity, and the model wrapping it is disposed.
            if (DbContext.TripRowPallets.Any(x => x.IsDeleted == false && x.PalletId == pallet.Id) == false)
            {
                using (var tripRowPalletModel = new TripRowPalletModel(new TripRowPallet()))
                {
                    tripRowPalletModel.Entity.PalletId = pallet.Id;

                    if (((int?)tripRowPalletModel.Entity.PalletId).IsNullOrZero() == false)
                    {
                        tripRowPalletModel.Entity.Quantity = pallet.Quantity;
                        return tripRowPalletModel.Entity;
                    }
                }
            }

            return null;
        }

        public override Task OnValidationTickElapsed()
        {
            // Refreshes whether the confirm command is enabled, since its condition depends on the
            // latest parse.
            ConfirmPalletSelectionCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }

    /// <summary>
    /// Pairs a pallet SSCC with the id of the trip row it can be attached to.
    /// </summary>
    public class AvailablePallet
    {
        public int TripRowId { get; set; }
        public string Sscc { get; set; }

        public AvailablePallet(int tripRowId, string sscc)
        {
            TripRowId = tripRowId;
            Sscc = sscc;
        }
    }

    /// <summary>
    /// Holds one parsed code; TripRowId is null for wrong codes.
    /// </summary>
    public class ParsedPallet
    {
        private Pallet _pallet;
        public string Sscc { get; set; }
        public int? TripRowId { get; set; }

        /// <summary>
        /// Each read opens a new context and returns the first non-deleted pallet with this SSCC,
        /// with InboundProductTransactionRow.ProductTransaction loaded.
        /// </summary>
        public Pallet Pallet
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Pallets.Include("InboundProductTransactionRow.ProductTransaction").Where(x => x.Sscc == Sscc && x.IsDeleted == false).FirstOrDefault();
                }
            }
        }

        public ParsedPallet(string sscc, int? tripRowId)
        {
            // Strips '\r' so the stored code matches the comparisons made in the parse and in the
            // Pallet lookup.
            Sscc = sscc.Replace("\r", "");
            TripRowId = tripRowId;
        }
    }
}
