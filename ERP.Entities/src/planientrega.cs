/*
 * Holds one planientrega row: scalar fields whose setters store and then notify, three child
 * collections and five single references. The parameterless constructor gives documentos,
 * flujodocs and planientregadts empty HashSets; the delegate-taking constructor runs it and then
 * stores LazyLoader. Collection getters pass their field to LazyLoader.Load on every read. Each
 * reference getter first hands ShoudLoadNavigationProperty the cached entity's key and the
 * matching foreign key: ciudad uses codigo with ciudadorigenID, the two tercero references use id
 * with the string keys auxalmacenID and transportaID, and vehiculo and empresa use id with their
 * integer keys.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    /// <summary>
    /// Change notification comes from BindableBase; no setter skips an unchanged value.
    /// </summary>
    public class planientrega : BindableBase
    {
        private int _id;
        private string _tipo;
        /// <summary>
        /// fecha is not nullable and defaults to DateTime.MinValue, while fechalegaliza,
        /// fechacreacion and fechamodifi are nullable and stay null until set.
        /// </summary>
        private System.DateTime _fecha;
        private System.DateTime? _fechalegaliza;
        /// <summary>
        /// Integer key that the vehiculo getter checks against _vehiculo's id.
        /// </summary>
        private int _vehiculoID;
        /// <summary>
        /// transportaID and auxalmacenID are strings, and each feeds the check of its own tercero
        /// navigation.
        /// </summary>
        private string _transportaID;
        private string _auxalmacenID;
        /// <summary>
        /// numfacturas, ncajastotal, vrtotalfacturas and pesofacturas are stored as given. Nothing
        /// in this class recomputes them from documentos or planientregadts, so they change only
        /// when assigned.
        /// </summary>
        private int _numfacturas;
        private int _ncajastotal;
        private decimal _vrtotalfacturas;
        private decimal _pesofacturas;
        /// <summary>
        /// Free-form string; the class applies no set of allowed values.
        /// </summary>
        private string _estado;
        private string _numexterno;
        private string _creadopor;
        private System.DateTime? _fechacreacion;
        private string _modifipor;
        private System.DateTime? _fechamodifi;
        private int _empresaID;
        /// <summary>
        /// Three independent flags; nothing here limits how many of them are set.
        /// </summary>
        private bool _usaserviciopaqueteo;
        private bool _usaserviciomensajeria;
        private bool _usaserviciovalores;
        /// <summary>
        /// Key behind the ciudad navigation, compared with the cached ciudad's codigo.
        /// </summary>
        private string _ciudadorigenID;
        /// <summary>
        /// No navigation property reads this string, so it is only stored and reported.
        /// </summary>
        private string _ciudaddestinoIds;

        /// <summary>
        /// Backing fields for the three collections; the parameterless constructor gives each an
        /// empty HashSet.
        /// </summary>
        private System.Collections.Generic.ICollection<documento> _documentos;
        private System.Collections.Generic.ICollection<flujodoc> _flujodocs;
        private System.Collections.Generic.ICollection<planientregadt> _planientregadts;
        /// <summary>
        /// A single ciudad reference, tied only to ciudadorigenID.
        /// </summary>
        private ciudad _ciudad;
        private empresa _empresa;
        /// <summary>
        /// Two references of the same type, tercero, kept in separate fields with separate keys.
        /// </summary>
        private tercero _auxalmacen;
        private tercero _transportador;
        private vehiculo _vehiculo;

        /// <summary>
        /// Runs this() first, so the three collections exist before the loader is stored.
        /// </summary>
        public planientrega(System.Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private System.Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get => _id;
            set
            {
                _id = value;
                this.OnPropertyChanged("id");
            }
        }

        public string tipo
        {
            get => _tipo;
            set
            {
                _tipo = value;
                this.OnPropertyChanged("tipo");
            }
        }

        public System.DateTime fecha
        {
            get => _fecha;
            set
            {
                _fecha = value;
                this.OnPropertyChanged("fecha");
            }
        }

        public System.DateTime? fechalegaliza
        {
            get => _fechalegaliza;
            set
            {
                _fechalegaliza = value;
                this.OnPropertyChanged("fechalegaliza");
            }
        }

        public int vehiculoID
        {
            get => _vehiculoID;
            set
            {
                _vehiculoID = value;
                this.OnPropertyChanged("vehiculoID");
            }
        }

        public string transportaID
        {
            get => _transportaID;
            set
            {
                _transportaID = value;
                this.OnPropertyChanged("transportaID");
            }
        }

        public string auxalmacenID
        {
            get => _auxalmacenID;
            set
            {
                _auxalmacenID = value;
                this.OnPropertyChanged("auxalmacenID");
            }
        }

        public int numfacturas
        {
            get => _numfacturas;
            set
            {
                _numfacturas = value;
                this.OnPropertyChanged("numfacturas");
            }
        }

        public int ncajastotal
        {
            get => _ncajastotal;
            set
            {
                _ncajastotal = value;
                this.OnPropertyChanged("ncajastotal");
            }
        }

        public decimal vrtotalfacturas
        {
            get => _vrtotalfacturas;
            set
            {
                _vrtotalfacturas = value;
                this.OnPropertyChanged("vrtotalfacturas");
            }
        }

        public decimal pesofacturas
        {
            get => _pesofacturas;
            set
            {
                _pesofacturas = value;
                this.OnPropertyChanged("pesofacturas");
            }
        }

        public string estado
        {
            get => _estado;
            set
            {
                _estado = value;
                this.OnPropertyChanged("estado");
            }
        }

        public string numexterno
        {
            get => _numexterno;
            set
            {
                _numexterno = value;
                this.OnPropertyChanged("numexterno");
            }
        }

        public string creadopor
        {
            get => _creadopor;
            set
            {
                _creadopor = value;
                this.OnPropertyChanged("creadopor");
            }
        }

        public System.DateTime? fechacreacion
        {
            get => _fechacreacion;
            set
            {
                _fechacreacion = value;
                this.OnPropertyChanged("fechacreacion");
            }
        }

        public string modifipor
        {
            get => _modifipor;
            set
            {
                _modifipor = value;
                this.OnPropertyChanged("modifipor");
            }
        }

        public System.DateTime? fechamodifi
        {
            get => _fechamodifi;
            set
            {
                _fechamodifi = value;
                this.OnPropertyChanged("fechamodifi");
            }
        }

        public int empresaID
        {
            get => _empresaID;
            set
            {
                _empresaID = value;
                this.OnPropertyChanged("empresaID");
            }
        }

        public bool usaserviciopaqueteo
        {
            get => _usaserviciopaqueteo;
            set
            {
                _usaserviciopaqueteo = value;
                this.OnPropertyChanged("usaserviciopaqueteo");
            }
        }

        public bool usaserviciomensajeria
        {
            get => _usaserviciomensajeria;
            set
            {
                _usaserviciomensajeria = value;
                this.OnPropertyChanged("usaserviciomensajeria");
            }
        }

        public bool usaserviciovalores
        {
            get => _usaserviciovalores;
            set
            {
                _usaserviciovalores = value;
                this.OnPropertyChanged("usaserviciovalores");
            }
        }

        public string ciudadorigenID
        {
            get => _ciudadorigenID;
            set
            {
                _ciudadorigenID = value;
                this.OnPropertyChanged("ciudadorigenID");
            }
        }

        public string ciudaddestinoIds
        {
            get => _ciudaddestinoIds;
            set
            {
                _ciudaddestinoIds = value;
                this.OnPropertyChanged("ciudaddestinoIds");
            }
        }

        public virtual System.Collections.Generic.ICollection<documento> documentos
        {
            // documentos, flujodocs and planientregadts all load without a check: each read passes
            // the field by reference to LazyLoader.Load and returns its result.
            get => LazyLoader.Load(this, ref _documentos);
            set => _documentos = value;
        }

        public virtual System.Collections.Generic.ICollection<flujodoc> flujodocs
        {
            get => LazyLoader.Load(this, ref _flujodocs);
            set => _flujodocs = value;
        }

        public virtual System.Collections.Generic.ICollection<planientregadt> planientregadts
        {
            get => LazyLoader.Load(this, ref _planientregadts);
            set => _planientregadts = value;
        }

        public virtual ciudad ciudad
        {
            get
            {
                // The check compares the cached ciudad's codigo, which is null when nothing is
                // cached, with ciudadorigenID; a true result refills _ciudad through
                // LazyLoader.Load.
                if (this.ShoudLoadNavigationProperty(_ciudad?.codigo, this.ciudadorigenID))
                {
                    return LazyLoader.Load(this, ref _ciudad);
                }
                return _ciudad;
            }
            set => _ciudad = value;
        }

        public virtual empresa empresa
        {
            get
            {
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            set => _empresa = value;
        }

        public virtual tercero auxalmacen
        {
            get
            {
                // Checks _auxalmacen's id against the string auxalmacenID. transportador below
                // does the same with transportaID, so each tercero reloads on its own key.
                if (this.ShoudLoadNavigationProperty(_auxalmacen?.id, this.auxalmacenID))
                {
                    return LazyLoader.Load(this, ref _auxalmacen);
                }
                return _auxalmacen;
            }
            set => _auxalmacen = value;
        }

        public virtual tercero transportador
        {
            get
            {
                if (this.ShoudLoadNavigationProperty(_transportador?.id, this.transportaID))
                {
                    return LazyLoader.Load(this, ref _transportador);
                }
                return _transportador;
            }
            set => _transportador = value;
        }

        public virtual vehiculo vehiculo
        {
            get
            {
                // An integer comparison of _vehiculo?.id, which is null when no vehiculo is
                // cached, against vehiculoID.
                if (this.ShoudLoadNavigationProperty(_vehiculo?.id, this.vehiculoID))
                {
                    return LazyLoader.Load(this, ref _vehiculo);
                }
                return _vehiculo;
            }
            // Plain assignment: vehiculoID is not changed and no notification is raised. This
            // holds for every navigation setter in the class.
            set => _vehiculo = value;
        }

        public planientrega()
        {
            // Uses the collection setters, which write the fields directly without touching
            // LazyLoader.
            this.documentos = new System.Collections.Generic.HashSet<documento>();
            this.flujodocs = new System.Collections.Generic.HashSet<flujodoc>();
            this.planientregadts = new System.Collections.Generic.HashSet<planientregadt>();
        }
    }
}
