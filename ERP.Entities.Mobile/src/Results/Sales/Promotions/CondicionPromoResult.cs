/*
 * Models one condition of a promotion and turns it into readable text. A condition combines who
 * buys (employees, cardholders, birthday customers, a client, a customer group, seniority) with
 * seller, document type or group, payment method, city and department. It also sets what is
 * bought: amount or quantity thresholds, per-multiple limits, and whether all promotion articles
 * are required. ToString and HayCondiciones each cache their result behind a flag that
 * OnPropertyChanged marks stale. Both depend on HayMontoOCant and ExigirTodosLosArstProms.
 */
using Fennetix.Common.Core;
using ERP.Entities.Mobile.Results.Article;
using ERP.Entities.Mobile.Results.Locale;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Entities.Mobile.Results.Sales.Promotions
{
    public class CondicionPromoResult : BindableBase
    {
        /// <summary>
        /// Marks both cached values stale. The auto-properties here never call it, so a plain
        /// assignment leaves the caches untouched unless a change is raised through BindableBase.
        /// The text cache can also be reset through the public debeRecontruirstr flag.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propname = null)
        {
            base.OnPropertyChanged(propname);
            debeRecontruirstr = true;
            debeReconstruirHayCondiciones = true;
        }
        public int id { get; set; }
        public int promocionID { get; set; }
        public PromocionResult PromocionResult { get; set; }
        public bool empleados { get; set; }
        public bool tarjetahabientes { get; set; }
        public bool cumpleanoscli { get; set; }
        public string clienteID { get; set; }
        public string vendedorID { get; set; }

        public string grupoterID { get; set; }
        public ERP.Entities.Mobile.Results.ThirdParty.GrupoTerResult GrupoTerResult { get; set; }

        public string fpagoID { get; set; }

        public ERP.Entities.Mobile.Results.CashFlow.FPagoResult FPagoResult { get; set; }

        public string tipodocID { get; set; }
        public decimal vrveneficio { get; set; }

        public string tipodocgrupoID { get; set; }
        public ERP.Entities.Mobile.Results.Document.TipodocGrupoResult TipodocGrupoResult { get; set; }

        public bool excluir { get; set; }

        public string ciudadID { get; set; }
        public CiudadResult CiudadResult { get; set; }

        public bool montomayoi { get; set; }

        public bool soloartspromo { get; set; }

        public decimal montocant { get; set; }
        public decimal montovalor { get; set; }

        public string articuloID { get; set; }
        public ArticuloResult ArticuloResult { get; set; }

        public bool exigirtodos { get; set; }
        public int limitecada { get; set; }

        public int orden { get; set; }

        public int limitecadainf { get; set; }

        public bool paraembalaje { get; set; }

        public int antiguedadcli { get; set; }

        public string dptoID { get; set; }
        public DptoResult DptoResult { get; set; }

        public bool bonificarespeciecomodto { get; set; }

        public string listprecioID { get; set; }

        public int empresaID { get; set; }
        public bool dtocomobono { get; set; }
        public bool dtocomovalor { get; set; }
        public long articulobasevarianteID { get; set; }

        public bool bonificararticulousado { get; set; }
        public bool descuentoabsoluto { get; set; }
        public ERP.Entities.Mobile.Results.Article.Articulobase_Result ArticulobaseVarianteResult { get; set; }

        bool EsNull(string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// Scratch list reused by ToString. It is created on first use and cleared at the start of
        /// each rebuild.
        /// </summary>
        List<string> _cads = null;
        private List<string> cads
        {
            get
            {
                if (_cads == null)
                {
                    _cads = new List<string>();
                }
                return _cads;
            }
        }
        public bool debeRecontruirstr;
        public string strRepresentativa;
        /// <summary>
        /// Returns the cached text while it is non-empty and not flagged stale. Otherwise it
        /// rebuilds the text from one phrase per set condition, in a fixed order: customer flags,
        /// IDs, location, seniority, then the article part.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(strRepresentativa) && !debeRecontruirstr)
            {
                return strRepresentativa;
            }
            debeRecontruirstr = false;
            cads.Clear();
            if (empleados)
            {
                cads.Add("Empleados");
            }
            if (tarjetahabientes)
            {
                cads.Add("Tarjetahabientes");
            }
            if (cumpleanoscli)
            {
                cads.Add("Clientes de cumpleaños");
            }

            if (!EsNull(clienteID))
            {
                cads.Add("Cliente: '" + clienteID + "'");
            }
            // The group, document group, payment, city and department phrases read names from
            // their linked result objects. Each object must be non-null whenever its ID is set, or
            // this throws.
            if (!EsNull(grupoterID))
            {
                cads.Add("Grupo de terceros: '" + this.GrupoTerResult.nombre + "'");
            }
            if (!EsNull(vendedorID))
            {
                cads.Add("Vendedor: '" + vendedorID + "'");
            }
            if (!EsNull(tipodocID))
            {
                cads.Add("Tipo de documento: '" + tipodocID + "'");
            }
            if (!EsNull(tipodocgrupoID))
            {
                cads.Add("Grupo de tipodocs: '" + this.TipodocGrupoResult.nombre + "'");
            }
            if (!EsNull(fpagoID))
            {
                cads.Add("Forma de pago: '" + this.FPagoResult.detalle + "'");
            }
            if (!EsNull(ciudadID))
            {
                cads.Add("Ciudad: '" + CiudadResult.nombre + "'");
            }
            if (!EsNull(dptoID))
            {
                cads.Add("Departamento: '" + DptoResult.nombre + "'");
            }


            if (antiguedadcli > 0)
            {
                cads.Add("Antiguedad (meses): " + antiguedadcli.ToString());
            }

            // The article part is described only when the condition does not exclude. It says
            // whether the rule covers promotion articles or all invoice articles, then adds an
            // all-required, threshold or any-item phrase.
            if (!excluir)
            {
                string strParaart = soloartspromo ? " de artículos de la promoción" : " de artículos de la factura";
                if (ExigirTodosLosArstProms())
                {
                    strParaart += " - Exigir todos y cantidades para c/art";
                    cads.Add(strParaart);
                }
                else if (HayMontoOCant())
                {
                    string strMCcant = null;
                    string strLimites = string.Empty;
                    // Limits are shown only in per-multiple mode. For example, limitecadainf 2 and
                    // limitecada 0 give " (desde: 2  veces)", with the join leaving a double space
                    // for the empty upper limit.
                    if (!montomayoi & (limitecadainf > 0 | limitecada > 0))
                    {
                        string strlimitecadainf = limitecadainf > 0 ? "desde: " + limitecadainf.ToString() : "";
                        string strlimitecada = limitecada > 0 ? "hasta: " + limitecada.ToString() : "";
                        strLimites = string.Format(" ({0} veces)", string.Join(" ", new string[] { strlimitecadainf, strlimitecada }));
                    }

                    // Value takes priority over quantity. For example, montovalor 50000 with
                    // montomayoi false, under an en-US culture, gives "Por cada: $50,000.00", then
                    // the limits, then " en monto", then the article phrase.
                    if (montovalor > 0)
                    {
                        strMCcant = montomayoi ? "Monto mayor o igual a: ${0} {1}" : "Por cada: ${0}{2} en monto {1}";
                        strMCcant = string.Format(strMCcant, montovalor.ToString("N"), strParaart, strLimites);
                    }
                    else if (montocant > 0)
                    {
                        // Threshold mode formats only count, unit word and article phrase.
                        // Per-multiple mode puts the limits right after the unit word.
                        strMCcant = montomayoi ? "Cantidad mayor o igual a: {0} {1} {2}" : "Por cada: {0} {1}{3} {2}";
                        strMCcant = string.Format(strMCcant, montocant.ToString("N"), paraembalaje ? " embalajes" : "unidades", strParaart, strLimites);
                    }
                    cads.Add(strMCcant);
                }
                else
                {
                    cads.Add("Cualquier item " + strParaart);
                }

                // ArticuloResult must be loaded whenever articuloID is set. The variant name
                // prints empty when no variant object is present.
                if (!EsNull(articuloID))
                {
                    cads.Add($"Producto bonificado: '{ArticuloResult.ToString()}', Variante: '{this.ArticulobaseVarianteResult?.nombrebusqueda}'");
                }
            }
            if (cads.Any())
            {
                string strXC = string.Join(",  ", cads);
                strXC = !excluir ? (strXC ?? "") : strXC = "Excluir  ";
                strRepresentativa = strXC;
            }
            else if (excluir)
            {
                strRepresentativa = strExcluirTodo;
            }
            else
            {
                strRepresentativa = strSinCondiciones;
            }
            return strRepresentativa;
        }

        bool _HayCondiciones;
        bool debeReconstruirHayCondiciones = true;
        const string strExcluirTodo = "Excluir todo";
        const string strSinCondiciones = "Sin condiciones";
        /// <summary>
        /// Returns a cached flag that is true when any customer, seller, document, payment,
        /// location or seniority condition is set, or when HayMontoOCant is true. excluir and
        /// articuloID do not count. The flag is recomputed only after OnPropertyChanged marks it
        /// stale.
        /// </summary>
        public bool HayCondiciones()
        {
            if (debeReconstruirHayCondiciones)
            {
                debeReconstruirHayCondiciones = false;
                _HayCondiciones = false;
                if (empleados)
                {
                    _HayCondiciones = true;
                }
                if (tarjetahabientes)
                {
                    _HayCondiciones = true;
                }
                if (cumpleanoscli)
                {
                    _HayCondiciones = true;
                }

                if (!EsNull(clienteID))
                {
                    _HayCondiciones = true;
                }
                if (!EsNull(grupoterID))
                {
                    _HayCondiciones = true;
                }
                if (!EsNull(vendedorID))
                {
                    _HayCondiciones = true;
                }
                if (!EsNull(tipodocID))
                {
                    _HayCondiciones = true;
                }
                if (!EsNull(tipodocgrupoID))
                {
                    _HayCondiciones = true;
                }
                if (!EsNull(fpagoID))
                {
                    _HayCondiciones = true;
                }
                if (!EsNull(ciudadID))
                {
                    _HayCondiciones = true;
                }
                if (!EsNull(dptoID))
                {
                    _HayCondiciones = true;
                }
                if (antiguedadcli > 0)
                {
                    _HayCondiciones = true;
                }

                if (HayMontoOCant())
                {
                    _HayCondiciones = true;
                }
            }

            return _HayCondiciones;
        }
        /// <summary>
        /// True when montovalor or montocant is positive. Otherwise, if all promotion articles are
        /// required, it is true when any promotion article line asks for a nonzero quantity; this
        /// needs PromocionResult and its ArtsPromoResults loaded. For example, both amounts 0, both
        /// flags set and one line with cantidad 2 give true.
        /// </summary>
        public bool HayMontoOCant()
        {
            if (this.montovalor <= 0 && this.montocant <= 0)
            {
                if (ExigirTodosLosArstProms())
                {
                    return this.PromocionResult.ArtsPromoResults.Any(p => p.cantidad != 0);
                }
                return false;
            }
            return true;
        }

        public bool HayLocalizacion()
        {
            return !EsNull(ciudadID) | !EsNull(dptoID);
        }
        public bool EsMontoValor()
        {
            return montovalor != 0;
        }

        /// <summary>
        /// Requiring all articles takes effect only when the condition is limited to promotion
        /// articles, so both flags must be true.
        /// </summary>
        public bool ExigirTodosLosArstProms()
        {
            return exigirtodos & soloartspromo;
        }
    }
}
