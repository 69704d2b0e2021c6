/*
 * Backs the screen for one line of a sales document: it wraps an itart row and the SalesDocument
 * that owns it, and shows its prices, discounts, taxes, stock, packaging, images, substitutes and
 * promotions. Edits made through the setters go to SalesDocument methods, which recalculate the
 * row; the row's PropertyChanged events are then turned into change notices for this view model's
 * own property names, including the formatted strings. Stock is read from the local repository
 * when the object is built and can be refreshed online later. Confirm validates the row, adds it
 * to the parent SalesViewModel the first time, and navigates back.
 */
using Fennetix.Common.Core;
using Fennetix.Common.MVVM;
using Fennetix.Common.MVVM.Messaging;
using ERP.Constants;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.Results.Sales.Promotions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile.ViewModels
{
    public class SalesItartViewModel : ViewModelBase<ApplicationPages>
    {
        /// <summary>
        /// Parent sales screen; IsNew, Observacion, Confirm and GetSustitutes all work through its
        /// shared state.
        /// </summary>
        public SalesViewModel SalesVM { get; }
        /// <summary>
        /// Company sales settings built from the document's unit of work; read by
        /// PuedeModificarVrUnit.
        /// </summary>
        public SalesCompanySettings _salesCompanySett;


        /// <summary>
        /// True while the parent list of row view models does not yet hold this instance, so the
        /// same object reads as new until Confirm adds it.
        /// </summary>
        public bool IsNew
        {
            get
            {
                return !this.SalesVM.ItartsViewModel.Contains(this);
            }
        }
        /// <summary>
        /// Button caption: "Confirmar" while the row is new, "Volver" once it is already part of
        /// the document.
        /// </summary>
        public string lblBtnConfirm
        {
            get
            {
                if (this.IsNew)
                    return "Confirmar";
                else
                    return "Volver";
            }
        }

        /// <summary>
        /// Filled by LoadPromotionsForArticle; starts empty, so HasPromotions is false until that
        /// call.
        /// </summary>
        public List<PromocionResult> PromotionsForArticle { get; set; } = new List<PromocionResult>();

        /// <summary>
        /// The order matters: the row is recalculated with CalculoHorzItart before any stock is
        /// read, and the PropertyChanged handler is attached last. BodegaPrincipalID must have a
        /// value, because Nullable.Value throws InvalidOperationException when it is empty.
        /// </summary>
        public SalesItartViewModel(SalesDocument docB, itart _it, SalesViewModel salesVM)
        {
            this.BuilderVenta = docB;
            this.it = _it;
            this.SalesVM = salesVM;

            _salesCompanySett = new SalesCompanySettings(this.BuilderVenta.UOW);

            // Recalculates the row's derived values before the screen reads them.
            this.BuilderVenta.CalculoHorzItart(this.it);

            this.articuloRep = this.BuilderVenta.UOW.GetRepository<articulo>() as IArticuloRepository;
            // Stock in the company's main warehouse; GetProductBalance may replace it later.
            this._existencias = this.articuloRep.GetSaldoBodegaPrincipal(this.item.articuloID, this.BuilderVenta.InventoryCompanySett.BodegaPrincipalID.Value);
            // Stock in the device's own warehouse, read once here and never refreshed.
            this._existenciasLocales = this.articuloRep.GetSaldoLocal(this.item.articuloID, this.BuilderVenta.BodegaDispositivoID);

            // From here on, every recalculation of the row reaches the bindings through
            // it_PropertyChanged.
            this.it.PropertyChanged += it_PropertyChanged;
        }

        /// <summary>
        /// Turns the row's property names into this view model's names. A change to one model value
        /// can feed several displayed strings, so one event may raise several notices.
        /// </summary>
        private void it_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // vrtotal is handled first and most widely, because a change to the total is treated
            // as a change to every derived amount the screen shows.
            if (e.PropertyName == nameof(this.it.vrtotal))
            {
                this.OnPropertyChanged(nameof(VrPrecioUnitMasImptos));
                this.OnPropertyChanged(nameof(VrPrecioTotalMasImptos));

                this.OnPropertyChanged(nameof(this.vrtotal));
                this.OnPropertyChanged(nameof(this.vrtotalFormatted));

                this.OnPropertyChanged(nameof(this.VrNetoTotalFormatted));

                this.OnPropertyChanged(nameof(VrUnitBruto));

                this.OnPropertyChanged(nameof(VrTotalBrutoFormatted));
                this.OnPropertyChanged(nameof(VrPrecioUnitMasImptosFormatted));
                this.OnPropertyChanged(nameof(VrPrecioTotalMasImptosFormatted));
            }

            else if (e.PropertyName == nameof(this.it.VrUnitBruto))
            {
                this.OnPropertyChanged(nameof(VrUnitBruto));
            }

            else if (e.PropertyName == nameof(this.it.vrtotalBruto))
                this.OnPropertyChanged(nameof(this.VrTotalBrutoFormatted));

            else if (e.PropertyName == nameof(this.it.VrNetoUnitario))
                this.OnPropertyChanged(nameof(this.VrNetoUnitario));

            else if (e.PropertyName == nameof(this.it.VrNetoTotal))
                this.OnPropertyChanged(nameof(this.VrNetoTotalFormatted));

            else if (e.PropertyName == nameof(this.it.VrPrecioUnitMasImptos))
                this.OnPropertyChanged(nameof(VrPrecioUnitMasImptosFormatted));

            else if (e.PropertyName == nameof(this.it.VrPrecioTotalMasImptos))
                this.OnPropertyChanged(nameof(VrPrecioTotalMasImptosFormatted));

            else if (e.PropertyName == nameof(this.it.piva) || e.PropertyName == nameof(this.it.vriva))
            {
                this.OnPropertyChanged(nameof(this.VrPrecioTotalMasImptosFormatted));
                this.OnPropertyChanged(nameof(this.vrivaFormatted));
                this.OnPropertyChanged(nameof(this.pivaFormatted));
            }

            else if (e.PropertyName == nameof(this.it.vrunit))
            {
                this.OnPropertyChanged(nameof(this.vrunit));
                this.OnPropertyChanged(nameof(this.vrunitFormatted));
                this.OnPropertyChanged(nameof(VrUnitBruto));
                this.OnPropertyChanged(nameof(VrUnitBrutoFormatted));
                this.OnPropertyChanged(nameof(VrNetoUnitario));
            }

            else if (e.PropertyName == nameof(this.it.pdto))
            {
                this.OnPropertyChanged(nameof(this.pdto));
                this.OnPropertyChanged(nameof(this.pdtoFormatted));
            }

            else if (e.PropertyName == nameof(this.it.pdtoe))
            {
                this.OnPropertyChanged(nameof(this.pdtoe));
                this.OnPropertyChanged(nameof(this.pdtoeFormatted));
                this.OnPropertyChanged(nameof(this.DebeMostrarPdtoe));
            }
            else if (e.PropertyName == nameof(this.it.vrdto))
                this.OnPropertyChanged(nameof(this.vrdto));

            else if (e.PropertyName == nameof(this.it.especial))
            {
                this.OnPropertyChanged(nameof(this.especial));
                this.OnPropertyChanged(nameof(this.DebeMostrarPdtoe));
            }

            else if (e.PropertyName == nameof(this.it.vriva))
                this.OnPropertyChanged(nameof(this.vriva));


        }

        itart it;
        SalesDocument BuilderVenta;
        IArticuloRepository articuloRep;

        decimal _existencias;
        decimal _existenciasLocales;
        /// <summary>
        /// Lazy cache for existenciasLocal; null means it has not been computed yet.
        /// </summary>
        decimal? _existenciaslocal = null;

        /// <summary>
        /// Cache for Embalaje; an empty value means it has not been looked up yet.
        /// </summary>
        string _NomEmbalaje;

        #region Propiedades del artículo (itemposcreen)

        public string articuloID
        {
            get
            {
                return this.it.articuloID;
            }
        }

        /// <summary>
        /// Article description, or null when the row has no loaded articulo.
        /// </summary>
        public string nomarticulo
        {
            get
            {
                if (this.it.articulo != null)
                    return this.it.articulo.detalle;
                return null;
            }
        }

        public itart item
        {
            get { return it; }
        }

        public string presentacion
        {
            get
            {
                return this.it.presentacion;
            }
            // SetPresentacion receives the row's current factorpres together with the new
            // presentation name.
            set
            {
                if (value != this.it.presentacion)
                {
                    this.BuilderVenta.SetPresentacion(value, this.it.factorpres, this.it, true);
                    this.OnPropertyChanged(nameof(presentacion));
                }
            }
        }

        public long ArticuloBaseVarianteID
        {
            get
            {
                return this.it.articulobasevarianteID;
            }
            set
            {
                if (value != this.it.articulobasevarianteID)
                {
                    this.it.articulobasevarianteID = value;
                    this.OnPropertyChanged(nameof(this.ArticuloBaseVarianteID));
                    this.OnPropertyChanged(nameof(this.NomArticuloBaseVariante));
                }
            }
        }

        /// <summary>
        /// Single throws when the variant list holds no entry with the row's variant id, or more
        /// than one.
        /// </summary>
        public string NomArticuloBaseVariante
        {
            get
            {
                return this.BuilderVenta.ArticulosBaseVariantes.Single(
                        t => t.id == this.it.articulobasevarianteID).nombrebusqueda;
            }
        }

        public decimal cantidadpres
        {
            get
            {
                return this.it.cantidadpres;
            }
            // Values below zero are clamped to 0 before SetCantidadPres, so typing -3 stores 0.
            // The comparison with the stored value runs before the clamp.
            set
            {
                if (value != this.it.cantidadpres)
                {
                    if (value < 0) value = 0;
                    this.BuilderVenta.SetCantidadPres(value, this.it, true);
                    this.OnPropertyChanged(nameof(this.cantidadpres));
                }
            }
        }

        /// <summary>
        /// "#,0.##" gives thousands separators and at most two decimals, e.g. 1234.5 shows as
        /// "1,234.5" under an English culture.
        /// </summary>
        public string cantidadpresFormatted
        {
            get
            {
                return cantidadpres.ToString("#,0.##");
            }
            // Convert.ToDecimal parses with the current culture: text that is not a number throws
            // FormatException, and null becomes 0.
            set
            {
                cantidadpres = Convert.ToDecimal(value);
            }
        }

        public decimal vrprecio
        {
            get
            {
                return it.vrprecio;
            }
            // Negative prices are clamped to 0, as with quantity.
            set
            {
                if (value != this.it.vrprecio)
                {
                    if (value < 0) value = 0;
                    this.BuilderVenta.SetVrprecio(value, this.it, true);
                    this.OnPropertyChanged(nameof(this.vrprecio));
                }
            }
        }

        public string vrprecioFormatted
        {
            get
            {
                return this.vrprecio.ToString("#,0.##");
            }
            set
            {
                this.vrprecio = Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// Runs after pdto or vrunit has been set. It keeps the row's discount from just before
        /// validation, awaits ValidacionTopeDescuentoManual, and shows the returned maximum when
        /// the two differ. For example, 15 entered against a limit of 10 returns 10 and shows the
        /// message.
        /// </summary>
        private async void AplicarTopesDto()
        {
            decimal ant = this.it.pdto;
            decimal final = await this.BuilderVenta.ValidacionTopeDescuentoManual(this.it);
            if (ant != final)
                this.Messaging.ShowMsg($"Superó el descuento máximo {final}");

        }

        public decimal pdto
        {
            get
            {
                return it.pdto;
            }
            set
            {
                // SetPdto runs before AplicarTopesDto, so the limit check compares against the
                // value the user just entered.
                if (value != this.it.pdto)
                {
                    this.BuilderVenta.SetPdto(value, this.it, true);
                    AplicarTopesDto();
                    this.OnPropertyChanged(nameof(this.pdto));
                }
            }
        }

        public string pdtoFormatted
        {
            get
            {
                return pdto.ToString("#,0.##");
            }
            set
            {
                pdto = Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// Read-only extra discount; a null value on the row reads as 0.
        /// </summary>
        public decimal pdtoe
        {
            get
            {
                return this.it.pdtoe.GetValueOrDefault();
            }
        }

        public string pdtoeFormatted
        {
            get
            {
                return pdtoe.ToString("#,0.##");
            }
        }

        /// <summary>
        /// Discount amount; unlike the percentage setter, it does not run the discount-limit check.
        /// </summary>
        public decimal vrdto
        {
            get
            {
                return it.vrdto;
            }
            set
            {
                if (value != this.it.vrdto)
                {
                    this.BuilderVenta.SetVrdto(value, this.it, true);
                    this.OnPropertyChanged(nameof(this.vrdto));
                }
            }
        }

        public decimal vrunit
        {
            get
            {
                return it.vrunit;
            }
            // A changed unit value can change the effective discount, so the limit check runs
            // after SetVrUnit too.
            set
            {
                if (value != this.it.vrunit)
                {
                    if (value < 0) value = 0;
                    this.BuilderVenta.SetVrUnit(value, this.it, true);
                    AplicarTopesDto();
                    this.OnPropertyChanged(nameof(this.vrunit));
                }
            }
        }

        public string vrunitFormatted
        {
            get
            {
                return vrunit.ToString("#,0.##");
            }
            set
            {
                vrunit = Convert.ToDecimal(value);
            }
        }

        public string vricoFormatted
        {
            get
            {
                return item.vrico.ToString("#,0.##"); ;
            }
        }

        /// <summary>
        /// Setting the total lets SetVrTotal work the other values back from it; nothing is clamped
        /// here.
        /// </summary>
        public decimal vrtotal
        {
            get
            {
                return it.vrtotal;
            }
            set
            {
                if (value != this.it.vrtotal)
                {
                    this.BuilderVenta.SetVrTotal(value, this.it, true);
                    this.OnPropertyChanged(nameof(this.vrtotal));
                }
            }
        }
        public string vrtotalFormatted
        {
            get
            {
                return vrtotal.ToString("#,0.##");
            }
            set
            {
                vrtotal = Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// The backslash makes % a literal, so the value is not multiplied by 100: a piva of 19
        /// shows as "19%".
        /// </summary>
        public string pivaFormatted
        {
            get
            {
                return item.piva.ToString("#,0.##\\%");
            }
        }

        public decimal vriva
        {
            get
            {
                return this.it.vriva;
            }
        }

        public string vrivaFormatted
        {
            get
            {
                return this.vriva.ToString("#,0.##");
            }
        }

        public decimal VrUnitBruto
        {
            get
            {
                return this.it.VrUnitBruto;
            }
        }

        public string VrUnitBrutoFormatted
        {
            get
            {
                return VrUnitBruto.ToString("#,0.##");
            }
        }

        public decimal VrTotalBruto
        {
            get
            {
                return this.it.vrtotalBruto;
            }
        }

        public string VrTotalBrutoFormatted
        {
            get
            {
                return VrTotalBruto.ToString("#,0.##");
            }
        }

        public decimal VrNetoUnitario
        {
            get
            {
                return this.it.VrNetoUnitario;
            }
        }

        public decimal VrNetoTotal
        {
            get
            {
                return this.it.VrNetoTotal;
            }
        }

        public string VrNetoTotalFormatted
        {
            get
            {
                return this.VrNetoTotal.ToString("#,0.##");
            }
        }

        public decimal VrPrecioUnitMasImptos
        {
            get
            {
                return this.it.VrPrecioUnitMasImptos;
            }
        }

        public string VrPrecioUnitMasImptosFormatted
        {
            get
            {
                return this.VrPrecioUnitMasImptos.ToString("#,0.##");
            }
        }

        public decimal VrPrecioTotalMasImptos
        {
            get
            {
                return this.it.VrPrecioTotalMasImptos;
            }
        }

        public string VrPrecioTotalMasImptosFormatted
        {
            get
            {
                return this.VrPrecioTotalMasImptos.ToString("#,0.##");
            }
        }

        /// <summary>
        /// Main-warehouse stock, either loaded in the constructor or replaced by GetProductBalance.
        /// </summary>
        public decimal existencias
        {
            get { return this._existencias; }
        }

        public decimal existenciasLocales
        {
            get { return this._existenciasLocales; }
        }

        public string existenciasFormatted
        {
            get
            {
                return this.existencias.ToString("#,0.##");
            }
        }

        public string existenciasLocalesFormatted
        {
            get
            {
                return this.existenciasLocales.ToString("#,0.##");
            }
        }

        /// <summary>
        /// Computed once. The cache is set to 0 before the lookup, so a failed lookup, or a device
        /// warehouse equal to the main warehouse, leaves 0, and the lookup is not tried again.
        /// </summary>
        public decimal existenciasLocal
        {
            get
            {
                if (!this._existenciaslocal.HasValue)
                {
                    try
                    {
                        this._existenciaslocal = 0;

                        var bodpda = ConfigX.PDA_bodegaID(this.BuilderVenta.UOW);
                        if (bodpda != this.BuilderVenta.InventoryCompanySett.BodegaPrincipalID.Value)
                            this._existenciaslocal = this.articuloRep.GetSaldoLocal(this.item.articuloID, bodpda);
                    }
                    catch (Exception ex) { }
                }
                return this._existenciaslocal.GetValueOrDefault();
            }
        }

        public bool especial
        {
            get
            {
                if (this.item != null)
                    return this.item.especial.GetValueOrDefault(false);
                return false;
            }
        }

        /// <summary>
        /// Shows the extra discount only for rows that are not special and whose extra discount is
        /// above zero.
        /// </summary>
        public bool DebeMostrarPdtoe
        {
            get
            {
                return !this.especial & this.pdtoe > 0;
            }
        }

        public string NomListprecio
        {
            get
            {
                return this.BuilderVenta.NomListprecio;
            }
        }

        /// <summary>
        /// Finds the article's presentation flagged as packaging and caches its name. When none
        /// exists, "(no definido)" is cached, which is non-empty, so the query is not repeated.
        /// SingleOrDefault throws when several packaging rows match, and the catch then returns a
        /// fixed text.
        /// </summary>
        public string Embalaje
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(this._NomEmbalaje))
                    {
                        var embalaje = this.BuilderVenta.UOW.GetRepository<presentacion>()
                            .GetQuery(p => (p.articuloID.Equals(this.articuloID)) && (p.esembalaje)).SingleOrDefault();

                        if (embalaje != null)
                        {
                            this._NomEmbalaje = embalaje.nombrepres;
                        }
                        else
                        {
                            this._NomEmbalaje = "(no definido)";
                        }
                    }
                    return this._NomEmbalaje;
                }
                catch (Exception)
                {
                    return "PELTEMEX";
                }
            }
        }

        /// <summary>
        /// Price fields can be edited when the document allows price changes, or when the company's
        /// maximum client discount is above zero. PDtoMaxCliente must have a value.
        /// </summary>
        public bool PuedeModificarPrecios
        {
            get
            {
                return this.BuilderVenta.PuedeCambiarPrecios | this.BuilderVenta.SalesCompanySett.PDtoMaxCliente.Value > 0;
            }
        }

        /// <summary>
        /// Same rule as PuedeModificarPrecios, except that the company setting NoEditarVrUnitArt
        /// locks the unit value whatever else is true.
        /// </summary>
        public bool PuedeModificarVrUnit
        {
            get
            {
                if (_salesCompanySett.NoEditarVrUnitArt.Value)
                    return false;
                return this.BuilderVenta.PuedeCambiarPrecios | this.BuilderVenta.SalesCompanySett.PDtoMaxCliente.Value > 0;
            }
        }

        public bool PuedeBonificar
        {
            get
            {
                return this.BuilderVenta.SalesCompanySett.BonificacionManual.Value;
            }
        }

        /// <summary>
        /// Totals of the whole document, not of this row; they are not raised from
        /// it_PropertyChanged.
        /// </summary>
        public decimal TotalDoc
        {
            get
            {
                return this.BuilderVenta.Documento.vrtotal;
            }
        }

        public string TotalDocFormatted
        {
            get
            {
                return this.TotalDoc.ToString("#,0.##");
            }
        }

        public int CantItarts
        {
            get
            {
                return this.BuilderVenta.Itarts.Count();
            }
        }
        #endregion

        #region Sustitutos
        /// <summary>
        /// Filled and re-sorted only by GetSustitutes.
        /// </summary>
        ObservableCollection<FindArticuloResultViewModel> _Sustitutes;

        public ObservableCollection<FindArticuloResultViewModel> Sustitutes
        {
            get
            {
                return this._Sustitutes;
            }
        }
        #endregion

        #region Anexo

        /// <summary>
        /// These members read it.articulo without a null check, so the row must have its article
        /// loaded.
        /// </summary>
        public string Anexo
        {
            get
            {
                return this.it.articulo.anexo;
            }
        }

        /// <summary>
        /// Short annexes are shown inline and long ones get a link text: "Caja x 12" (9 characters)
        /// gives "Anexo: Caja x 12", and anything over 12 characters gives "ver anexo".
        /// </summary>
        public string IndicadorAnexo
        {
            get
            {
                if (string.IsNullOrEmpty(this.it.articulo.anexo))
                    return null;

                if (this.it.articulo.anexo.Length > 12)
                    return "ver anexo";
                else
                    return "Anexo: " + this.it.articulo.anexo.Substring(0, this.it.articulo.anexo.Length);
            }
        }

        public bool TieneAnexo
        {
            get
            {
                return (!String.IsNullOrEmpty(this.it.articulo.anexo));
            }
        }

        #endregion

        #region Observación

        /// <summary>
        /// Reads and writes the parent's observation, so every row of the same sale shares one
        /// text.
        /// </summary>
        public string Observacion
        {
            get
            {
                return SalesVM.Observac;
            }
            set
            {
                SalesVM.Observac = value;
            }
        }
        #endregion

        #region Promociones
        public bool HasPromotions
        {
            get
            {
                var prom = this.PromotionsForArticle;
                if (prom == null)
                    return false;
                else
                    return prom.Any();
            }
        }

        #endregion

        #region Variantes

        /// <summary>
        /// Variants whose parent article base matches this article's base; a parent id of null
        /// counts as 0.
        /// </summary>
        public List<articulobase> VariantsForArticle
        {
            get
            {
                return this.BuilderVenta.ArticulosBaseVariantes.Where(
                    t => t.articulobasepadreID.GetValueOrDefault(0) == this.it.articulo.articulobaseID).ToList();
            }
        }

        #endregion

        #region Métodos

        string _UrlImagenM;
        string _UrlImagenL;

        /// <summary>
        /// Builds and caches "{URLImagenes}/m/{articuloID}.png". When the setting or the article id
        /// is empty it returns string.Empty without caching, so later reads try again.
        /// </summary>
        public string UrlImagenM 
        {
            get
            {
                if (this._UrlImagenM == null)
                {
                    var urlGlobal = SalesApplication.Current.Settings.URLImagenes;
                    if (string.IsNullOrEmpty(urlGlobal) || string.IsNullOrEmpty(this.articuloID))
                        return string.Empty;

                    var thumbnailSize = "m";
                    this._UrlImagenM = $"{urlGlobal}/{thumbnailSize}/{this.articuloID}.png";
                }

                return this._UrlImagenM;
            }
        }

        /// <summary>
        /// Same as UrlImagenM, but with the "l" size folder.
        /// </summary>
        public string UrlImagenL 
        {
            get
            {
                if (this._UrlImagenL == null)
                {
                    var urlGlobal = SalesApplication.Current.Settings.URLImagenes;
                    if (string.IsNullOrEmpty(urlGlobal) || string.IsNullOrEmpty(this.articuloID))
                        return string.Empty;

                    var thumbnailSize = "l";
                    this._UrlImagenL = $"{urlGlobal}/{thumbnailSize}/{this.articuloID}.png";
                }

                return this._UrlImagenL;
            }
        }

        /// <summary>
        /// Wraps the document's promotion and points pass for one row in a loading indicator whose
        /// text names the promotion type.
        /// </summary>
        public async Task AplicarPromosIt(itart itUnico, string tipoPromoItUnico)
        {
            this.Messaging.ShowLoading($"Aplicando {tipoPromoItUnico}");
            await this.SalesVM.DocBuilderSales.AplicarPromosyPuntosAsync(itUnico, tipoPromoItUnico);
            this.Messaging.HideLoading();
        }

        /// <summary>
        /// Refreshes main-warehouse stock online only when the company setting
        /// ActualizarSaldoArtEnLinea is on; otherwise it does nothing.
        /// </summary>
        public async Task GetCurrentBalanceOnline()
        {
            var companySett = new SalesCompanySettings(this.SalesVM.UOW);
            if (companySett.ActualizarSaldoArtEnLinea.Value)
            {
                this.GetProductBalance();
            }
            return;
        }

        /// <summary>
        /// If ValidarItem throws, its message is shown and the user stays on the screen. Otherwise
        /// the row is added to the parent once (not again when editing) and navigation goes back.
        /// </summary>
        public void Confirm()
        {
            try
            {
                SalesVM.DocBuilderSales.ValidarItem(this.item);
            }
            catch (Exception ex)
            {
                this.Messaging.ShowMsgBox(ex.Message, "Validación");
                return;
            }

            if (!this.SalesVM.ItartsViewModel.Contains(this))
                SalesVM.AdicionarItem(this);

            Navigation.GoBack();
        }

        /// <summary>
        /// Obtiene los sutitutos del artículo actual
        /// </summary>
        /// <param name="orderby">Orden de la lista</param>
        /// <returns></returns>
        public async Task<ObservableCollection<FindArticuloResultViewModel>> GetSustitutes(string orderby = "nomarticulo")
        {
            // The search runs only while nothing has been loaded; after that, calls only re-sort
            // the cached results.
            if (this._Sustitutes == null || this._Sustitutes.Count == 0)
            {
                // The shared searcher is pointed at this article for one related-article search
                // and then cleared, so its normal searches are not filtered by it.
                SalesVM.ArticleSearcherViewModel.ArticuloRelacionadoID = this.articuloID;
                this.Messaging.ShowLoading();
                await this.SalesVM.ArticleSearcherViewModel.Buscar(false, false);
                this.Messaging.HideLoading();
                SalesVM.ArticleSearcherViewModel.ArticuloRelacionadoID = null;

                this._Sustitutes = new ObservableCollection<FindArticuloResultViewModel>(this.SalesVM.ArticleSearcherViewModel.ArticulosRelacionados);
            }

            // "nomarticulo" sorts by description and "precio" by price; any other value keeps the
            // current order. Each call builds a new collection, so callers should bind to the one
            // it returns.
            if (orderby == "nomarticulo")
                _Sustitutes = new ObservableCollection<FindArticuloResultViewModel>(_Sustitutes.OrderBy(s => s.Result.detalle).ToList());
            else if (orderby == "precio")
                _Sustitutes = new ObservableCollection<FindArticuloResultViewModel>(_Sustitutes.OrderBy(s => s.Result.precio).ToList());

            return _Sustitutes;
        }

        #region Promociones

        /// <summary>
        /// Devuelve el dato para que se pueda navegar a la página de las promociones de artículo si las hay
        /// </summary>
        /// <returns>true si hay promociones para este artículo y si no false</returns>
        public bool LoadPromotionsForArticle()
        {
            // Replaces the stored list with the promotions the document finds for this row; Any()
            // then throws if that call returned null.
            this.PromotionsForArticle = this.BuilderVenta.GetPromosForArticulo(this.it);
            return this.PromotionsForArticle.Any();
        }

        /// <summary>
        /// Numbers the loaded promotions one per line: promotions named "A" and "B" give "1.
        /// A\r\n2. B\r\n". An empty list gives an empty string.
        /// </summary>
        public string GetMessagePromotionsForArticle()
        {
            var jump = string.Empty;
            var count = 1;
            foreach (var p in this.PromotionsForArticle)
            {
                jump += $"{count}. {p.nombre}" + "\r\n";
                count++;
            }

            return jump;
        }

        #endregion

        /// <summary>
        /// Special rows cannot be edited; a row with no especial value counts as editable.
        /// </summary>
        public bool IsValidForEdit()
        {
            return !it.especial.GetValueOrDefault(false);
        }


        /// <summary>
        /// Asks the sales model for the barcodes of the given article id, which need not be this
        /// row's article.
        /// </summary>
        public async Task<List<codbar>> GetBarcodes(string articuloID)
        {
            var salesModel = SalesApplication.Current.CreateSalesModel();
            return await salesModel.GetBarcodesByArticleID(articuloID);
        }

        /// <summary>
        /// Gets the main-warehouse balance online using the device code from ConfigX, writes it to
        /// the local SQLite store through its own unit of work, and keeps it in _existencias. On
        /// any failure it shows the error and reloads the local balance instead. The finally block
        /// always raises existenciasFormatted and hides the loading indicator.
        /// </summary>
        public async Task GetProductBalance()
        {
            try
            {
                this.Messaging.ShowLoading("Obteniendo saldos");
                await Task.Delay(1000);
                var salesModel = SalesApplication.Current.CreateSalesModel();
                var warehouseID = this.BuilderVenta.InventoryCompanySett.BodegaPrincipalID.Value;
                

                var codispCaja = ConfigX.PDA_Codpda(this.BuilderVenta.UOW);
                var newBalance = await salesModel.GetProductBalance(this.articuloID, warehouseID, codispCaja);
                using (var unitOfWork = SalesApplication.Current.UOWGenerator.Create(null, Fennetix.Common.Storage.AppStorageType.SQLite, true))
                {
                    await unitOfWork.articuloRep.UpdateCantidadSaldoArt(newBalance, this.articuloID, warehouseID);
                    // The cached value changes only after the local store update has finished.
                    this._existencias = newBalance;
                }                
            }
            catch (Exception ex)
            {
                this.Messaging.ShowMsgException(ex, "Problema consultando saldo en línea");
                // Falls back to the stored main-warehouse balance, as read in the constructor.
                this._existencias = this.articuloRep.GetSaldoBodegaPrincipal(this.item.articuloID, this.BuilderVenta.InventoryCompanySett.BodegaPrincipalID.Value);
            }
            finally
            {
                this.OnPropertyChanged(nameof(this.existenciasFormatted));
                this.Messaging.HideLoading();
            }
        }

        #endregion
    }
}
