/*
 * Models one promotion condition and turns it into a readable summary. ToString lists the filters
 * that are set. For a condition that grants the benefit, it also adds the amount or quantity rule
 * and the gifted product. It keeps that text in strRepresentativa until debeRecontruirstr is
 * raised. HayMontoOCant and ExigirTodosLosArstProms pick which rule text ToString writes.
 * HayCondiciones, HayLocalizacion and EsMontoValor are further checks over the same fields.
 */
using Fennetix.Common.Core;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Entities.Results.Sales.Promotions
{
    /// <summary>
    /// Condition of a promotion; excluir selects whether it grants the benefit or blocks the
    /// promotion. ToString caches its result and every property change marks it stale;
    /// HayCondiciones evaluates the fields on every call.
    /// </summary>
    public class CondicionPromoSimpleResult : BindableBase
    {
        #region Properties

        public int id { get; set; }
        public int promocionID { get; set; }
        public bool empleados { get; set; }
        public bool tarjetahabientes { get; set; }
        public bool cumpleanoscli { get; set; }
        public string clienteID { get; set; }
        public string vendedorID { get; set; }
        public string grupoterID { get; set; }
        public string nomgrupoter { get; set; }
        public string fpagoID { get; set; }
        public string nomfpago { get; set; }
        public string tipodocID { get; set; } // Documento(s) para que aplique el beneficio
        public decimal vrveneficio { get; set; }
        public string tipodocgrupoID { get; set; }
        public string nomtipodocgrupo { get; set; }
        public bool excluir { get; set; } // Bandera que me indica si la condiciond es de aplica (False) o excluye la promoción (True)
        public string ciudadID { get; set; }
        public string nomciudad { get; set; }
        public bool montomayoi { get; set; } // Bandera que me indica que cuando pregunte por montovalor o montocant, lo haga mayor igual y no solamente igual
        public bool soloartspromo { get; set; } // Bandera que me indica que cuando pregunte por montovalor o montocant, lo haga solo contra los artículos de la promoción y no con el total de la factura
        public decimal montocant { get; set; }
        public decimal montovalor { get; set; }
        public string articuloID { get; set; } // Producto a bonificar cuando aplica el beneficio de la condicion
        public string nomarticulo { get; set; }
        /// <summary>
        /// Has an effect only together with soloartspromo, as ExigirTodosLosArstProms requires
        /// both.
        /// </summary>
        public bool exigirtodos { get; set; }
        /// <summary>
        /// Upper bound on how many times a per-unit rule applies; ToString shows it only when
        /// montomayoi is false and the value is above zero.
        /// </summary>
        public int limitecada { get; set; }
        public int orden { get; set; }
        /// <summary>
        /// Lower bound counterpart of limitecada, shown under the same conditions.
        /// </summary>
        public int limitecadainf { get; set; }
        /// <summary>
        /// Makes the quantity text read as packs instead of units.
        /// </summary>
        public bool paraembalaje { get; set; }
        public int antiguedadcli { get; set; } // Antiguedad del cliente en meses. Si es 0, no aplica esta condicion de antiguedad
        public string dptoID { get; set; }
        public string nomdpto { get; set; }
        public bool bonificarespeciecomodto { get; set; }
        public string listprecioID { get; set; }
        public int empresaID { get; set; }
        public bool dtocomobono { get; set; }
        public bool dtocomovalor { get; set; }
        public long articulobasevarianteID { get; set; }
        public string nomarticulobasevariante { get; set; }

        #endregion


        #region Variables internas

        /// <summary>
        /// Public flag that ToString reads. While it is false and strRepresentativa is non-empty,
        /// the cached text is returned unchanged. OnPropertyChanged sets it to true.
        /// </summary>
        public bool debeRecontruirstr;
        /// <summary>
        /// Cached result of ToString; public, so outside code can read or overwrite it.
        /// </summary>
        public string strRepresentativa;
        /// <summary>
        /// Starts true so the first HayCondiciones call computes the answer.
        /// </summary>
        bool debeReconstruirHayCondiciones = true;
        bool _HayCondiciones;
        /// <summary>
        /// Buffer shared by every ToString rebuild; it is created once and cleared at the start of
        /// each rebuild.
        /// </summary>
        List<string> _cads;

        const string strExcluirTodo = "Excluir todo";
        const string strSinCondiciones = "Sin condiciones";

        #endregion


        #region Properties internas

        List<string> cads
        {
            get
            {
                if (_cads == null) { _cads = new List<string>(); }
                return _cads;
            }
        }

        #endregion


        #region Funciones publicas

        /// <summary>
        /// Raises the change event, then marks both the text and the condition check stale. Only
        /// runs when something raises a change event for this object.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propname = null)
        {
            base.OnPropertyChanged(propname);
            debeRecontruirstr = true;
            debeReconstruirHayCondiciones = true;
        }

        bool EsNull(string str) { return string.IsNullOrEmpty(str); }

        public override string ToString()
        {
            // An empty cache counts as stale, so the first call always builds the text.
            if (!string.IsNullOrEmpty(strRepresentativa) && !debeRecontruirstr) { return strRepresentativa; }

            debeRecontruirstr = false;
            // The list outlives each call, so entries from the previous rebuild must go first.
            cads.Clear();

            if (empleados) { cads.Add("Empleados"); }
            if (tarjetahabientes) { cads.Add("Tarjetahabientes"); }
            if (cumpleanoscli) { cads.Add("Clientes de cumpleaños"); }

            // The ID decides whether an entry appears. Client and seller print the ID itself;
            // group, payment, city and department print the matching name field, which shows as
            // empty quotes when that name is null.
            if (!EsNull(clienteID)) { cads.Add("Cliente: '" + clienteID + "'"); }
            if (!EsNull(grupoterID)) { cads.Add("Grupo de terceros: '" + nomgrupoter + "'"); }
            if (!EsNull(vendedorID)) { cads.Add("Vendedor: '" + vendedorID + "'"); }
            if (!EsNull(tipodocID)) { cads.Add("Tipo de documento: '" + tipodocID + "'"); }
            if (!EsNull(tipodocgrupoID)) { cads.Add("Grupo de tipodocs: '" + nomtipodocgrupo + "'"); }
            if (!EsNull(fpagoID)) { cads.Add("Forma de pago: '" + nomfpago + "'"); }
            if (!EsNull(ciudadID)) { cads.Add("Ciudad: '" + nomciudad + "'"); }
            if (!EsNull(dptoID)) { cads.Add("Departamento: '" + nomdpto + "'"); }
            // Zero or negative months leave this filter out.
            if (antiguedadcli > 0) { cads.Add("Antiguedad (meses): " + antiguedadcli.ToString()); }

            // Excluding conditions list only their filters; the amount rule and the gifted product
            // are added just for conditions that grant the benefit.
            if (!excluir)
            {
                string end = soloartspromo ? " de artículos de la promoción" : " de artículos de la factura";

                // montomayoi y exigirtodos son excluyentes: si se exigen todos los artículos de la promoción, no se evalúa el monto o la cantidad
                if (ExigirTodosLosArstProms())
                {
                    end = end + " - Exigir todos y cantidades para c/art";
                    cads.Add(end);
                }
                else if (HayMontoOCant())
                {
                    string cad = null;
                    string strlims = string.Empty;

                    // Bounds are only shown for the per-unit form. Example: limitecadainf 0 and
                    // limitecada 2 join as an empty part, a space and "hasta: 2", giving " (
                    // hasta: 2 veces)".
                    if (!montomayoi & (limitecadainf > 0 | limitecada > 0))
                    {
                        string strlimsinf = limitecadainf > 0 ? "desde: " + limitecadainf.ToString() : "";
                        string strlimssup = limitecada > 0 ? "hasta: " + limitecada.ToString() : "";
                        strlims = string.Format(" ({0} veces)", string.Join(" ", new string[] { strlimsinf, strlimssup }));
                    }

                    // When both montovalor and montocant are above zero, only the value rule is
                    // written.
                    if (montovalor > 0)
                    {
                        cad = montomayoi ?
                            "Monto mayor o igual a: ${0} {1}" :
                            "Por cada: ${0}{2} en monto {1}";
                        cad = string.Format(cad, montovalor.ToString("N"), end, strlims);
                    }
                    else if (montocant > 0)
                    {
                        cad = montomayoi ?
                            "Cantidad mayor o igual a: {0} {1} {2}" :
                            "Por cada: {0} {1}{3} {2}";
                        // Example: montocant 3, montomayoi false, paraembalaje false,
                        // soloartspromo true and limitecada 2 produce "Por cada: " + the
                        // N-formatted 3 + " unidades ( hasta: 2 veces)  de artículos de la
                        // promoción".
                        cad = string.Format(cad, montocant.ToString("N"), paraembalaje ? " embalajes" : "unidades", end, strlims);
                    }

                    cads.Add(cad);
                }
                else
                {
                    cads.Add("Cualquier item " + end);
                }

                // Prints the article and variant names, though presence is decided by articuloID
                // alone.
                if (!EsNull(articuloID))
                {
                    cads.Add(string.Format("Producto bonificado: '{0}', Variante: '{1}'", nomarticulo, nomarticulobasevariante));
                }
            }

            if (cads.Any())
            {
                string cad = string.Join(",  ", cads);
                // Entries are joined with a comma and two spaces; an excluding condition gets the
                // "Excluir  " prefix.
                cad = excluir ? "Excluir  " + cad : cad;
                strRepresentativa = cad;
            }
            else
            {
                // With no entries, an excluding condition reads strExcluirTodo and a granting one
                // reads strSinCondiciones.
                if (excluir) { strRepresentativa = strExcluirTodo; }
                else { strRepresentativa = strSinCondiciones; }
            }

            return strRepresentativa;
        }

        /// <summary>
        /// True when any audience flag, ID filter, a positive antiguedadcli, or an amount or
        /// quantity is set. excluir, exigirtodos and articuloID do not count, so a condition with
        /// only articuloID set returns false.
        /// </summary>
        public bool HayCondiciones()
        {
            if (debeReconstruirHayCondiciones)
            {
                // Auto-properties raise no change event, so the fields are evaluated on every call.
                debeReconstruirHayCondiciones = true;
                _HayCondiciones = false;

                if (empleados) { _HayCondiciones = true; }
                if (tarjetahabientes) { _HayCondiciones = true; }
                if (cumpleanoscli) { _HayCondiciones = true; }

                if (!EsNull(clienteID)) { _HayCondiciones = true; }
                if (!EsNull(grupoterID)) { _HayCondiciones = true; }
                if (!EsNull(vendedorID)) { _HayCondiciones = true; }
                if (!EsNull(tipodocID)) { _HayCondiciones = true; }
                if (!EsNull(tipodocgrupoID)) { _HayCondiciones = true; }
                if (!EsNull(fpagoID)) { _HayCondiciones = true; }
                if (!EsNull(ciudadID)) { _HayCondiciones = true; }
                if (!EsNull(dptoID)) { _HayCondiciones = true; }
                if (antiguedadcli > 0) { _HayCondiciones = true; }
                if (HayMontoOCant()) { _HayCondiciones = true; }
            }

            return _HayCondiciones;
        }

        /// <summary>
        /// Uses greater-than-zero, so negative values count as unset.
        /// </summary>
        public bool HayMontoOCant() { return montovalor > 0 | montocant > 0; }

        public bool HayLocalizacion() { return !EsNull(ciudadID) | !EsNull(dptoID); }

        /// <summary>
        /// Tests for non-zero rather than positive, so a negative montovalor is true here while
        /// HayMontoOCant ignores it.
        /// </summary>
        public bool EsMontoValor() { return montovalor != 0; }

        /// <summary>
        /// Needs both flags. ToString checks this before the amount rule, so it wins over
        /// montovalor and montocant.
        /// </summary>
        public bool ExigirTodosLosArstProms() { return this.exigirtodos & this.soloartspromo; }

        #endregion
    }
}
