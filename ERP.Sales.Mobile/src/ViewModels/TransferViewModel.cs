/*
 * Edits a transfer document held by an InventoryNoteDocument, showing one
 * TransferArticleLineViewModel per article. Each row pairs the article's positive line (itemPos)
 * and negative line (itemNeg) with its balance in the device's warehouse. The constructor builds
 * these rows from the builder's existing lines. Later additions go through AdicionarItemTraslado,
 * called from the article searcher or from CargarPlantillaArticulos, which seeds articles that
 * have stock. Filter produces a text-filtered copy for display. SaveAsync validates, drops
 * zero-quantity lines, turns off sending after save and delegates to the base save.
 */
using ERP.Constants;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile.ViewModels
{
    public class TransferViewModel : DocumentViewModelBase
    {
        ArticuloRepositorySL articleRep;
        RepositorySL<bodega> bodegaRep;
        bool MostrarTodosArticulos;

        /// <summary>
        /// The base must hold an InventoryNoteDocument: TransferDocBuilder casts DocBuilderBase and
        /// throws InvalidCastException for any other builder.
        /// </summary>
        public TransferViewModel(DocumentBuilderBase docBuilderBase, SalesModel service, SalesSettings settings, DAL.Mobile.LogDatabase.LogRepository logRepo, SynchronizationContext syncContext) : base(docBuilderBase, service, settings, logRepo)
        {
            articleRep = UOW.GetRepositoryAs<articulo, ArticuloRepositorySL>();
            // The explicit cast throws if the unit of work returns a different repository type.
            bodegaRep = (RepositorySL<bodega>)UOW.GetRepository<bodega>();

            var bodegaID = TransferDocBuilder.BodegaDispositivoID;
            // Balances for the device warehouse are fetched once and looked up for each line in
            // both passes below.
            var saldosart = articleRep.GetSaldosArt(null, bodegaID);

            // First pass: every line with quantity zero or more becomes its own row as itemPos, so
            // zero-quantity lines are treated as positive.
            foreach (var it in TransferDocBuilder.Itarts.Where(itar => itar.cantidad >= 0).ToList())
            {
                var _ItemTrasladoViewModel = new TransferArticleLineViewModel(TransferDocBuilder) { itemPos = it };
                // A missing balance gives 0; SingleOrDefault throws if the list has two entries
                // for the same article.
                var fs = saldosart.SingleOrDefault(s => s.articuloID.Equals(it.articuloID));
                _ItemTrasladoViewModel.SaldoActual = fs?.saldoactual ?? 0;
                ItemTrasladoViewModel.Add(_ItemTrasladoViewModel);
            }

            // Second pass: each negative line joins the row already holding a positive line for
            // the same article, or gets a new row with only itemNeg. Example: lines A +5, A -2 and
            // B -1 give two rows, A with both lines and B with itemNeg only.
            foreach (var it in TransferDocBuilder.Itarts.Where(itar => itar.cantidad < 0).ToList())
            {
                var _ItemTrasladoViewModel = ItemTrasladoViewModel.Where(i => i.itemPos != null && i.itemPos.articuloID == it.articuloID).SingleOrDefault();

                if (_ItemTrasladoViewModel == null)
                {
                    _ItemTrasladoViewModel = new TransferArticleLineViewModel(TransferDocBuilder);
                    ItemTrasladoViewModel.Add(_ItemTrasladoViewModel);
                }

                _ItemTrasladoViewModel.itemNeg = it;
                var fs = saldosart.SingleOrDefault(s => s.articuloID.Equals(it.articuloID));
                _ItemTrasladoViewModel.SaldoActual = fs?.saldoactual ?? 0;
            }

            TransferDocBuilder.DetailChanged += TransferDocBuilder_DetailChanged;
        }

        public InventoryNoteDocument TransferDocBuilder { get => (InventoryNoteDocument)DocBuilderBase; }

        decimal _PesoCargue;
        public decimal PesoCargue
        {
            get { return _PesoCargue; }
            set
            {
                if (value != _PesoCargue)
                {
                    _PesoCargue = value;
                    OnPropertyChanged(nameof(PesoCargue));
                }
            }
        }

        decimal _PesoDesCargue;
        public decimal PesoDesCargue
        {
            get { return _PesoDesCargue; }
            set
            {
                if (value != _PesoDesCargue)
                {
                    _PesoDesCargue = value;
                    OnPropertyChanged(nameof(PesoDesCargue));
                }
            }
        }

        /// <summary>
        /// The origin is the document type's warehouse, shown as "id - name", or "(no definida)"
        /// when the repository has no such warehouse; it is looked up on every read.
        /// </summary>
        public string NomBodegaOrigen
        {
            get
            {
                var id = TransferDocBuilder.TipDoc.bodegaID;
                var bodega = bodegaRep.GetById(id);
                string nom = "(no definida)";
                if (bodega != null)
                {
                    nom = $"{id} - {bodega.nombre}";
                }

                return nom;
            }
        }

        /// <summary>
        /// The destination is the device warehouse. There is no fallback text: if GetById returns
        /// null, reading bodega.nombre throws.
        /// </summary>
        public string NomBodegaDestino
        {
            get
            {
                var id = TransferDocBuilder.BodegaDispositivoID;
                var bodega = bodegaRep.GetById(TransferDocBuilder.BodegaDispositivoID);
                var nom = $"{id} - {bodega.nombre}";
                return nom;
            }
        }

        public string NomVendedor => TransferDocBuilder.Documento.vendedorID;

        /// <summary>
        /// Master list of rows; FilteredItemTrasladoViewModel is a separate snapshot, refreshed
        /// only when Filter runs.
        /// </summary>
        ObservableCollection<TransferArticleLineViewModel> _ItemTrasladoViewModel = new ObservableCollection<TransferArticleLineViewModel>();
        public ObservableCollection<TransferArticleLineViewModel> ItemTrasladoViewModel { get => _ItemTrasladoViewModel; }

        string _FilterText;
        public string FilterText
        {
            get { return _FilterText; }
            set
            {
                _FilterText = value;
                OnPropertyChanged(nameof(FilterText));
            }
        }

        public bool HasFilter { get => !string.IsNullOrEmpty(FilterText); }

        List<TransferArticleLineViewModel> _FilteredItemTrasladoViewModel;
        public List<TransferArticleLineViewModel> FilteredItemTrasladoViewModel
        {
            get { return _FilteredItemTrasladoViewModel; }
            set
            {
                _FilteredItemTrasladoViewModel = value;
                OnPropertyChanged(nameof(FilteredItemTrasladoViewModel));
            }
        }

        /// <summary>
        /// A null argument keeps the current FilterText, so Filter() reapplies it; an empty string
        /// clears the filter. Matching is a case-insensitive substring test on name or code, for
        /// example "ab" matches code "XAB1". The result is a new list, so rows added later appear
        /// only after another call.
        /// </summary>
        public void Filter(string filterText = null)
        {
            if (filterText != null)
                FilterText = filterText;

            if (HasFilter)
            {
                var finalFilterText = FilterText.ToLower();
                FilteredItemTrasladoViewModel = ItemTrasladoViewModel.Where(i => i.Nomarticulo.ToLower().Contains(finalFilterText)
                    | i.Codigo.ToLower().Contains(finalFilterText)).ToList();
            }
            else
            {
                FilteredItemTrasladoViewModel = ItemTrasladoViewModel.ToList();
            }
        }

        public void CargarPlantillaArticulos()
        {
            // si es un documento sincronizado (test nube), no se cargan los artìculos
            // para evitar que vuelvan a insertarse los que ya fueron eliminados
            if (Documento.estadolocal == EstadosDocLocales.Temporal.Codigo)
                return;

            var bodegaID = TransferDocBuilder.BodegaDispositivoID;
            var saldosart = articleRep.GetSaldosArt(null, bodegaID);

            // The inner join keeps only articles that have a balance row in the device warehouse,
            // sorted by description; a missing balance becomes 0.
            var articulosbod =
                (from a in articleRep.GetTableQuery()
                 join saldobod in saldosart on a.codigo equals saldobod.articuloID
                 orderby a.detalle
                 select new { a, saldobod })
                 .Select(a => new
                 {
                     a.a.codigo,
                     a.a.detalle,
                     a.a.peso,
                     saldoinicial = a.saldobod.saldoactual.GetValueOrDefault(),
                     cantsalida = a.saldobod.cantsalida.GetValueOrDefault(),
                     ValorAfecta = 0m
                 }).ToList();

            // para documento nuevo se cargan todos los artìculos con inventario en la bodega
            if (TransferDocBuilder.IsNewDocument)
            {
                // Each article is passed its joined balance, so AdicionarItemTraslado does not
                // look the balance up again.
                foreach (var a in articulosbod)
                {
                    AdicionarItemTraslado(a.codigo, a.saldoinicial);
                }
            }
            // para documento existente solo se cargan los artìculos que faltan
            else
            {
                foreach (var a in articulosbod)
                {
                    // ContainsArt keeps an article already in the document from getting a second
                    // line.
                    if (!TransferDocBuilder.ContainsArt(a.codigo))
                    {
                        AdicionarItemTraslado(a.codigo, a.saldoinicial);
                    }
                }
            }
        }

        private void TransferDocBuilder_DetailChanged(object sender, DetailChangedEventArgs e)
        {
        }

        ArticleSearcherViewModel _ArticuloSearchViewModel;
        /// <summary>
        /// Created on first read and subscribed once, so each selection in the searcher adds a line
        /// to this transfer.
        /// </summary>
        public ArticleSearcherViewModel ArticleSearcherViewModel
        {
            get
            {
                if (_ArticuloSearchViewModel == null)
                {
                    _ArticuloSearchViewModel = new ArticleSearcherViewModel(UOW, settings);
                    _ArticuloSearchViewModel.ArticuloSelected += ArticuloSearchViewModel_ArticuloResultSelected;
                }

                return _ArticuloSearchViewModel;
            }
        }

        /// <summary>
        /// Rejects articles already in the document; otherwise it asks for a quantity, and its sign
        /// picks the field. Entering 4 sets VrCargue to 4; entering -3 sets VrDescargue to 3.
        /// </summary>
        void ArticuloSearchViewModel_ArticuloResultSelected(object sender, ArticuloSelectedEventArgs e)
        {
            if (TransferDocBuilder.ContainsArt(e.SelectedArticuloID))
                ArticleSearcherViewModel.Messaging.ShowMsgBox("El artículo ya se había agregado, seleccione un artículo distinto.");
            else
            {
                ArticleSearcherViewModel.NumberRequestMethod((s) =>
                {
                    decimal Valor = Convert.ToDecimal(s);

                    // The line is added with quantity 0 before the entered value is applied to it.
                    var itart = AdicionarItemTraslado(e.SelectedArticuloID);

                    // traslado positivo
                    if (Valor >= 0)
                    {
                        itart.VrCargue = Valor;
                    }
                    // traslado negativo
                    else
                    {
                        itart.VrDescargue = -Valor;
                    }
                });
            }
        }

        public void AddArticle()
        {
            Navigation.Navigate(ApplicationPages.ArticleSearcher);
        }

        /// <summary>
        /// Adds a zero-quantity line through the builder, then reuses the row that already holds
        /// the returned line or creates a row with it as itemPos. Without a Saldo, the balance is
        /// read from the local store for the device warehouse.
        /// </summary>
        public TransferArticleLineViewModel AdicionarItemTraslado(string artID, decimal? Saldo = null)
        {
            var it = TransferDocBuilder.AddItart(artID, 0, true);

            var itvmadd = ObtenerItemTrasladoVM(it);
            if (itvmadd == null)
            {
                itvmadd = new TransferArticleLineViewModel(TransferDocBuilder);
                itvmadd.itemPos = it;
                ItemTrasladoViewModel.Add(itvmadd);
            }

            if (!Saldo.HasValue)
            {
                Saldo = articleRep.GetSaldoLocal(it.articuloID, TransferDocBuilder.BodegaDispositivoID);
            }

            itvmadd.SaldoActual = Saldo.Value;
            return itvmadd;
        }

        public void QuitarItemTraslado(TransferArticleLineViewModel itvm)
        {
            // A row with only one side has null in the other field, and that null is still passed
            // to RemoveItart.
            TransferDocBuilder.RemoveItart(itvm.itemPos);
            TransferDocBuilder.RemoveItart(itvm.itemNeg);
            ItemTrasladoViewModel.Remove(itvm);
        }

        public TransferArticleLineViewModel ObtenerItemTrasladoVM(itart it)
        {
            // Matches by reference on either side; the non-short-circuit | evaluates both
            // comparisons but gives the same result as ||.
            return ItemTrasladoViewModel.Where(ivm => ivm.itemPos == it | ivm.itemNeg == it).FirstOrDefault();
        }

        /// <summary>
        /// Any exception from validation or cleanup is shown in a message box titled "Validación"
        /// and stops the save before the base save runs.
        /// </summary>
        public async override Task SaveAsync()
        {
            try
            {
                await TransferDocBuilder.Validate(false);

                // limpiar artículos con valores en cero
                foreach (var ivm in ItemTrasladoViewModel)
                {
                    // Zero-quantity lines are removed from the builder, but their rows stay in
                    // ItemTrasladoViewModel.
                    if (ivm.itemPos != null && ivm.itemPos.cantidadpres == 0)
                        TransferDocBuilder.RemoveItart(ivm.itemPos);

                    if (ivm.itemNeg != null && ivm.itemNeg.cantidadpres == 0)
                        TransferDocBuilder.RemoveItart(ivm.itemNeg);
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowMsgBox(ex.Message, "Validación");
                return;
            }

            // no validar exportación para poder exportar traslados grandes
            sendAfterSave = false;
            // Runs only after validation and cleanup succeed, with sendAfterSave already false.
            await base.SaveAsync();
        }
    }
}
