/*
 * Holds a simple promotion with its day, date and hour flags, conditions, article groups and
 * limits, and builds three summary texts from them. FillCaracteristicas composes the accumulation,
 * day, date, hour and count summary and stores it in Caracteristicas. StrCondiciones and
 * StrArtspromo each build their text on first read and cache it behind a flag. After changing the
 * collections, call UpdateCondiciones (which also marks the article text stale) or
 * UpdateArtspromo; otherwise the cached text comes back. PromoSorteoResult is a separate plain row
 * with a total benefit and a date range.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using System.Linq;

namespace ERP.Entities.Results.Sales.Promotions
{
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
        /// Scratch list for FillCaracteristicas, created on first use and cleared on each rebuild
        /// rather than reallocated.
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

        /// <summary>
        /// Starts false and nothing here sets it true. So once Caracteristicas holds text,
        /// FillCaracteristicas returns it unchanged.
        /// </summary>
        private bool debeReconstruirCad = false;
        private List<string> _cads;

        /// <summary>
        /// Scratch list of selected day abbreviations, lazily created and cleared on each rebuild
        /// like cads.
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
        /// Both counts are assigned from outside and never computed from the collections. They
        /// appear in Caracteristicas and in the fallback texts, so they can disagree with the
        /// loaded lists.
        /// </summary>
        public int ConteoCondiciones { get; set; }
        public int ConteoArtsPromo { get; set; }

        /// <summary>
        /// Source for StrCondiciones. Replacing or editing it does not refresh the cached text
        /// until UpdateCondiciones is called.
        /// </summary>
        public IEnumerable<CondicionPromoSimpleResult> CondicionPromoResults { get; set; }
        /// <summary>
        /// Source for StrArtspromo. After a change, call UpdateArtspromo or UpdateCondiciones
        /// before reading the text again.
        /// </summary>
        public IEnumerable<ArtsPromoSimpleResult> ArtsPromoResults { get; set; }
        /// <summary>
        /// Not read by any of the summary builders in this class.
        /// </summary>
        public IEnumerable<LimitePromoResult> LimitePromoResults { get; set; }

        /// <summary>
        /// Builds a comma-separated summary: accumulation marker, days, optional dates and hours,
        /// then both counts. The result is stored in Caracteristicas and returned.
        /// </summary>
        public string FillCaracteristicas()
        {
            // Returns the stored text whenever it is non-empty. Later changes to days, dates or
            // counts only show after a caller sets Caracteristicas to null or empty. The
            // non-short-circuit & evaluates both sides, which changes nothing here.
            if (!string.IsNullOrEmpty(Caracteristicas) & !debeReconstruirCad)
            {
                return Caracteristicas;
            }

            debeReconstruirCad = false;

            // Clearing first keeps entries from an earlier build from piling up in the reused
            // list.
            cads.Clear();

            // The first entry is always the accumulation marker, whichever way the flag is set.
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
                // ToShortDateString uses the current culture, so the same date prints differently
                // on machines with other regional settings.
                cads.Add("Desde: " + fdesde.Value.ToShortDateString());
            }

            if (fhasta != null)
            {
                cads.Add("Hasta: " + fhasta.Value.ToShortDateString());
            }

            if (hdesde != null)
            {
                // The backslash escapes the colon, which a TimeSpan custom format requires. hh is
                // the hours component only, so a span of 1 day 2 hours prints "02:00" and the day
                // is dropped.
                cads.Add("Hora inicio: " + hdesde.Value.ToString(@"hh\:mm"));
            }

            if (hhasta != null)
            {
                cads.Add("Hora fin: " + hhasta.Value.ToString(@"hh\:mm"));
            }

            // Both counts are appended every time, zero included.
            cads.Add($"Condiciones: {ConteoCondiciones}");
            cads.Add($"Grupos de artículos: {ConteoArtsPromo}");

            // Example: accumulable, lun and mar set, no dates or hours, 2 conditions and 1 group
            // gives "ACUMULABLE, Dias: {lun, mar}, Condiciones: 2, Grupos de artículos: 1".
            Caracteristicas = string.Join(", ", cads);
            return Caracteristicas;
        }

        public string Caracteristicas { get; set; }

        /// <summary>
        /// Empty lists make the foreach loops in StrCondiciones and StrArtspromo run zero times on
        /// a new object. Setting one of the collections to null later makes those loops throw
        /// NullReferenceException.
        /// </summary>
        public PromocionSimpleResult()
        {
            CondicionPromoResults = new List<CondicionPromoSimpleResult>();
            ArtsPromoResults = new List<ArtsPromoSimpleResult>();
            LimitePromoResults = new List<LimitePromoResult>();
        }

        /// <summary>
        /// True at construction, so the first read of StrCondiciones builds the text.
        /// </summary>
        private bool actualizarCondiciones = true;
        private string _Strcondiciones = string.Empty;

        /// <summary>
        /// Marks both texts stale. _StrArtspromo is set to null here, but StrArtspromo's getter
        /// resets it to empty before rebuilding, so the getter never returns that null.
        /// </summary>
        public void UpdateCondiciones()
        {
            actualizarCondiciones = true;
            _StrArtspromo = null;
            actualizarArtspromo = true;
        }

        /// <summary>
        /// Builds once and caches. Each category becomes one "Name{ ... }" segment, and segments
        /// are joined with a period and two spaces.
        /// </summary>
        public string StrCondiciones
        {
            get
            {
                if (!actualizarCondiciones)
                {
                    return _Strcondiciones;
                }

                // The flag is cleared before building, so the text stays frozen until the next
                // UpdateCondiciones call, even if CondicionPromoResults is replaced.
                actualizarCondiciones = false;

                _Strcondiciones = string.Empty;
                var hayEmpleados = false;
                var hayTarjetahabientes = false;
                var hayCumpleanosCli = false;

                var beneficios = new List<string>();
                var clientes = new List<string>();
                var gruposTer = new List<string>();
                var vendedores = new List<string>();
                var documentos = new List<string>();
                var gruposDocs = new List<string>();
                var formasPago = new List<string>();
                foreach (var item in CondicionPromoResults)
                {
                    // These three flags only record that at least one condition has them, so each
                    // matching segment appears once, however many conditions set it.
                    if (item.empleados)
                    {
                        hayEmpleados = true;
                    }

                    if (item.tarjetahabientes)
                    {
                        hayTarjetahabientes = true;
                    }

                    if (item.cumpleanoscli)
                    {
                        hayCumpleanosCli = true;
                    }

                    // A benefit value is added for every condition. So beneficios is non-empty,
                    // and the text non-empty, whenever the collection has any item.
                    beneficios.Add(item.vrveneficio.ToString());

                    // Values are collected per condition without de-duplication. Two conditions
                    // for the same customer list that customer twice.
                    if (!string.IsNullOrEmpty(item.clienteID))
                    {
                        clientes.Add(item.clienteID);
                    }

                    // The ID decides inclusion but the name is shown. string.Join renders a null
                    // name as an empty entry.
                    if (item.grupoterID != null)
                    {
                        gruposTer.Add(item.nomgrupoter);
                    }

                    if (!string.IsNullOrEmpty(item.vendedorID))
                    {
                        vendedores.Add(item.vendedorID);
                    }

                    if (!string.IsNullOrEmpty(item.tipodocID))
                    {
                        documentos.Add(item.tipodocID);
                    }

                    if (item.tipodocgrupoID != null)
                    {
                        gruposDocs.Add(item.nomtipodocgrupo);
                    }

                    if (item.fpagoID != null)
                    {
                        formasPago.Add(item.nomfpago);
                    }
                }

                if (beneficios.Any())
                {
                    // The separator goes in only when text already exists, so the result never
                    // starts with one. Two conditions with benefits 10 and 5, one flagged for
                    // employees, give "Beneficios{ 10,  5 }.  Empleados".
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Beneficios{ " + string.Join(",  ", beneficios) + " }";
                }

                if (hayEmpleados)
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Empleados";
                }

                if (hayTarjetahabientes)
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Tarjetahabientes";
                }

                if (hayCumpleanosCli)
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Clientes de cumpleaños";
                }

                if (clientes.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Clientes{ " + string.Join(",  ", clientes) + "  }";
                }

                if (gruposTer.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Grupo ter{  " + string.Join(",  ", gruposTer) + "  }";
                }

                if (vendedores.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Vendedores{  " + string.Join(",  ", vendedores) + "  }";
                }

                if (documentos.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Documentos{  " + string.Join(",  ", documentos) + "  }";
                }

                if (gruposDocs.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Grupos de docs{  " + string.Join(",  ", gruposDocs) + "  }";
                }

                if (formasPago.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }

                    _Strcondiciones += "Formas de pago{  " + string.Join(",  ", formasPago) + "  }";
                }

                // Since every condition adds a benefit, this fallback applies only when
                // CondicionPromoResults is empty. It then shows ConteoCondiciones, such as "3
                // condiciones" if the count is set but the list is not loaded.
                if (string.IsNullOrEmpty(_Strcondiciones))
                {
                    _Strcondiciones = $"{ConteoCondiciones} condiciones";
                }

                return _Strcondiciones;
            }
        }

        /// <summary>
        /// True at construction, so the first read of StrArtspromo builds the text.
        /// </summary>
        private bool actualizarArtspromo = true;
        private string _StrArtspromo = string.Empty;

        /// <summary>
        /// Marks only the article text stale. The conditions text keeps its cache.
        /// </summary>
        public void UpdateArtspromo()
        {
            actualizarArtspromo = true;
        }

        /// <summary>
        /// Same build-once pattern as StrCondiciones, over ArtsPromoResults, with seven categories
        /// in a fixed order from lines to price lists.
        /// </summary>
        public string StrArtspromo
        {
            get
            {
                if (!actualizarArtspromo)
                {
                    return _StrArtspromo;
                }

                // Cleared before building, so the cached text survives collection changes until
                // UpdateArtspromo or UpdateCondiciones runs.
                actualizarArtspromo = false;

                _StrArtspromo = string.Empty;
                var lineas = new List<string>();
                var grupos = new List<string>();
                var marcas = new List<string>();
                var articulos = new List<string>();
                var proveedores = new List<string>();
                var bodegas = new List<string>();
                var listprecios = new List<string>();

                foreach (var item in ArtsPromoResults)
                {
                    // As with the conditions, the ID decides inclusion and the display name is
                    // what gets listed.
                    if (item.lineaID != null)
                    {
                        lineas.Add(item.nomlinea);
                    }

                    if (item.grupoID != null)
                    {
                        grupos.Add(item.nomgrupo);
                    }

                    if (item.marcaID != null)
                    {
                        marcas.Add(item.nommarca);
                    }

                    // Articles and suppliers list their IDs, not names, and are skipped when empty
                    // as well as null.
                    if (!string.IsNullOrEmpty(item.articuloID))
                    {
                        articulos.Add(item.articuloID);
                    }

                    if (!string.IsNullOrEmpty(item.proveedorID))
                    {
                        proveedores.Add(item.proveedorID);
                    }

                    if (item.bodegaID != null)
                    {
                        bodegas.Add(item.nombodega);
                    }

                    if (item.listprecioID != null)
                    {
                        listprecios.Add(item.nomlistprecio);
                    }
                }

                if (lineas.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Lineas{  " + string.Join(",  ", lineas) + "  }";
                }

                if (grupos.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Grupos{  " + string.Join(",  ", grupos) + "  }";
                }

                if (marcas.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Marcas{  " + string.Join(",  ", marcas) + "  }";
                }

                if (articulos.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Artículos{  " + string.Join(",  ", articulos) + "  }";
                }

                if (proveedores.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Proveedores{  " + string.Join(",  ", proveedores) + "  }";
                }

                if (bodegas.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Bodegas{  " + string.Join(",  ", bodegas) + "  }";
                }

                if (listprecios.Any())
                {
                    if (!string.IsNullOrEmpty(_StrArtspromo))
                    {
                        _StrArtspromo += ".  ";
                    }

                    _StrArtspromo += "Listprecios{  " + string.Join(",  ", listprecios) + "  }";
                }

                // Unlike the conditions, an item with none of the seven fields set adds nothing.
                // This fallback can therefore show even when ArtsPromoResults has items, for
                // example "3 arts promos" from ConteoArtsPromo.
                if (string.IsNullOrEmpty(_StrArtspromo))
                {
                    _StrArtspromo = $"{ConteoArtsPromo} arts promos";
                }

                return _StrArtspromo;
            }
        }
    }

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
