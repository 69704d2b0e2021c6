/*
 * Holds one itnomi row as bindable properties on BindableBase. Each scalar setter stores its value
 * and then raises OnPropertyChanged with the property name. Each reference to a related entity is
 * read through the private LazyLoader delegate. Most reference getters first pass the cached
 * entity's key and the matching foreign key to ShoudLoadNavigationProperty, and call
 * LazyLoader.Load only when it returns true; itnomis and itnomiresolformula go through Load on
 * every read. The one-argument constructor first runs the parameterless one, so the itnomis
 * collection already exists when the loader is stored.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Links to other itnomi rows in two ways: a single itnomipadre reached through itnomipadreID,
    /// and the itnomis collection.
    /// </summary>
    public class itnomi : BindableBase
    {
        /// <summary>
        /// Long key; the itnomipadre getter compares a cached parent's id with the
        /// Nullable&lt;long&gt; itnomipadreID, so both sides of that check are long.
        /// </summary>
        private long _id;
    
        /// <summary>
        /// Key for the documento navigation; the nullable _docrelaID below keys a second reference
        /// of the same documento type, docrela.
        /// </summary>
        private int _documentID;
    
        /// <summary>
        /// Non-nullable key for contrato, so the contrato load check always receives a number,
        /// which is 0 until one is assigned.
        /// </summary>
        private int _contratoID;
    
        /// <summary>
        /// String key that the conceptonomina getter compares with the cached entity's codigo
        /// rather than with an id.
        /// </summary>
        private string _conceptoID;
    
        private bool _esnovedad;
    
        /// <summary>
        /// valor is a plain decimal and reads 0 until set, while _base, _dias and _horas are
        /// nullable and read null until set.
        /// </summary>
        private decimal _valor;
    
        private Nullable<decimal> _base;
    
        private Nullable<decimal> _dias;
    
        private Nullable<decimal> _horas;
    
        private string _cuota;
    
        /// <summary>
        /// String key behind the tercero navigation; no field named terceroID exists in this class.
        /// </summary>
        private string _tercerofondoID;
    
        private Nullable<int> _docrelaID;
    
        private string _grupo;
    
        private Nullable<System.DateTime> _fecharetiro;
    
        private Nullable<System.DateTime> _fechaininov;
    
        private Nullable<System.DateTime> _fechafinnov;
    
        private Nullable<decimal> _porcen;
    
        private decimal _canthoraslab;
    
        private decimal _cantdiaslab;
    
        /// <summary>
        /// String key compared with the cached nomina's codigo.
        /// </summary>
        private string _nominaID;
    
        /// <summary>
        /// Keys the conceptonov navigation, not an entity named novedad.
        /// </summary>
        private Nullable<int> _novedadID;
    
        private string _cuentaID;
    
        private Nullable<decimal> _diasprov;
    
        private int _empresaID;
    
        private string _ncuota;
    
        private bool _solotiempo;
    
        private decimal _salariobasico;
    
        /// <summary>
        /// Nullable, so a row with no parent passes null as the foreign key to the itnomipadre load
        /// check.
        /// </summary>
        private Nullable<long> _itnomipadreID;
    
        private decimal _horasfiscal;
    
        private decimal _diasfiscal;
    
        private int _cada;
    
        private string _nota;
    
        private Nullable<int> _conceptofijoID;
    
        /// <summary>
        /// These four decimals are stored as given; this class derives none of them from the others
        /// or from horas and dias.
        /// </summary>
        private decimal _horasturnolaboral;
    
        private decimal _horasmeslaboral;
    
        private decimal _diasmeslaboral;

        private decimal _horasturnolaboralapagar;

        /// <summary>
        /// Set to an empty HashSet by the parameterless constructor, so it is non-null from
        /// construction until something is assigned through the setter.
        /// </summary>
        private ICollection<itnomi> _itnomis;

        /// <summary>
        /// Cached related entities. Each stays null until a getter loads it or a setter assigns it,
        /// and each setter writes only its own field.
        /// </summary>
        private itnomiresolformula _itnomiresolformula;

        private conceptofijo _conceptofijo;

        private conceptonomina _conceptonomina;

        private conceptonov _conceptonov;

        private contrato _contrato;

        private documento _docrela;

        private documento _documento;

        private empresa _empresa;

        private itnomi _itnomipadre;

        private nomina _nomina;

        private tercero _tercero;

        /// <summary>
        /// Chains to the parameterless constructor first, so itnomis is already an empty set when
        /// the loader is stored for the navigation getters.
        /// </summary>
        public itnomi(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Private and assigned only by the constructor above; an instance built with new itnomi()
        /// keeps it null.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public long id
        {
            get
            {
                return _id;
            }
            set
            {
                // Stores first and notifies second, so a handler that reads id back sees the new
                // value. Old and new values are not compared, so assigning the same value again
                // still raises the event.
                _id = value;
                OnPropertyChanged("id");
            }
        }

        public int documentID
        {
            get
            {
                return _documentID;
            }
            set
            {
                _documentID = value;
                OnPropertyChanged("documentID");
            }
        }

        public int contratoID
        {
            get
            {
                return _contratoID;
            }
            set
            {
                _contratoID = value;
                OnPropertyChanged("contratoID");
            }
        }

        public string conceptoID
        {
            get
            {
                return _conceptoID;
            }
            set
            {
                _conceptoID = value;
                OnPropertyChanged("conceptoID");
            }
        }

        public bool esnovedad
        {
            get
            {
                return _esnovedad;
            }
            set
            {
                _esnovedad = value;
                OnPropertyChanged("esnovedad");
            }
        }

        public decimal valor
        {
            get
            {
                return _valor;
            }
            set
            {
                _valor = value;
                OnPropertyChanged("valor");
            }
        }

        public Nullable<decimal> @base
        {
            get
            {
                return _base;
            }
            set
            {
                _base = value;
                OnPropertyChanged("base");
            }
        }

        public Nullable<decimal> dias
        {
            get
            {
                return _dias;
            }
            set
            {
                _dias = value;
                OnPropertyChanged("dias");
            }
        }

        public Nullable<decimal> horas
        {
            get
            {
                return _horas;
            }
            set
            {
                _horas = value;
                OnPropertyChanged("horas");
            }
        }

        public string cuota
        {
            get
            {
                return _cuota;
            }
            set
            {
                _cuota = value;
                OnPropertyChanged("cuota");
            }
        }

        public string tercerofondoID
        {
            get
            {
                return _tercerofondoID;
            }
            set
            {
                _tercerofondoID = value;
                OnPropertyChanged("tercerofondoID");
            }
        }

        public Nullable<int> docrelaID
        {
            get
            {
                return _docrelaID;
            }
            set
            {
                _docrelaID = value;
                OnPropertyChanged("docrelaID");
            }
        }

        public string grupo
        {
            get
            {
                return _grupo;
            }
            set
            {
                _grupo = value;
                OnPropertyChanged("grupo");
            }
        }

        public Nullable<System.DateTime> fecharetiro
        {
            get
            {
                return _fecharetiro;
            }
            set
            {
                _fecharetiro = value;
                OnPropertyChanged("fecharetiro");
            }
        }

        /// <summary>
        /// fechaininov and fechafinnov are stored independently; this class keeps no order between
        /// them.
        /// </summary>
        public Nullable<System.DateTime> fechaininov
        {
            get
            {
                return _fechaininov;
            }
            set
            {
                _fechaininov = value;
                OnPropertyChanged("fechaininov");
            }
        }

        public Nullable<System.DateTime> fechafinnov
        {
            get
            {
                return _fechafinnov;
            }
            set
            {
                _fechafinnov = value;
                OnPropertyChanged("fechafinnov");
            }
        }

        public Nullable<decimal> porcen
        {
            get
            {
                return _porcen;
            }
            set
            {
                _porcen = value;
                OnPropertyChanged("porcen");
            }
        }

        public decimal canthoraslab
        {
            get
            {
                return _canthoraslab;
            }
            set
            {
                _canthoraslab = value;
                OnPropertyChanged("canthoraslab");
            }
        }

        public decimal cantdiaslab
        {
            get
            {
                return _cantdiaslab;
            }
            set
            {
                _cantdiaslab = value;
                OnPropertyChanged("cantdiaslab");
            }
        }

        public string nominaID
        {
            get
            {
                return _nominaID;
            }
            set
            {
                _nominaID = value;
                OnPropertyChanged("nominaID");
            }
        }

        public Nullable<int> novedadID
        {
            get
            {
                return _novedadID;
            }
            set
            {
                _novedadID = value;
                OnPropertyChanged("novedadID");
            }
        }

        public string cuentaID
        {
            get
            {
                return _cuentaID;
            }
            set
            {
                _cuentaID = value;
                OnPropertyChanged("cuentaID");
            }
        }

        public Nullable<decimal> diasprov
        {
            get
            {
                return _diasprov;
            }
            set
            {
                _diasprov = value;
                OnPropertyChanged("diasprov");
            }
        }

        public int empresaID
        {
            get
            {
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        public string ncuota
        {
            get
            {
                return _ncuota;
            }
            set
            {
                _ncuota = value;
                OnPropertyChanged("ncuota");
            }
        }

        public bool solotiempo
        {
            get
            {
                return _solotiempo;
            }
            set
            {
                _solotiempo = value;
                OnPropertyChanged("solotiempo");
            }
        }

        public decimal salariobasico
        {
            get
            {
                return _salariobasico;
            }
            set
            {
                _salariobasico = value;
                OnPropertyChanged("salariobasico");
            }
        }

        public Nullable<long> itnomipadreID
        {
            get
            {
                return _itnomipadreID;
            }
            set
            {
                _itnomipadreID = value;
                OnPropertyChanged("itnomipadreID");
            }
        }

        public decimal horasfiscal
        {
            get
            {
                return _horasfiscal;
            }
            set
            {
                _horasfiscal = value;
                OnPropertyChanged("horasfiscal");
            }
        }

        public decimal diasfiscal
        {
            get
            {
                return _diasfiscal;
            }
            set
            {
                _diasfiscal = value;
                OnPropertyChanged("diasfiscal");
            }
        }

        public int cada
        {
            get
            {
                return _cada;
            }
            set
            {
                _cada = value;
                OnPropertyChanged("cada");
            }
        }

        public string nota
        {
            get
            {
                return _nota;
            }
            set
            {
                _nota = value;
                OnPropertyChanged("nota");
            }
        }

        public Nullable<int> conceptofijoID
        {
            get
            {
                return _conceptofijoID;
            }
            set
            {
                _conceptofijoID = value;
                OnPropertyChanged("conceptofijoID");
            }
        }

        public decimal horasturnolaboral
        {
            get
            {
                return _horasturnolaboral;
            }
            set
            {
                _horasturnolaboral = value;
                OnPropertyChanged("horasturnolaboral");
            }
        }

        public decimal horasmeslaboral
        {
            get
            {
                return _horasmeslaboral;
            }
            set
            {
                _horasmeslaboral = value;
                OnPropertyChanged("horasmeslaboral");
            }
        }

        public decimal diasmeslaboral
        {
            get
            {
                return _diasmeslaboral;
            }
            set
            {
                _diasmeslaboral = value;
                OnPropertyChanged("diasmeslaboral");
            }
        }
        /// <summary>
        /// Cantidad de horas en jornada laboral en las que ha trabajado realmente y debería cobrar
        /// </summary>
        public decimal horasturnolaboralapagar
        {
            get
            {
                return _horasturnolaboralapagar;
            }
            set
            {
                _horasturnolaboralapagar = value;
                OnPropertyChanged("horasturnolaboralapagar");
            }
        }
    
        /// <summary>
        /// Unlike the single references below, this getter skips ShoudLoadNavigationProperty and
        /// calls LazyLoader.Load on every read. It passes the field by reference so Load can fill
        /// or reuse it; the setter only replaces the field.
        /// </summary>
        public virtual ICollection<itnomi> itnomis
        {
             get => LazyLoader.Load(this, ref _itnomis, "itnomis");
             set => _itnomis = value;
        }
    
        /// <summary>
        /// Loaded the same way as itnomis, with no key check, because this class holds no foreign
        /// key for it; itnomiresolformula's own itnomi getter compares its id with this row's id.
        /// </summary>
        public virtual itnomiresolformula itnomiresolformula
        {
             get => LazyLoader.Load(this, ref _itnomiresolformula, "itnomiresolformula");
             set => _itnomiresolformula = value;
        }
    
        public virtual conceptofijo conceptofijo
        {
            // This pattern is shared by every single reference below. The cached entity's key, or
            // null through ?. when nothing is cached, goes with the foreign key into
            // ShoudLoadNavigationProperty. Only a true result calls LazyLoader.Load, with the
            // field by reference and the navigation's name; otherwise the cached value, possibly
            // null, is returned. For example, with nothing cached and conceptofijoID = 5, the
            // check gets (null, 5).
            get
            {
                if (ShoudLoadNavigationProperty(_conceptofijo?.id, conceptofijoID))
                    return LazyLoader.Load(this, ref _conceptofijo, "conceptofijo");
                return _conceptofijo;
            }
            // Assigning only replaces the cached entity: it raises no notification and leaves
            // conceptofijoID unchanged, so a later read compares the new entity's id with the old
            // key.
            set => _conceptofijo = value;
        }
    
        public virtual conceptonomina conceptonomina
        {
            get
            {
                // Compares codigo with the string conceptoID, so both arguments to the check are
                // strings, and a null conceptoID reaches it as null.
                if (ShoudLoadNavigationProperty(_conceptonomina?.codigo, conceptoID))
                    return LazyLoader.Load(this, ref _conceptonomina, "conceptonomina");
                return _conceptonomina;
            }
            set => _conceptonomina = value;
        }
    
        public virtual conceptonov conceptonov
        {
            get
            {
                // The key passed here is novedadID.
                if (ShoudLoadNavigationProperty(_conceptonov?.id, novedadID))
                    return LazyLoader.Load(this, ref _conceptonov, "conceptonov");
                return _conceptonov;
            }
            set => _conceptonov = value;
        }
    
        public virtual contrato contrato
        {
            get
            {
                // contratoID is a non-nullable int, so this check always gets a number.
                if (ShoudLoadNavigationProperty(_contrato?.id, contratoID))
                    return LazyLoader.Load(this, ref _contrato, "contrato");
                return _contrato;
            }
            set => _contrato = value;
        }
    
        public virtual documento docrela
        {
            get
            {
                // Same documento type as the documento navigation below, but loaded under the name
                // "docrela" and keyed by the nullable docrelaID, so a row with no related document
                // passes null as the key.
                if (ShoudLoadNavigationProperty(_docrela?.id, docrelaID))
                    return LazyLoader.Load(this, ref _docrela, "docrela");
                return _docrela;
            }
            set => _docrela = value;
        }
    
        public virtual documento documento
        {
            get
            {
                if (ShoudLoadNavigationProperty(_documento?.id, documentID))
                    return LazyLoader.Load(this, ref _documento, "documento");
                return _documento;
            }
            set => _documento = value;
        }
    
        public virtual empresa empresa
        {
            get
            {
                if (ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return LazyLoader.Load(this, ref _empresa, "empresa");
                return _empresa;
            }
            set => _empresa = value;
        }
    
        public virtual itnomi itnomipadre
        {
            get
            {
                // Self-reference to another itnomi. The loaded parent has its own itnomipadre
                // getter, so each level up the chain is resolved only when that level's getter is
                // read.
                if (ShoudLoadNavigationProperty(_itnomipadre?.id, itnomipadreID))
                    return LazyLoader.Load(this, ref _itnomipadre, "itnomipadre");
                return _itnomipadre;
            }
            set => _itnomipadre = value;
        }
    
        public virtual nomina nomina
        {
            get
            {
                // Compares the cached nomina's codigo with the string nominaID.
                if (ShoudLoadNavigationProperty(_nomina?.codigo, nominaID))
                    return LazyLoader.Load(this, ref _nomina, "nomina");
                return _nomina;
            }
            set => _nomina = value;
        }
    
        public virtual tercero tercero
        {
            get
            {
                // Loaded under the name "tercero" but keyed by tercerofondoID.
                if (ShoudLoadNavigationProperty(_tercero?.id, tercerofondoID))
                    return LazyLoader.Load(this, ref _tercero, "tercero");
                return _tercero;
            }
            set => _tercero = value;
        }

        /// <summary>
        /// Goes through the itnomis setter, which touches only the field, so this works before any
        /// loader exists; no other field is initialised here.
        /// </summary>
        public itnomi()
        {
            this.itnomis = new HashSet<itnomi>();
        }
    
    	/// <summary>
    	/// OriginalID and calculado are auto-properties, so unlike every other scalar property in
    	/// this class, changing them raises no OnPropertyChanged.
    	/// </summary>
    	public long OriginalID { get; set; }
    	public bool calculado { get; set; }
    }
}
