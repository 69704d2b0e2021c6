/*
 * Holds one sales promotion: its schedule fields, its conditions and its product filters, and
 * turns the two lists into readable summaries. StrCondiciones and StrArtspromo each build their
 * string on first read. After that they return the cached copy until UpdateCondiciones or
 * UpdateArtspromo raises the flag again, so callers must call those after changing the lists.
 * CondicionesOrdenadasXveneficio ranks conditions by benefit, TotalesCondi and TotalesArtp give
 * callers running totals per instance, and the Set methods record the chosen condition and benefit
 * value. No member here changes the lists themselves.
 */
using Fennetix.Common.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Entities.Mobile.Results.Sales.Promotions
{
    /// <summary>
    /// A promotion with its conditions and product filters. Its two summary strings are cached
    /// until UpdateCondiciones or UpdateArtspromo is called.
    /// </summary>
    public class PromocionResult : BindableBase
    {
        /// <summary>
        /// Every notice that passes through this override marks debeReconstruirCad after the base
        /// raises it. The auto-properties of this class raise no notice of their own, so the flag
        /// changes only when OnPropertyChanged is called from elsewhere.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propname = null)
        {
            base.OnPropertyChanged(propname);
            // Setting debeReconstruirCad has no effect on StrCondiciones or StrArtspromo. Those
            // use their own flags.
            debeReconstruirCad = true;
        }
        public int id { get; set; }
        public int grupopromoID { get; set; }

        /// <summary>
        /// Set independently of grupopromoID, and nothing here keeps the two in step, so a caller
        /// that changes one must update the other.
        /// </summary>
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

        public string hdesde { get; set; }

        public string hhasta { get; set; }

        public string codautoriza { get; set; }
        /// <summary>
        /// StrCondiciones and CondicionesOrdenadasXveneficio read this without a null check, so it
        /// must be assigned before either is used. Because the type is IEnumerable, a deferred
        /// query assigned here is re-run on every enumeration.
        /// </summary>
        public IEnumerable<CondicionPromoResult> CondicionPromoResults { get; set; }
        /// <summary>
        /// StrArtspromo reads this without a null check. Assigning a new sequence leaves the cached
        /// StrArtspromo text as it was until UpdateArtspromo is called.
        /// </summary>
        public IEnumerable<ArtsPromoResult> ArtsPromoResults { get; set; }


        List<string> _cads;
        /// <summary>
        /// Creates the list on first read so the property never returns null; dias below uses the
        /// same lazy pattern.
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
        List<string> _dias = null;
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

        /// <summary>
        /// Running totals keyed by condition or filter instance. Keys compare by reference, since
        /// neither class overrides equality.
        /// </summary>
        Dictionary<CondicionPromoResult, decimal> _TotalesCondi = null;
        /// <summary>
        /// Created on first read and handed out as the same mutable instance, so callers add and
        /// update totals directly. A condition reloaded as a new object gets its own entry even if
        /// its fields match the old one.
        /// </summary>
        public Dictionary<CondicionPromoResult, decimal> TotalesCondi
        {
            get
            {
                if (_TotalesCondi == null)
                {
                    _TotalesCondi = new Dictionary<CondicionPromoResult, decimal>();
                }
                return _TotalesCondi;
            }
        }
        Dictionary<ArtsPromoResult, decimal> _TotalesArtp = null;
        /// <summary>
        /// Same lazy, shared dictionary as TotalesCondi, keyed by filter row instance. Reading a
        /// missing key with the indexer throws KeyNotFoundException, so callers should use
        /// TryGetValue or ContainsKey.
        /// </summary>
        public Dictionary<ArtsPromoResult, decimal> TotalesArtp
        {
            get
            {
                if (_TotalesArtp == null)
                {
                    _TotalesArtp = new Dictionary<ArtsPromoResult, decimal>();
                }
                return _TotalesArtp;
            }
        }

        /// <summary>
        /// The benefit value and the chosen condition are stored only through the Set methods, so
        /// callers fix them after evaluation.
        /// </summary>
        decimal _vrveneficiondefinitivo;
        /// <summary>
        /// Reads zero until SetVrVeneficioDefinitivo is called; the getter does no calculation of
        /// its own.
        /// </summary>
        public decimal VrVeneficioDefinitivo
        {
            get
            {
                return _vrveneficiondefinitivo;
            }
        }

        /// <summary>
        /// Stores the value as given, with no range check and no change notice, so a bound view
        /// does not refresh from this call.
        /// </summary>
        public void SetVrVeneficioDefinitivo(decimal dato)
        {
            _vrveneficiondefinitivo = dato;
        }

        CondicionPromoResult _condicionDefinitiva;
        /// <summary>
        /// Null until SEtCondicionDefinitiva is called.
        /// </summary>
        public CondicionPromoResult CondicionDefinitiva
        {
            get
            {
                return _condicionDefinitiva;
            }
        }
        /// <summary>
        /// Keeps the reference passed in, and passing null clears the choice. No check is made that
        /// it belongs to CondicionPromoResults, and no change notice is raised.
        /// </summary>
        public void SEtCondicionDefinitiva(CondicionPromoResult dato)
        {
            _condicionDefinitiva = dato;
        }


        bool debeReconstruirCad;
        string cadrepresent;


        /// <summary>
        /// Starts true so the first read of StrCondiciones builds the summary instead of returning
        /// the empty initial value.
        /// </summary>
        bool actualizarCondiciones = true;
        string _Strcondiciones = string.Empty;
        /// <summary>
        /// Este debe llamarse cada que se actualicen las condiciones desde afuera
        /// </summary>
        public void UpdateCondiciones()
        {
            // Only raises the flag; the string is rebuilt on the next read of StrCondiciones, not
            // here.
            actualizarCondiciones = true;
        }
        /// <summary>
        /// Summarizes the conditions grouped by kind, with each group separated by ".  ". Values
        /// keep the order of the conditions and duplicates are not removed. CondicionPromoResults
        /// must not be null.
        /// </summary>
        public string StrCondiciones
        {
            get
            {
                if (!actualizarCondiciones)
                {
                    return _Strcondiciones;
                }
                // The flag is cleared before the loop. If the loop throws, for example on a null
                // CondicionPromoResults, every later read returns the empty string set below until
                // UpdateCondiciones is called.
                actualizarCondiciones = false;
                _Strcondiciones = string.Empty;
                // Each of these three flags becomes true if any one condition has the matching
                // option, and its label is then added once, however many conditions share it.
                bool empleados = false;
                bool tarjetahabientes = false;
                bool cumpleanos = false;
                List<string> vreneficios = new List<string>();
                List<string> clientes = new List<string>();
                List<string> grupoters = new List<string>();
                List<string> vendedores = new List<string>();
                List<string> documentos = new List<string>();
                List<string> tipodocsGrupos = new List<string>();
                List<string> fpagos = new List<string>();

                foreach (CondicionPromoResult c in CondicionPromoResults)
                {
                    if (c.empleados)
                    {
                        empleados = true;
                    }
                    if (c.tarjetahabientes)
                    {
                        tarjetahabientes = true;
                    }
                    if (c.cumpleanoscli)
                    {
                        cumpleanos = true;
                    }
                    // One benefit value is added per condition, so "Beneficios" appears whenever
                    // there is at least one condition.
                    vreneficios.Add(c.vrveneficio.ToString());

                    // Clients, sellers and document types are listed by raw ID. Third-party
                    // groups, document groups and payment forms are listed by a text field of
                    // their loaded lookup.
                    if (!string.IsNullOrEmpty(c.clienteID))
                    {
                        clientes.Add(c.clienteID);
                    }
                    // This checks the loaded lookup rather than the ID, so a set grupoterID
                    // without a loaded GrupoTerResult is left out of the summary.
                    if (c.GrupoTerResult != null)
                    {
                        grupoters.Add(c.GrupoTerResult.nombre);
                    }
                    if (!string.IsNullOrEmpty(c.vendedorID))
                    {
                        vendedores.Add(c.vendedorID);
                    }
                    if (!string.IsNullOrEmpty(c.tipodocID))
                    {
                        documentos.Add(c.tipodocID);
                    }
                    if (c.TipodocGrupoResult != null)
                    {
                        tipodocsGrupos.Add(c.TipodocGrupoResult.nombre);
                    }
                    if (c.FPagoResult != null)
                    {
                        fpagos.Add(c.FPagoResult.detalle);
                    }
                }
                // Group order comes from this sequence of checks, not from the order of the
                // conditions. Example: a condition with vrveneficio 5 and empleados set, followed
                // by one with vrveneficio 10 and clienteID C1, gives "Beneficios{ 5,  10 }.
                // Empleados.  Clientes{ C1  }". The separator check is false here because the
                // string was just emptied.
                if (vreneficios.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }
                    // Values come from decimal.ToString with the current culture and keep their
                    // stored scale. So 2.50 shows as 2.50, or as 2,50 under a comma-decimal
                    // culture, right beside the comma separator.
                    _Strcondiciones += "Beneficios{ " + string.Join(",  ", vreneficios) + " }";
                }
                if (empleados)
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }
                    _Strcondiciones += "Empleados";
                }
                if (tarjetahabientes)
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }
                    _Strcondiciones += "Tarjetahabientes";
                }
                if (cumpleanos)
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }
                    _Strcondiciones += "Clientes de cumpleaños";
                }

                // Padding inside the braces differs by group: one space on each side for
                // Beneficios, one before and two after for Clientes, and two on each side for the
                // rest. Code that parses this text must allow for that.
                if (clientes.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }
                    _Strcondiciones += "Clientes{ " + string.Join(",  ", clientes) + "  }";
                }
                if (grupoters.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }
                    _Strcondiciones += "Grupo ter{  " + string.Join(",  ", grupoters) + "  }";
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
                if (tipodocsGrupos.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }
                    _Strcondiciones += "Grupos de docs{  " + string.Join(",  ", tipodocsGrupos) + "  }";
                }
                if (fpagos.Any())
                {
                    if (!string.IsNullOrEmpty(_Strcondiciones))
                    {
                        _Strcondiciones += ".  ";
                    }
                    _Strcondiciones += "Formas de pago{  " + string.Join(",  ", fpagos) + "  }";
                }
                return _Strcondiciones;
            }
        }

        bool actualizarArtspromo = true;
        string _StrArtspromo = string.Empty;
        public void UpdateArtspromo()
        {
            actualizarArtspromo = true;
        }
        /// <summary>
        /// Summarizes the filter values by kind. Codes or names repeat once per filter row.
        /// ArtsPromoResults must not be null.
        /// </summary>
        public string StrArtspromo
        {
            get
            {
                if (!actualizarArtspromo)
                {
                    return _StrArtspromo;
                }
                // Cleared before the loop for the same reason as in StrCondiciones: a throw leaves
                // the empty string cached until UpdateArtspromo is called.
                actualizarArtspromo = false;
                _StrArtspromo = string.Empty;
                List<string> lineas = new List<string>();
                List<string> grupos = new List<string>();
                List<string> marcas = new List<string>();
                List<string> articulos = new List<string>();
                List<string> proveedores = new List<string>();
                List<string> bodegas = new List<string>();
                List<string> listprecios = new List<string>();
                // A single filter row can add to several groups when more than one of its lookups
                // or IDs is set.
                foreach (var item in this.ArtsPromoResults)
                {
                    if (item.LineaResult != null)
                    {
                        lineas.Add(item.LineaResult.nombre);
                    }
                    if (item.GrupoResult != null)
                    {
                        grupos.Add(item.GrupoResult.nombre);
                    }
                    if (item.MarcaResult != null)
                    {
                        marcas.Add(item.MarcaResult.nombre);
                    }
                    // Articles and suppliers are listed by ID; the other groups use the nombre of
                    // their loaded lookup.
                    if (!string.IsNullOrEmpty(item.articuloID))
                    {
                        articulos.Add(item.articuloID);
                    }
                    if (!string.IsNullOrEmpty(item.proveedorID))
                    {
                        proveedores.Add(item.proveedorID);
                    }
                    if (item.BodegaResult != null)
                    {
                        bodegas.Add(item.BodegaResult.nombre);
                    }
                    // This checks the loaded lookup rather than the ID, so a set listprecioID
                    // without a loaded ListprecioResult is left out of the summary.
                    if (item.ListprecioResult != null)
                    {
                        listprecios.Add(item.ListprecioResult.nombre);
                    }
                }
                // Groups follow this fixed order. Example: one row with LineaResult named L1 and
                // articuloID A9 gives "Lineas{  L1  }.  Artículos{  A9  }".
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
                return _StrArtspromo;
            }
        }

        /// <summary>
        /// Conditions with the requested excluir flag, highest vrveneficio first. Ties keep their
        /// source order because OrderByDescending is stable.
        /// </summary>
        public IEnumerable<CondicionPromoResult> CondicionesOrdenadasXveneficio(bool excluyentes)
        {

            // Where throws ArgumentNullException at once if CondicionPromoResults is null.
            // Otherwise the query is deferred and reflects the collection at the time it is
            // enumerated. Example: conditions (excluir false, 10), (true, 20), (false, 30) with
            // excluyentes false yield the 30 condition, then the 10 one.
            return this.CondicionPromoResults.Where(cp => cp.excluir == excluyentes).OrderByDescending(cp => cp.vrveneficio);
        }

        /// <summary>
        /// Always returns zero and ignores its arguments.
        /// </summary>
        public decimal VerificarLimites(decimal cant, string vendID)
        {
            return decimal.Zero;
        }
    }
}
