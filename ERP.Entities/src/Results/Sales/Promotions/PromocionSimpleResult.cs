using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using System.Linq;

namespace ERP.Entities.Results.Sales.Promotions
{
    /// <summary>
    /// Promotion row for the promotions grid. Besides the stored fields it builds three cached,
    /// readable summaries: characteristics, conditions and covered item groups.
    /// </summary>
    public class PromocionSimpleResult : BindableBase
    {
        public int id { get; set; }
        public int grupopromoID { get; set; }
        public string nomgrupopromo { get; set; }
        public bool activa { get; set; }
        public bool acumulable { get; set; }
        public string nombre { get; set; }
        public string tipobeneficio { get; set; }
        public string descriptipobeneficio { get; set; }
        public bool lun { get; set; }
        public bool mar { get; set; }
        public bool mie { get; set; }
        public bool jue { get; set; }
        public bool vie { get; set; }
        public bool sab { get; set; }
        public bool dom { get; set; }
        public DateTime? fdesde { get; set; }
        public DateTime? fhasta { get; set; }
        public TimeSpan? hdesde { get; set; }
        public TimeSpan? hhasta { get; set; }
        public string codautoriza { get; set; }

        /// <summary>
        /// Scratch list for the characteristics text. It is created on first use and cleared on
        /// each rebuild, so pieces never carry over from an earlier call.
        /// </summary>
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

        private bool debeReconstruirCad = false;
        private List<string> _cads;

        /// <summary>
        /// Scratch list of the selected weekday abbreviations, reused and cleared on each rebuild.
        /// </summary>
        private List<string> dias
        {
            get
            {
                if (_dias == null)
                {
                    _dias = new List<string>();
                }

                return _dias;
            }
        }

        private List<string> _dias;

        /// <summary>
        /// These counts are filled in by the query, not derived from the collections below, so they
        /// can differ from the loaded items. They become the fallback text when no detail rows are
        /// loaded.
        /// </summary>
        public int ConteoCondiciones { get; set; }
        public int ConteoArtsPromo { get; set; }

        public IEnumerable<CondicionPromoSimpleResult> CondicionPromoResults { get; set; }
        public IEnumerable<ArtsPromoSimpleResult> ArtsPromoResults { get; set; }
        public IEnumerable<LimitePromoResult> LimitePromoResults { get; set; }

        /// <summary>
        /// Builds a comma-separated summary. For example, an accumulable promotion on Monday and
        /// Friday from a start date, with 2 conditions and 3 item groups, gives "ACUMULABLE, Dias:
        /// {lun, vie}, Desde: &lt;date&gt;, Condiciones: 2, Grupos de artículos: 3". A non-empty
        /// stored Caracteristicas is returned unchanged, so clear it to force a rebuild.
        /// </summary>
        public string FillCaracteristicas()
        {
            if (!string.IsNullOrEmpty(Caracteristicas) & !debeReconstruirCad)
            {
                return Caracteristicas;
            }

            debeReconstruirCad = false;

            // Cleared first so that repeated rebuilds do not append duplicate pieces.
            cads.Clear();

            if (acumulable)
            {
                cads.Add("ACUMULABLE");
            }
            else
            {
                cads.Add("NO ACUMULABLE");
            }

            dias.Clear();

            if (lun)
            {
                dias.Add("lun");
            }

            if (mar)
            {
                dias.Add("mar");
            }

            if (mie)
            {
                dias.Add("mie");
            }

            if (jue)
            {
                dias.Add("jue");
            }

            if (vie)
            {
                dias.Add("vie");
            }

            if (sab)
            {
                dias.Add("sab");
            }

            if (dom)
            {
                dias.Add("dom");
            }

            if (!dias.Any())
            {
                cads.Add("Ningún día");
            }
            else if (dias.Count == 7)
            {
                cads.Add("Todos los días");
            }
            else
            {
                cads.Add("Dias: {" + string.Join(", ", dias) + "}");
            }

            if (fdesde != null)
            {
                // ToShortDateString follows the current culture, so the text differs between
                // machines.
                cads.Add("Desde: " + fdesde.Value.ToShortDateString());
            }

            if (fhasta != null)
            {
                cads.Add("Hasta: " + fhasta.Value.ToShortDateString());
            }

            if (hdesde != null)
            {
                // The colon must be escaped in a custom TimeSpan format. "hh" shows only the hours
                // part, so spans of a day or more lose their days.
                cads.Add("Hora inicio: " + hdesde.Value.ToString(@"hh\:mm"));
            }

            if (hhasta != null)
            {
                cads.Add("Hora fin: " + hhasta.Value.ToString(@"hh\:mm"));
            }

            cads.Add($"Condiciones: {ConteoCondiciones}");
            cads.Add($"Grupos de artículos: {ConteoArtsPromo}");

            Caracteristicas = string.Join(", ", cads);
            return Caracteristicas;
        }

        public string Caracteristicas { get; set; }

        /// <summary>
        /// Collections start empty so the summary getters can iterate them without a null check.
        /// </summary>
        public PromocionSimpleResult()
        {
            CondicionPromoResults = new List<CondicionPromoSimpleResult>();
            ArtsPromoResults = new List<ArtsPromoSimpleResult>();
            LimitePromoResults = new List<LimitePromoResult>();
        }

        private bool actualizarCondiciones = true;
        private string _Strcondiciones = string.Empty;

        /// <summary>
        /// Marks the conditions text stale so the next StrCondiciones read rebuilds it.
        /// </summary>
        public void UpdateCondiciones()
        {
            actualizarCondiciones = true;
            _StrArtspromo = null;
            actualizarArtspromo = true;
        }

        /// <summary>
        /// Rebuilt only when flagged stale, then cached. Every condition contributes its benefit
        /// value, so "Beneficios" leads whenever any condition exists. The three flags print once
        /// however many conditions set them. List entries are not deduplicated. Sections are joined
        /// with ".  ". Example: benefits 10 and 5, one for employees, give "Beneficios{ 10,  5 }.
        /// Empleados".
        /// </summary>
        public string StrCondiciones
        {
            get
            {
                if (!actualizarCondiciones)
                {
                    return _Strcondiciones;
                }

                actualizarCondiciones = false;

                _Strcondiciones = string.Empty;
                var r1 = false;
                var r2 = false;
                var r3 = false;

                var l1 = new List<string>();
                var lc = new List<string>();
                var lgt = new List<string>();
                var lv = new List<string>();
                var ltd = new List<string>();
                var lgru = new List<string>();
                var lfp = new List<string>();
                foreach (var item in CondicionPromoResults)
                {
                    if (item.empleados)
                    {
                        r1 = true;
                    }

                    if (item.tarjetahabientes)
                    {
                        r2 = true;
                    }

                    if (item.cumpleanoscli)
                    {
                        r3 = true;
                    }

                    l1.Add(item.vrveneficio.ToString());

                    if (!string.IsNullOrEmpty(item.clienteID))
                    {
                        lc.Add(item.clienteID);
                    }

                    // The entry is chosen by the ID but shows the name, so a null name yields an
                    // empty entry.
                    if (item.grupoterID != null)
                    {
                        lgt.Add(item.nomgrupoter);
                    }

                    if (!string.IsNullOrEmpty(item.vendedorID))
                    {
                        lv.Add(item.vendedorID);
                    }

                    if (!string.IsNullOrEmpty(item.tipodocID))
                    {
                        ltd.Add(item.tipodocID);
                    }

                    if (item.tipodocgrupoID != null)
                    {
                        lgru.Add(item.nomtipodocgrupo);
                    }

                    if (item.fpagoID != null)
                    {
                        lfp.Add(item.nomfpago);
                    }
                }

                if (l1.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Beneficios{ " + string.Join(",  ", l1) + " }";
                }

                if (r1)
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Empleados";
                }

                if (r2)
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Tarjetahabientes";
                }

                if (r3)
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Clientes de cumpleaños";
                }

                if (lc.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Clientes{ " + string.Join(",  ", lc) + "  }";
                }

                if (lgt.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Grupo ter{  " + string.Join(",  ", lgt) + "  }";
                }

                if (lv.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Vendedores{  " + string.Join(",  ", lv) + "  }";
                }

                if (ltd.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Documentos{  " + string.Join(",  ", ltd) + "  }";
                }

                if (lgru.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Grupos de docs{  " + string.Join(",  ", lgru) + "  }";
                }

                if (lfp.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Formas de pago{  " + string.Join(",  ", lfp) + "  }";
                }

                // With no conditions loaded the count is shown instead, e.g. "0 condiciones".
                if (string.IsNullOrEmpty(_Strcondiciones))
                {
                    _Strcondiciones = $"{ConteoCondiciones} condiciones";
                }

                return _Strcondiciones;
            }
        }

        private bool actualizarArtspromo = true;
        private string _StrArtspromo = string.Empty;

        /// <summary>
        /// Marks the item-group text stale so the next StrArtspromo read rebuilds it.
        /// </summary>
        public void UpdateArtspromo()
        {
            actualizarArtspromo = true;
        }

        /// <summary>
        /// Same cache-and-rebuild pattern as StrCondiciones. Example: one line and one brand give
        /// "Lineas{  A  }.  Marcas{  B  }".
        /// </summary>
        public string StrArtspromo
        {
            get
            {
                if (!actualizarArtspromo)
                {
                    return _StrArtspromo;
                }

                actualizarArtspromo = false;

                _StrArtspromo = string.Empty;
                var l1 = new List<string>();
                var l2 = new List<string>();
                var l3 = new List<string>();
                var l4 = new List<string>();
                var l5 = new List<string>();
                var l6 = new List<string>();
                var l7 = new List<string>();

                foreach (var item in ArtsPromoResults)
                {
                    if (item.lineaID != null)
                    {
                        l1.Add(item.nomlinea);
                    }

                    if (item.grupoID != null)
                    {
                        l2.Add(item.nomgrupo);
                    }

                    if (item.marcaID != null)
                    {
                        l3.Add(item.nommarca);
                    }

                    if (!string.IsNullOrEmpty(item.articuloID))
                    {
                        l4.Add(item.articuloID);
                    }

                    if (!string.IsNullOrEmpty(item.proveedorID))
                    {
                        l5.Add(item.proveedorID);
                    }

                    if (item.bodegaID != null)
                    {
                        l6.Add(item.nombodega);
                    }

                    if (item.listprecioID != null)
                    {
                        l7.Add(item.nomlistprecio);
                    }
                }

                if (l1.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Lineas{  " + string.Join(",  ", l1) + "  }";
                }

                if (l2.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Grupos{  " + string.Join(",  ", l2) + "  }";
                }

                if (l3.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Marcas{  " + string.Join(",  ", l3) + "  }";
                }

                if (l4.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Artículos{  " + string.Join(",  ", l4) + "  }";
                }

                if (l5.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Proveedores{  " + string.Join(",  ", l5) + "  }";
                }

                if (l6.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Bodegas{  " + string.Join(",  ", l6) + "  }";
                }

                if (l7.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Listprecios{  " + string.Join(",  ", l7) + "  }";
                }

                // With no item groups loaded the count is shown, e.g. "3 arts promos".
                if (string.IsNullOrEmpty(_StrArtspromo))
                {
                    _StrArtspromo = $"{ConteoArtsPromo} arts promos";
                }

                return _StrArtspromo;
            }
        }
    }

    /// <summary>
    /// Summary row of a raffle promotion with its campaign and total benefit value.
    /// </summary>
    public class PromoSorteoResult
    {
        public int id { get; set; }
        public string nompromo { get; set; }
        public string nomcampaña { get; set; }
        public decimal vrbeneficiototal { get; set; }
        public DateTime? fechainicio { get; set; }
        public DateTime? fechafin { get; set; }
    }
}
