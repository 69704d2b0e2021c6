/*
 * Models a promotion together with its conditions, article scopes and per-seller limits.
 * StrCondiciones and StrArtspromo build one-line summaries by grouping every entry by kind. Each
 * summary is cached until UpdateCondiciones or UpdateArtspromo is called.
 * CondicionesOrdenadasXveneficio ranks conditions by benefit. VerificarLimites grants quantities
 * against a seller's limit and records what it used, changing the shared LimitePromoResult
 * entries. The chosen benefit and condition are only stored here, through the Set methods, and
 * read back through read-only properties.
 */
using Fennetix.Common.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Entities.Results.Sales.Promotions
{
    public class PromocionResult : BindableBase
    {
        #region Properties

        public int id { get; set; }
        public int grupopromoID { get; set; }
        public GrupoPromoResult GrupoPromoResult { get; set; }
        public bool activa { get; set; }
        public bool acumulable { get; set; }
        public string nombre { get; set; }
        public string tipobeneficio { get; set; }

        public bool lun { get; set; }
        public bool mar { get; set; }
        public bool mie { get; set; }
        public bool jue { get; set; }
        public bool vie { get; set; }
        public bool sab { get; set; }
        public bool dom { get; set; }

        public DateTime? fdesde { get; set; }
        public DateTime? fhasta { get; set; }

        public TimeSpan? hdesde { get; set; } // Hora del dia en que empieza la promo
        public TimeSpan? hhasta { get; set; } // Hora del dia en que termina la promo

        public string codautoriza { get; set; }

        /// <summary>
        /// Must be non-null before StrCondiciones or CondicionesOrdenadasXveneficio runs, since
        /// both enumerate it.
        /// </summary>
        public IEnumerable<CondicionPromoResult> CondicionPromoResults { get; set; }
        /// <summary>
        /// Must be non-null before StrArtspromo is read.
        /// </summary>
        public IEnumerable<ArtsPromoResult> ArtsPromoResults { get; set; }
        /// <summary>
        /// Searched by seller in VerificarLimites, which changes cantidadconsumida on the matching
        /// entry.
        /// </summary>
        public IEnumerable<LimitePromoResult> LimitePromoResults { get; set; }

        #endregion


        #region Variables internas

        List<string> _cads;
        List<string> _dias;
        /// <summary>
        /// Starts true so the first read of StrCondiciones builds the text; the same holds for
        /// actualizarArtspromo and StrArtspromo.
        /// </summary>
        bool actualizarCondiciones = true;
        string _Strcondiciones = string.Empty;
        bool actualizarArtspromo = true;
        string _StrArtspromo = string.Empty;
        Dictionary<CondicionPromoResult, decimal> _TotalesCondi;
        Dictionary<ArtsPromoResult, decimal> _TotalesArtp;
        decimal _vrveneficiondefinitivo;
        CondicionPromoResult _condicionDefinitiva;
        bool debeReconstruirCad;
        string cadrepresent;

        #endregion

        #region Property Changed

        /// <summary>
        /// Only stores the value for VrVeneficioDefinitivo; nothing in this class computes it.
        /// </summary>
        public void SetVrVeneficioDefinitivo(decimal dato) { _vrveneficiondefinitivo = dato; }

        /// <summary>
        /// Only stores the condition for CondicionDefinitiva.
        /// </summary>
        public void SEtCondicionDefinitiva(CondicionPromoResult dato) { _condicionDefinitiva = dato; }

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

        List<string> dias
        {
            get
            {
                if (_dias == null) { _dias = new List<string>(); }
                return _dias;
            }
        }

        /// <summary>
        /// Created empty on first access; the class itself only creates and returns it.
        /// </summary>
        public Dictionary<CondicionPromoResult, decimal> TotalesCondi
        {
            get
            {
                if (_TotalesCondi == null) { _TotalesCondi = new Dictionary<CondicionPromoResult, decimal>(); }
                return _TotalesCondi;
            }
        }

        public Dictionary<ArtsPromoResult, decimal> TotalesArtp
        {
            get
            {
                if (_TotalesArtp == null) { _TotalesArtp = new Dictionary<ArtsPromoResult, decimal>(); }
                return _TotalesArtp;
            }
        }

        public decimal VrVeneficioDefinitivo { get { return _vrveneficiondefinitivo; } }
        public CondicionPromoResult CondicionDefinitiva { get { return _condicionDefinitiva; } }

        #endregion


        #region Funciones internas

        /// <summary>
        /// Marks debeReconstruirCad only; the cached StrCondiciones and StrArtspromo texts stay
        /// until their Update methods are called.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propname = null)
        {
            base.OnPropertyChanged(propname);
            debeReconstruirCad = true;
        }

        #endregion


        #region Funciones publicas

        /// <summary>
        /// Call after changing CondicionPromoResults or its entries so the next StrCondiciones read
        /// rebuilds.
        /// </summary>
        public void UpdateCondiciones() { actualizarCondiciones = true; }

        /// <summary>
        /// Collects values from all conditions, then writes one section per kind in a fixed order,
        /// separated by a period and two spaces.
        /// </summary>
        public string StrCondiciones
        {
            get
            {
                if (!actualizarCondiciones) { return _Strcondiciones; }

                actualizarCondiciones = false;
                _Strcondiciones = string.Empty;
                bool hayempleados = false;
                bool haytarjethabientes = false;
                bool haycumpleanoscli = false;
                List<string> benefs = new List<string>();
                List<string> clientess = new List<string>();
                List<string> grupoterss = new List<string>();
                List<string> vendedoress = new List<string>();
                List<string> documentoss = new List<string>();
                List<string> grupodocss = new List<string>();
                List<string> fpagoss = new List<string>();

                foreach (CondicionPromoResult cnd in this.CondicionPromoResults)
                {
                    // The flag sections appear once however many conditions set them.
                    if (cnd.empleados) { hayempleados = true; }
                    if (cnd.tarjetahabientes) { haytarjethabientes = true; }
                    if (cnd.cumpleanoscli) { haycumpleanoscli = true; }

                    // Every condition contributes its benefit, so the Beneficios section appears
                    // whenever there is at least one condition; repeated values are kept.
                    benefs.Add(cnd.vrveneficio.ToString());
                    if (!string.IsNullOrEmpty(cnd.clienteID)) { clientess.Add(cnd.clienteID); }
                    if (cnd.GrupoTerResult != null) { grupoterss.Add(cnd.GrupoTerResult.nombre); }
                    if (!string.IsNullOrEmpty(cnd.vendedorID)) { vendedoress.Add(cnd.vendedorID); }
                    if (!string.IsNullOrEmpty(cnd.tipodocID)) { documentoss.Add(cnd.tipodocID); }
                    if (cnd.TipodocGrupoResult != null) { grupodocss.Add(cnd.TipodocGrupoResult.nombre); }
                    if (cnd.FPagoResult != null) { fpagoss.Add(cnd.FPagoResult.detalle); }
                }

                if (benefs.Any())
                {
                    // The separator goes only between sections, never at the start.
                    if (!string.IsNullOrEmpty(_Strcondiciones)) { _Strcondiciones += ".  "; }
                    _Strcondiciones += "Beneficios{ " + string.Join(",  ", benefs) + " }";
                }

                if (hayempleados)
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones)) { _Strcondiciones += ".  "; }
                    _Strcondiciones += "Empleados";
                }

                if (haytarjethabientes)
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones)) { _Strcondiciones += ".  "; }
                    _Strcondiciones += "Tarjetahabientes";
                }

                if (haycumpleanoscli)
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones)) { _Strcondiciones += ".  "; }
                    _Strcondiciones += "Clientes de cumpleaños";
                }

                if (clientess.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones)) { _Strcondiciones += ".  "; }
                    _Strcondiciones += "Clientes{ " + string.Join(",  ", clientess) + "  }";
                }

                if (grupoterss.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones)) { _Strcondiciones += ".  "; }
                    _Strcondiciones += "Grupo ter{  " + string.Join(",  ", grupoterss) + "  }";
                }


                if (vendedoress.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones)) { _Strcondiciones += ".  "; }
                    _Strcondiciones += "Vendedores{  " + string.Join(",  ", vendedoress) + "  }";
                }

                if (documentoss.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones)) { _Strcondiciones += ".  "; }
                    _Strcondiciones += "Documentos{  " + string.Join(",  ", documentoss) + "  }";
                }

                if (grupodocss.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones)) { _Strcondiciones += ".  "; }
                    _Strcondiciones += "Grupos de docs{  " + string.Join(",  ", grupodocss) + "  }";
                }

                if (fpagoss.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones)) { _Strcondiciones += ".  "; }
                    _Strcondiciones += "Formas de pago{  " + string.Join(",  ", fpagoss) + "  }";
                }

                // Example: two conditions whose benefits print as 10 and 5, one with clienteID C1,
                // give "Beneficios{ 10,  5 }.  Clientes{ C1  }".
                return _Strcondiciones;
            }
        }

        /// <summary>
        /// Call after changing ArtsPromoResults so the next StrArtspromo read rebuilds.
        /// </summary>
        public void UpdateArtspromo() { actualizarArtspromo = true; }

        /// <summary>
        /// Same grouping as StrCondiciones over article scopes: lines, groups, brands, articles,
        /// suppliers, warehouses and price lists, in that order. Repeated names are kept.
        /// </summary>
        public string StrArtspromo
        {
            get
            {
                if (!actualizarArtspromo) { return _StrArtspromo; }

                actualizarArtspromo = false;
                _StrArtspromo = string.Empty;
                List<string> lines = new List<string>();
                List<string> grups = new List<string>();
                List<string> marcs = new List<string>();
                List<string> arts = new List<string>();
                List<string> prvees = new List<string>();
                List<string> bods = new List<string>();
                List<string> lp = new List<string>();

                foreach (ArtsPromoResult ap in ArtsPromoResults)
                {
                    if (ap.LineaResult != null) { lines.Add(ap.LineaResult.nombre); }
                    if (ap.GrupoResult != null) { grups.Add(ap.GrupoResult.nombre); }
                    if (ap.MarcaResult != null) { marcs.Add(ap.MarcaResult.nombre); }
                    if (!string.IsNullOrEmpty(ap.articuloID)) { arts.Add(ap.articuloID); }
                    if (!string.IsNullOrEmpty(ap.proveedorID)) { prvees.Add(ap.proveedorID); }
                    if (ap.BodegaResult != null) { bods.Add(ap.BodegaResult.nombre); }
                    if (ap.listprecioID != null) { lp.Add(ap.ListprecioResult.nombre); }
                }

                if (lines.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo)) { _StrArtspromo += ".  "; }
                    _StrArtspromo += "Lineas{  " + string.Join(",  ", lines) + "  }";
                }

                if (grups.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo)) { _StrArtspromo += ".  "; }
                    _StrArtspromo += "Grupos{  " + string.Join(",  ", grups) + "  }";
                }

                if (marcs.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo)) { _StrArtspromo += ".  "; }
                    _StrArtspromo += "Marcas{  " + string.Join(",  ", marcs) + "  }";
                }

                if (arts.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo)) { _StrArtspromo += ".  "; }
                    _StrArtspromo += "Artículos{  " + string.Join(",  ", arts) + "  }";
                }

                if (prvees.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo)) { _StrArtspromo += ".  "; }
                    _StrArtspromo += "Proveedores{  " + string.Join(",  ", prvees) + "  }";
                }

                if (bods.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo)) { _StrArtspromo += ".  "; }
                    _StrArtspromo += "Bodegas{  " + string.Join(",  ", bods) + "  }";
                }

                if (lp.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo)) { _StrArtspromo += ".  "; }
                    _StrArtspromo += "Listprecios{  " + string.Join(",  ", lp) + "  }";
                }

                return _StrArtspromo;
            }
        }

        /// <summary>
        /// Returns a deferred query, so it reflects the collection when enumerated. Conditions with
        /// equal benefit keep their original order, because OrderByDescending is stable.
        /// </summary>
        public IEnumerable<CondicionPromoResult> CondicionesOrdenadasXveneficio(bool excluyentes)
        {
            return CondicionPromoResults.Where(cp => cp.excluir == excluyentes).OrderByDescending(cp => cp.vrveneficio);
        }

        /// <summary>
        /// Returns how much of cant the seller may still use and adds that amount to the first
        /// limit whose vendedorID equals vendID. With no matching limit the full cant is returned.
        /// Example: limit 10, consumed 7, cant 5 returns 3 and sets consumed to 10; a later call
        /// then returns 0.
        /// </summary>
        public decimal VerificarLimites(decimal cant, string vendID)
        {
            var lp = LimitePromoResults.Where(lp => lp.vendedorID == vendID).FirstOrDefault();
            if (lp != null)
            {
                if ((lp.cantidadconsumida + cant) > lp.cantidadlimite)
                {
                    if (lp.cantidadconsumida >= lp.cantidadlimite) { return 0.0M; }
                    else
                    {
                        decimal cantcalculada = lp.cantidadlimite - lp.cantidadconsumida;
                        lp.cantidadconsumida = lp.cantidadlimite;
                        return cantcalculada;
                    }
                }
                else
                {
                    lp.cantidadconsumida = lp.cantidadconsumida + cant;
                    return cant;
                }

            }

            return cant;
        }
        #endregion
    }
}
