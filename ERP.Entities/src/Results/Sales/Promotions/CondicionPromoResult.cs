/*
 * Describes who and what a promotion condition applies to, and turns that into display text and
 * yes/no answers. ToString builds a Spanish summary from each set condition, caches it in
 * strRepresentativa and reuses it until debeRecontruirstr is set. HayCondiciones, HayMontoOCant
 * and ExigirTodosLosArstProms test which conditions are active, and they call one another. Several
 * checks read loaded related objects, such as GrupoTerResult or PromocionResult.ArtsPromoResults,
 * so those must be filled whenever their ids or flags are set.
 */
using Fennetix.Common.Core;
using ERP.Entities.Results.Article;
using ERP.Entities.Results.CashFlow;
using ERP.Entities.Results.Document;
using ERP.Entities.Results.Locale;
using ERP.Entities.Results.ThirdParty;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Entities.Results.Sales.Promotions
{
    /// <summary>
    /// Customer and sale condition of a promotion. Any property change through BindableBase clears
    /// both cached results so they are rebuilt.
    /// </summary>
    public class CondicionPromoResult : BindableBase
    {

        public int id { get; set; }

        public int promocionID { get; set; }

        /// <summary>
        /// HayMontoOCant reads this, and through it so do HayCondiciones and ToString, whenever
        /// exigirtodos and soloartspromo are both true.
        /// </summary>
        public PromocionResult PromocionResult { get; set; }

        public bool empleados { get; set; }

        public bool tarjetahabientes { get; set; }

        public bool cumpleanoscli { get; set; }

        public string clienteID { get; set; }

        public string vendedorID { get; set; }

        public string grupoterID { get; set; }

        /// <summary>
        /// ToString reads nombre from this whenever grupoterID is non-empty. FPagoResult,
        /// TipodocGrupoResult, CiudadResult and DptoResult are read the same way for their ids.
        /// </summary>
        public GrupoTerResult GrupoTerResult { get; set; }

        public string fpagoID { get; set; }

        public FPagoResult FPagoResult { get; set; }

        public string tipodocID { get; set; }

        public decimal vrveneficio { get; set; }

        public string tipodocgrupoID { get; set; }

        public TipodocGrupoResult TipodocGrupoResult { get; set; }

        public bool excluir { get; set; }

        public string ciudadID { get; set; }

        public CiudadResult CiudadResult { get; set; }

        /// <summary>
        /// Switches an amount or quantity between a minimum threshold (true) and a per-unit repeat
        /// (false). Only the repeat form shows limitecadainf and limitecada.
        /// </summary>
        public bool montomayoi { get; set; }

        public bool soloartspromo { get; set; }

        public decimal montocant { get; set; }

        public decimal montovalor { get; set; }

        public string articuloID { get; set; }

        public ArticuloResult ArticuloResult { get; set; }

        public bool exigirtodos { get; set; }

        /// <summary>
        /// The upper repeat count, where 0 shows no upper limit. limitecadainf is the matching
        /// lower count.
        /// </summary>
        public int limitecada { get; set; }

        public int orden { get; set; }

        public int limitecadainf { get; set; }

        /// <summary>
        /// Chooses the unit word of a quantity condition: embalajes instead of unidades.
        /// </summary>
        public bool paraembalaje { get; set; }

        /// <summary>
        /// Customer seniority in months, which counts as a condition only when above 0.
        /// </summary>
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

        /// <summary>
        /// ToString reads this whenever articuloID is set, together with ArticuloResult.
        /// </summary>
        public Articulobase_Result ArticulobaseVarianteResult { get; set; }

        List<string> _cads;
        /// <summary>
        /// A single list reused by every ToString rebuild. It is created on first use and cleared
        /// at the start of each rebuild.
        /// </summary>
        List<string> cads
        {
            get
            {
                if (_cads == null)
                    _cads = new List<string>();
                return _cads;
            }
        }
        /// <summary>
        /// Marks both cached values stale after any notified change. A property set without
        /// notification leaves the stale caches in place.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propname = null)
        {
            // The base notification runs first, then both staleness flags are set, whichever
            // property was named.
            base.OnPropertyChanged(propname);
            debeRecontruirstr = true;
            debeReconstruirHayCondiciones = true;
        }

        bool EsNull(string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// Because these are public, a caller can force the next ToString to rebuild by setting
        /// debeRecontruirstr to true or by emptying strRepresentativa.
        /// </summary>
        public bool debeRecontruirstr;
        public string strRepresentativa;
        const string strExcluirTodo = "Excluir todo";
        const string strSinCondiciones = "Sin condiciones";
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(strRepresentativa) && !debeRecontruirstr)
                return strRepresentativa;

            // The flag is cleared before building, so the text is rebuilt once and then reused
            // until a change marks it stale again.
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
                cads.Add($"Cliente: '{clienteID}'");
            }
            if (!EsNull(grupoterID))
            {
                cads.Add($"Grupo de terceros: '{GrupoTerResult.nombre}'");
            }
            if (!EsNull(vendedorID))
            {
                cads.Add($"Vendedor: '{vendedorID}'");
            }
            if (!EsNull(tipodocID))
            {
                cads.Add($"Tipo de documento: '{tipodocID}'");
            }
            if (!EsNull(tipodocgrupoID))
            {
                cads.Add($"Grupo de tipodocs: '{TipodocGrupoResult.nombre}'");
            }
            if (!EsNull(fpagoID))
            {
                cads.Add($"Forma de pago: '{FPagoResult.detalle}'");
            }
            if (!EsNull(ciudadID))
            {
                cads.Add($"Ciudad: '{CiudadResult.nombre}'");
            }
            if (!EsNull(dptoID))
            {
                cads.Add($"Departamento: '{DptoResult.nombre}'");
            }
            if (antiguedadcli > 0)
            {
                cads.Add($"Antiguedad (meses): {antiguedadcli}");
            }
            // An exclusion row skips the article, amount and bonus parts, so it lists only
            // customer, document and place conditions after the Excluir prefix.
            if (!excluir)
            {
                var label = soloartspromo ? " de artículos de la promoción" : " de artículos de la factura";
                // Requiring all promotion articles takes precedence over any amount or quantity
                // text.
                if (ExigirTodosLosArstProms())
                {
                    label += " - Exigir todos y cantidades para c/art";
                    cads.Add(label);
                }
                else if (HayMontoOCant())
                {
                    string monto = null;
                    var limites = string.Empty;
                    // Repeat limits apply only to "for every" conditions, not to threshold ones.
                    // With limitecadainf 2 and limitecada 5 this gives " (desde: 2 hasta: 5
                    // veces)".
                    if (!montomayoi && (limitecadainf > 0 | limitecada > 0))
                    {
                        var a = limitecadainf > 0 ? $"desde: {limitecadainf}" : "";
                        var b = limitecada > 0 ? $"hasta: {limitecada}" : "";
                        // string.Join keeps the separator even when one side is empty: with only
                        // limitecada 5 set, this gives " ( hasta: 5 veces)".
                        limites = $" ({string.Join(" ", a, b)} veces)";
                    }
                    // The value amount takes priority over the quantity when both are set.
                    if (montovalor > 0)
                    {
                        // The value arguments are {0} the amount formatted with "N" in the current
                        // culture, {1} the label and {2} the limits. Per-unit mode gives "Por
                        // cada: $<amount><limits> en monto <label>", and threshold mode drops the
                        // limits.
                        monto = montomayoi ? "Monto mayor o igual a: ${0} {1}" : "Por cada: ${0}{2} en monto {1}";
                        monto = string.Format(monto, montovalor.ToString("N"), label, limites);
                    }
                    else if (montocant > 0)
                    {
                        monto = montomayoi ? "Cantidad mayor o igual a: {0} {1} {2}" : "Por cada: {0} {1}{3} {2}";
                        // Threshold mode uses {2} for the label and skips the limits. "for every"
                        // mode puts the limits after the unit word.
                        monto = string.Format(monto, montocant.ToString("N"), paraembalaje ? " embalajes" : "unidades", label, limites);
                    }
                    cads.Add(monto);
                }
                else
                {
                    // Reached when no amount, quantity or all-articles requirement is set, so any
                    // item counts.
                    cads.Add("Cualquier item " + label);
                }

                if (!EsNull(articuloID))
                {
                    // ArticuloResult appears through its own ToString text.
                    cads.Add($"Producto bonificado: '{ArticuloResult}', Variante: '{ArticulobaseVarianteResult.nombrebusqueda}'");
                }
            }
            if (cads.Any())
            {
                // Parts are joined with a comma and two spaces, and an exclusion row gets "Excluir
                // " in front. With no parts, the fixed text for exclude-all or for no conditions
                // is used.
                var str = string.Join(",  ", cads);
                strRepresentativa = excluir ? $"Excluir {str}" : str;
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

        bool debeReconstruirHayCondiciones = true;
        bool _HayCondiciones;
        /// <summary>
        /// True when any customer, document, location, seniority or amount condition is set.
        /// excluir and the bonus article are not counted. The fields are evaluated on every call.
        /// </summary>
        public bool HayCondiciones()
        {
            if (debeReconstruirHayCondiciones)
            {
                // Auto-properties raise no change event, so the flag stays set and the fields are
                // evaluated on every call.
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
                // This may read PromocionResult.ArtsPromoResults when all promotion articles are
                // required.
                if (HayMontoOCant())
                {
                    _HayCondiciones = true;
                }
            };
            return _HayCondiciones;
        }

        /// <summary>
        /// True when a value or quantity threshold is set, or when all promotion articles are
        /// required and at least one of them has a quantity. In the latter case
        /// PromocionResult.ArtsPromoResults must be loaded.
        /// </summary>
        public bool HayMontoOCant()
        {
            // Only positive values count here. EsMontoValor tests montovalor != 0, so a negative
            // montovalor counts as a value amount there but not as a threshold here.
            if (montovalor > 0 || montocant > 0)
                return true;

            if (ExigirTodosLosArstProms())
                return PromocionResult.ArtsPromoResults.Any(p => p.cantidad != 0);

            return false;
        }

        public bool HayLocalizacion()
        {
            // The non-short-circuit | evaluates both checks, and the result is true when either a
            // city or a department is set.
            return !EsNull(ciudadID) | !EsNull(dptoID);
        }

        public bool EsMontoValor()
        {
            return montovalor != 0;
        }

        /// <summary>
        /// Requiring all articles only takes effect when the condition is also restricted to
        /// promotion articles.
        /// </summary>
        public bool ExigirTodosLosArstProms()
        {
            return exigirtodos && soloartspromo;
        }
    }
}
