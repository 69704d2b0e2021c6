/*
 * Presents a sales document being built for editing and keeps the screen in step with it. The
 * builder passed to the constructor is read through DocBuilderSales. Each of its itart lines gets
 * one SalesItartViewModel in ItartsViewModel: the constructor wraps lines already present, and the
 * DetailChanged handler adds or drops wrappers as lines come and go. Change events from the
 * builder and its Documento are turned into notifications for this model's own totals and
 * retention pickers. Retention and client lists load on first read and stay cached for the life of
 * the instance. Picking an article in the searcher runs several sales checks, builds an unsaved
 * line model, and opens the line editor on it.
 */
using Fennetix.Common.Core;
using Fennetix.Common.Data;
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.MVVM;
using Fennetix.Common.MVVM.Messaging;
using Fennetix.Common.MVVM.Navigation;
using Fennetix.Common.Serialization;
using Fennetix.Common.Synchronization;
using ERP.Constants;
using ERP.Core.Mobile;
using ERP.Core.Mobile.Exceptions;
using ERP.DAL.Mobile.LogDatabase;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.DTO;
using ERP.Entities.Mobile.Results.Sales.Promotions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile.ViewModels
{
    public class SalesViewModel : DocumentViewModelBase
    {
        public string ClientID { get; set; } = SalesApplication.Current.ClientID;
        /// <summary>
        /// The existing lines are wrapped before DetailChanged is subscribed, so the loop covers
        /// the lines present now and the handler covers later additions.
        /// </summary>
        public SalesViewModel(SalesDocument salesDocBuilder, SalesModel service, SalesSettings settings, LogRepository logRepo, SynchronizationContext syncContext)
            : base(salesDocBuilder, service, settings, logRepo)
        {
            foreach (itart it in DocBuilderBase.Itarts)
            {
                ItartsViewModel.Add(new SalesItartViewModel(DocBuilderSales, it, this));
            }
            DocBuilderSales.DetailChanged += DocBuilderSales_DetailChanged;
            DocBuilderSales.PropertyChanged += DocBuilderSales_PropertyChanged;
            DocBuilderSales.Documento.PropertyChanged += DocBuilderSales_Documento_PropertyChanged;

            // When the document class matches none of the four codes, TituloDoc keeps its field
            // default "pedido".
            if (EsVenta) TituloDoc = "Factura";
            else if (EsPedido) TituloDoc = "Pedido";
            else if (EsRemision) TituloDoc = "Remisión";
            else if (EsCotizacion) TituloDoc = "Cotización";
        }
        /// <summary>
        /// Shows the loading indicator, waits 700 ms, fills the builder's cache of current
        /// promotions and then hides the indicator.
        /// </summary>
        public async Task CargarPromosVigentes()
        {
            Messaging.ShowLoading("Cargando promociones");
            await Task.Delay(700);
            await DocBuilderSales.CargarPromocionesVigentesEnCache();
            Messaging.HideLoading();
        }
        /// <summary>
        /// The constructor hands the base a SalesDocument, so this cast holds for the instance's
        /// whole life.
        /// </summary>
        public SalesDocument DocBuilderSales => (SalesDocument)DocBuilderBase;
        /// <summary>
        /// Each of these flags compares the document type's clasedoc with the code of one voucher
        /// class.
        /// </summary>
        public bool EsVenta => DocBuilderBase.TipDoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo;
        public bool EsPedido => DocBuilderBase.TipDoc.clasedoc == ClasesComprobante.Pedido.Codigo;
        public bool EsRemision => DocBuilderBase.TipDoc.clasedoc == ClasesComprobante.Remision.Codigo;
        public bool EsCotizacion => DocBuilderBase.TipDoc.clasedoc == ClasesComprobante.Cotizacion.Codigo;
        /// <summary>
        /// Types are matched by Name rather than by Type identity. The Added branch skips items
        /// that already have a wrapper, which is what AdicionarItem(SalesItartViewModel) depends
        /// on, since it adds its wrapper before the builder raises the event.
        /// </summary>
        void DocBuilderSales_DetailChanged(object sender, DetailChangedEventArgs e)
        {
            if (e.EntityType.Name == typeof(itart).Name)
            {
                if (e.ChangeType == DetailChangeType.Added)
                {
                    var it = (itart)e.Entity;
                    var ivm = ObtenerItartVM(it);
                    if (ivm == null)
                        ItartsViewModel.Add(new SalesItartViewModel(DocBuilderSales, it, this));
                }
                else if (e.ChangeType == DetailChangeType.Removed)
                {
                    var it = (itart)e.Entity;
                    var ivm = ObtenerItartVM(it);
                    if (ivm != null)
                        ItartsViewModel.Remove(ivm);
                }
            }
        }
        /// <summary>
        /// Backing field for the title, with a default that stays in place when the constructor
        /// matches no document class.
        /// </summary>
        string _TituloDoc = "pedido";
        public string TituloDoc { get { return _TituloDoc; } set { _TituloDoc = value; OnPropertyChanged(); } }
        /// <summary>
        /// A non-null tercero is accepted only if a cliente record with the same id exists.
        /// Otherwise the builder's client is cleared to null and the binding is refreshed, so the
        /// picker shows no client. A null value goes straight to SetCliente(null).
        /// </summary>
        public tercero Cliente
        {
            get => DocBuilderSales.Cliente;
            set
            {
                if (value != null)
                {
                    var cliVendedor = UOW.GetRepository<cliente>().Get(c => c.id.Equals(value.id));
                    if (cliVendedor == null)
                    {
                        Messaging.ShowMsgBox($"El cliente elegido no tiene información comercial (No existe la entidad 'cliente' para ese tercero. ID: '{value.id}').");
                        DocBuilderSales.SetCliente(null);
                        OnPropertyChanged();
                        return;
                    }
                }
                DocBuilderSales.SetCliente(value);
                OnPropertyChanged();
            }
        }
        public bool DocumentoTieneCliente => (DocBuilderSales.Cliente != null);
        public string MsjValidacionDocumentoSinCliente => "Debe elegir cliente para poder agregar artículos";
        /// <summary>
        /// Read live from the document type's forfpago flag.
        /// </summary>
        public bool FpagosBloqueadas => DocBuilderSales.TipDoc.forfpago;
        /// <summary>
        /// Retention pickers are shown only for sales invoices (EsVenta).
        /// </summary>
        public bool RetencionesVisible => EsVenta;
        List<tarete> _refuentes;
        /// <summary>
        /// Placeholder row with a null codigo. Its reference is both the list's first entry and the
        /// getter's value when no retention is set, so a picker can match it.
        /// </summary>
        tarete retefuenteNull = new tarete() { codigo = null, nombre = "(SELECCIONAR)" };
        /// <summary>
        /// Loaded once per instance with withholding-at-source rates of the deductible type, and
        /// the placeholder is placed at index 0. Later repository changes are not seen.
        /// </summary>
        public List<tarete> ReteFuentes
        {
            get
            {
                if (_refuentes == null)
                {
                    _refuentes = UOW.GetRepository<tarete>().GetQuery(t => t.claseimpuesto == (int)ClaseImpuestoEnum.ReteFuente && t.tiporetencion == (int)TipoImpuesto.Descontable).ToList();
                    _refuentes.Insert(0, retefuenteNull);
                }
                return _refuentes;
            }
        }
        /// <summary>
        /// Returns the placeholder when the document has no rate, so the selection is always an
        /// element of ReteFuentes. The setter requires a non-null value; picking the placeholder
        /// passes a null code to SetReteFuente and recalculates the amount.
        /// </summary>
        public tarete Retefuente
        {
            get => (DocBuilderBase.Documento.tarete == null) ? retefuenteNull : DocBuilderBase.Documento.tarete;
            set
            {
                DocBuilderSales.SetReteFuente(value.codigo);
                DocBuilderSales.CalcularReteFte();
                OnPropertyChanged();
            }
        }
        List<string> _RetefuentesKeyValue;
        /// <summary>
        /// Strings built in the same order as ReteFuentes, so index i of one matches index i of the
        /// other. A rate of 2.5 named Compras with code R1 gives "2.5% - Compras-R1"; the
        /// placeholder's null code prints as nothing.
        /// </summary>
        public List<string> RetefuentesKeyValue => _RetefuentesKeyValue ??
            (_RetefuentesKeyValue = ReteFuentes.Select(r => $"{r.porcentaje.ToString()}% - {r.nombre}-{r.codigo}").ToList());

        List<tarete> _Reteivas;
        tarete reteivasNull = new tarete() { codigo = null, nombre = "(SELECCIONAR)" };
        /// <summary>
        /// Same lazy pattern as ReteFuentes, filtered to the ReteIva tax class.
        /// </summary>
        public List<tarete> ReteIvas
        {
            get
            {
                if (_Reteivas == null)
                {
                    _Reteivas = UOW.GetRepository<tarete>().GetQuery(t => t.claseimpuesto == (int)ClaseImpuestoEnum.ReteIva && t.tiporetencion == (int)TipoImpuesto.Descontable).ToList();
                    _Reteivas.Insert(0, reteivasNull);
                }
                return _Reteivas;
            }
        }
        public tarete Reteiva
        {
            // DocBuilderSales is DocBuilderBase cast, so the null test and the returned value read
            // the same Documento.
            get => (DocBuilderBase.Documento.tareteiva == null) ? reteivasNull : DocBuilderSales.Documento.tareteiva;
            // Non-null value required; the placeholder clears the rate through a null code before
            // the amount is recalculated.
            set
            {
                DocBuilderSales.SetReteIva(value.codigo);
                DocBuilderSales.CalcularReteIva();
                OnPropertyChanged();
            }
        }
        List<string> _ReteIvasKeyValue;
        public List<string> ReteIvasKeyValue => _ReteIvasKeyValue ??
            (_ReteIvasKeyValue = ReteIvas.Select(r => $"{r.porcentaje.ToString()}% - {r.nombre}-{r.codigo}").ToList());

        List<ERP.Entities.Mobile.tarica> _Reteicas;
        tarica reteIcasNull = new tarica() { codigo = null, detalle = "(SELECCIONAR)" };
        /// <summary>
        /// Reteica rates come from the tarica table and are filtered only by deductible retention
        /// type; no tax class is checked.
        /// </summary>
        public List<ERP.Entities.Mobile.tarica> ReteIcas
        {
            get
            {
                if (_Reteicas == null)
                {
                    _Reteicas = UOW.GetRepository<ERP.Entities.Mobile.tarica>().GetQuery(t => t.tiporetencion == (int)TipoImpuesto.Descontable).ToList();
                    _Reteicas.Insert(0, reteIcasNull);
                }
                return _Reteicas;
            }
        }
        public ERP.Entities.Mobile.tarica Reteica
        {
            get => (DocBuilderBase.Documento.tarica == null) ? reteIcasNull : DocBuilderSales.Documento.tarica;
            set
            {
                DocBuilderSales.SetReteICA(value.codigo);
                DocBuilderSales.CalcularReteIca();
                OnPropertyChanged();
            }
        }
        List<string> _ReteIcasKeyValue;
        /// <summary>
        /// Unlike the other three lists, these strings use pica for the percentage and detalle for
        /// the name.
        /// </summary>
        public List<string> ReteIcasKeyValue => _ReteIcasKeyValue ??
            (_ReteIcasKeyValue = ReteIcas.Select(r => $"{r.pica.ToString()}% - {r.detalle}-{r.codigo}").ToList());

        List<tarete> _Retecrees;
        tarete reteCreeNull = new tarete() { codigo = null, nombre = "(SELECCIONAR)" };
        /// <summary>
        /// Same lazy pattern, filtered to the ReteCREE tax class.
        /// </summary>
        public List<tarete> ReteCrees
        {
            get
            {
                if (_Retecrees == null)
                {
                    _Retecrees = UOW.GetRepository<tarete>().GetQuery(t => t.claseimpuesto == (int)ClaseImpuestoEnum.ReteCREE && t.tiporetencion == (int)TipoImpuesto.Descontable).ToList();
                    _Retecrees.Insert(0, reteCreeNull);
                }
                return _Retecrees;
            }
        }
        public tarete Retecree
        {
            get => (DocBuilderBase.Documento.taretecree == null) ? reteCreeNull : DocBuilderSales.Documento.taretecree;
            set
            {
                DocBuilderSales.SetReteCREE(value.codigo);
                DocBuilderSales.CalcularReteCREE(false);
                OnPropertyChanged();
            }
        }
        List<string> _ReteCreesKeyValue;
        public List<string> ReteCreesKeyValue => _ReteCreesKeyValue ??
            (_ReteCreesKeyValue = ReteCrees.Select(r => $"{r.porcentaje.ToString()}% - {r.nombre}-{r.codigo}").ToList());

        /// <summary>
        /// Sums the document's source, VAT and ICA withholding amounts. The handler below raises
        /// this property when any of them changes.
        /// </summary>
        public decimal TotalRetenciones => (Documento.vrretef + Documento.vrretei + Documento.vrreteic);
        /// <summary>
        /// Builds a line for the article and binds it to Documento without adding it to
        /// ItartsViewModel. It joins the document only through AdicionarItem(SalesItartViewModel).
        /// </summary>
        public SalesItartViewModel CrearNuevoItemVM(string artID)
        {
            var itNuevo = DocBuilderSales.CreateItart(artID);
            itNuevo.documento = Documento;
            SalesItartViewModel itEdiVM = new SalesItartViewModel(DocBuilderSales, itNuevo, this);
            return itEdiVM;
        }
        /// <summary>
        /// The wrapper is found by lookup after AddItart. The result is non-null only if the
        /// DetailChanged handler has already wrapped the new line.
        /// </summary>
        public SalesItartViewModel AdicionarItem(string artID)
        {
            var itAdded = DocBuilderSales.AddItart(artID);
            var itart = ObtenerItartVM(itAdded);
            return itart;
        }
        /// <summary>
        /// Does nothing if the builder already holds this item. The wrapper is added first so that
        /// the Added event finds it and makes no second one.
        /// </summary>
        public void AdicionarItem(SalesItartViewModel itvm)
        {
            if (!DocBuilderSales.Itarts.Contains(itvm.item))
            {
                ItartsViewModel.Add(itvm);
                DocBuilderSales.AddItart(itvm.item);
            }
        }
        public bool YaExisteItem(SalesItartViewModel itVM) => (DocBuilderSales.Itarts.Contains(itVM.item));
        /// <summary>
        /// Only the builder is told; the wrapper leaves ItartsViewModel through the Removed branch
        /// of the DetailChanged handler.
        /// </summary>
        public void QuitarItem(SalesItartViewModel itVM)
        {
            DocBuilderSales.RemoveItart(itVM.item);
        }
        /// <summary>
        /// Matches by reference to the itart and returns null if no wrapper holds it.
        /// </summary>
        public SalesItartViewModel ObtenerItartVM(itart it)
        {
            var itart = ItartsViewModel.Where(ivm => ivm.item == it).FirstOrDefault();
            return itart;
        }
        List<tercero> _terces;
        /// <summary>
        /// Loaded once with client third parties. When the company setting allows sales only to
        /// branches, it keeps only entries with an idpadre. That setting's .Value requires it to be
        /// set.
        /// </summary>
        public List<tercero> Terces
        {
            get
            {
                if (_terces == null)
                {
                    _terces = UOW.GetRepository<tercero>().GetQuery(t => t.escliente == true).ToList();
                    if (DocBuilderSales.SalesCompanySett.PermitirVenderSoloASucursales.Value)
                    {
                        _terces = _terces.Where(t => t.idpadre != null).ToList();
                    }
                }
                return _terces;
            }
        }
        List<terceroDTO> _ClientList;
        /// <summary>
        /// Projection of Terces, built once, carrying id, codigo, nombrec, nombrecompleto and
        /// direccion for the client picker.
        /// </summary>
        public List<terceroDTO> ClientsList
        {
            get => _ClientList ?? (_ClientList = Terces.Select(t => new terceroDTO()
                            { id = t.id, codigo = t.codigo,
                                nombrec = t.nombrec, nombrecompleto = t.nombrecompleto,
                                direccion = t.direccion}
                        ).ToList());
        }
        /// <summary>
        /// These amounts are read live from the builder or Documento. Their change notices come
        /// from the two handlers below.
        /// </summary>
        public decimal TotalBruto => DocBuilderSales.TotalBruto;
        public decimal Vrdto => Documento.vrdto;
        public decimal Vrsubtotal => Documento.vrsubtotal;
        public decimal Vrdtoglobal => Documento.vrdtoglobal;
        public decimal Vriva => Documento.vriva;
        public decimal Vrbomberil => Documento.vrbomberil;
        public decimal Vripocon => Documento.vripocon;
        public decimal Vrtotal => Documento.vrtotal;
        /// <summary>
        /// Of the builder's own properties, only TotalBruto is forwarded.
        /// </summary>
        private void DocBuilderSales_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DocBuilderSales.TotalBruto))
                OnPropertyChanged(nameof(TotalBruto));
        }
        /// <summary>
        /// Maps Documento property names onto this model's names. A change to vrtotal refreshes all
        /// seven amount properties at once, on the basis that they are recalculated together with
        /// the total.
        /// </summary>
        void DocBuilderSales_Documento_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var com = Documento;
            if (e.PropertyName == nameof(Documento.vrretef) ||
                e.PropertyName == nameof(Documento.vrretei) ||
                e.PropertyName == nameof(Documento.vrreteic) ||
                e.PropertyName == nameof(Documento.vrretecree))
                OnPropertyChanged(nameof(TotalRetenciones));
            else if (e.PropertyName == nameof(Documento.tarete))
                OnPropertyChanged(nameof(Retefuente));
            else if (e.PropertyName == nameof(Documento.tarica))
                OnPropertyChanged(nameof(Reteica));
            else if (e.PropertyName == nameof(Documento.tareteiva))
                OnPropertyChanged(nameof(Reteiva));
            else if (e.PropertyName == nameof(Documento.vrtotal))
            {
                OnPropertyChanged(nameof(Vrsubtotal));
                OnPropertyChanged(nameof(Vriva));
                OnPropertyChanged(nameof(Vripocon));
                OnPropertyChanged(nameof(Vrbomberil));
                OnPropertyChanged(nameof(Vrtotal));
                OnPropertyChanged(nameof(Vrdto));
                OnPropertyChanged(nameof(Vrdtoglobal));
            }

        }
        /// <summary>
        /// Requires a selected client, then opens the third-party page with the client id and this
        /// model's name as key=value arguments.
        /// </summary>
        public void ViewCustomerDetails()
        {
            if (Cliente == null)
            {
                Messaging.ShowMsgBox("Debe seleccionar un cliente.");
                return;
            }
            Navigation.Navigate(ApplicationPages.ThirdParty, new[] { $"terceroid={Cliente.id}", $"from=SalesViewModel" });
        }
        ArticleSearcherViewModel _ArticuloSearchViewModel;
        /// <summary>
        /// The searcher is created and wired once. ListaPreciosID is copied on every read, so
        /// searches always use the document's current price list.
        /// </summary>
        public ArticleSearcherViewModel ArticleSearcherViewModel
        {
            get
            {
                if (_ArticuloSearchViewModel == null)
                {
                    _ArticuloSearchViewModel = new ArticleSearcherViewModel(UOW, settings);
                    _ArticuloSearchViewModel.SalesDocVM = this;
                    _ArticuloSearchViewModel.ArticuloSelected += ArticuloSearchViewModel_ArticuloResultSelected;
                }
                _ArticuloSearchViewModel.ListaPreciosID = DocBuilderSales.Documento.listprecioID;
                return _ArticuloSearchViewModel;
            }
        }
        /// <summary>
        /// Runs when an article is picked in the searcher. It rejects articles already on the
        /// document, bonus items and excise-taxed items sold outside the warehouse's department,
        /// then opens the line editor on a new line. Messages and navigation go through the
        /// searcher's own services.
        /// </summary>
        private void ArticuloSearchViewModel_ArticuloResultSelected(object sender, ArticuloSelectedEventArgs e)
        {
            if (DocBuilderSales.ContainsArt(e.SelectedArticuloID))
            {
                ArticleSearcherViewModel.Messaging.ShowMsgBox("El artículo ya se había agregado, seleccione un artículo distinto.");
            }
            else
            {
                var artICulosx = ((UnitOfWorkSL)DocBuilderSales.UOW).GetRepository<articulo>().GetById(e.SelectedArticuloID);
                // Takes the first four characters only when detalle has at least four: "ABCDEF"
                // gives "ABCD", while "ABC" gives an empty string. detalle must not be null.
                var detallex = artICulosx.detalle.Length > 3 ? artICulosx.detalle.Substring(0, 4) : string.Empty;
                // The sale is blocked when both the prefix and the licence id match, or when the
                // search result carries a zero price.
                if ((detallex == "OFTA" && settings.LicenciaID == 23)
                    || (e.FindResultVM != null && e.FindResultVM.precio == decimal.Zero))
                {
                    ArticleSearcherViewModel.Messaging.ShowMsgBox("El artículo no se puede vender porque es un producto bonificado", "Validación");
                    return;
                }
                // Valida impoconsumo
                var imvalor = DocBuilderSales.ObtenerImpoconsumo(e.SelectedArticuloID);
                // Applies only to articles with excise tax above zero. It needs a client with a
                // city, and it is skipped when no warehouse department is configured. For example,
                // warehouse department "05" and client department "11" block the sale, while equal
                // values let it through.
                if (imvalor > 0)
                {
                    var clienteCiudad = DocBuilderSales.Cliente.ciudad;
                    var dpBodega = ConfigX.PDA_dptoBodegaID(UOW);
                    if (!String.IsNullOrEmpty(dpBodega) && dpBodega != clienteCiudad.dptoID)
                    {
                        var dptoBodega = UOW.GetRepository<dpto>().GetById(dpBodega);
                        ArticleSearcherViewModel.Messaging.ShowMsgBox($"Está prohibido vender este artículo porque el cliente pertenece al departamento {clienteCiudad.dptoID } - {dptoBodega.nombre}");
                        return;
                    }
                }
                // The new line is not yet on the document. The edit page reaches it through
                // CurremtItartViewModel and adds it later through AdicionarItem.
                CurremtItartViewModel = CrearNuevoItemVM(e.SelectedArticuloID);
                ArticleSearcherViewModel.Navigation.Navigate(ApplicationPages.ItartEdit);
            }
        }
        SalesItartViewModel _CurremtItartViewModel;
        public SalesItartViewModel CurremtItartViewModel
        {
            get => _CurremtItartViewModel;
            set { _CurremtItartViewModel = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Lines that fail IsValidForEdit are refused with a message; all others open in the same
        /// editor used for new lines.
        /// </summary>
        public void EditSalesItartViewModel(SalesItartViewModel salesItartVM)
        {
            if (salesItartVM.IsValidForEdit() == false)
            {
                Messaging.ShowMsgBox("Los items especiales no se pueden editar", "No editable");
                return;
            }
            CurremtItartViewModel = salesItartVM;
            Navigation.Navigate(ApplicationPages.ItartEdit);
        }
        /// <summary>
        /// Lists the names of the line's applied promotions by matching the comma-separated ids in
        /// promosaplicadas against PromotionsForArticle.
        /// </summary>
        public void GetSalesItartPromosAppliedViewModel(SalesItartViewModel salesItartVM)
        {
            var AppliedPromoResults = salesItartVM.PromotionsForArticle;
            string[] prompso = salesItartVM.item.promosaplicadas.Split(',');
            var strBuilder = new StringBuilder();
            int i = 0;
            foreach (var promoID in prompso)
            {
                // The counter advances for every id, matched or not. For "3, 7" where only 7 is
                // found, the message shows "2. <name>".
                i++;
                // Trim is needed because splitting "3, 7" yields " 7", which would not equal "7".
                var currentPromoResult = AppliedPromoResults.FirstOrDefault(it => promoID.Trim() == it.id.ToString());
                if (currentPromoResult is not null)
                    strBuilder.Append($"{i}. {currentPromoResult.nombre}" + "\n");
            }
            Messaging.ShowMsgBox(strBuilder.ToString(), "Promos aplicadas");
            return;
        }
        public string CurrentSubstituteArticuloID { get; set; }
        /// <summary>
        /// Applies promotions and points through the builder. ValidationException shows only its
        /// message, any other exception goes to ShowMsgException, and nothing reaches the caller.
        /// The finally block hides the loading indicator on every path.
        /// </summary>
        public async Task AplicarPromos(itart itUnico = null, string tipoPromoItUnico = null)
        {
            try
            {
                Messaging.ShowLoading("Aplicando promos.");
                await DocBuilderSales.AplicarPromosyPuntosAsync(itUnico, tipoPromoItUnico);
            }
            catch (ValidationException ex)
            {
                Messaging.ShowMsgBox(ex.Message, "Aplicando promo");
            }
            catch (Exception ex)
            {
                Messaging.ShowMsgException(ex, contextExceptionMessage: "Aplicando promo");
            }
            finally
            {
                Messaging.HideLoading();
            }
        }
        ~SalesViewModel()
        {
        }
    }
}
