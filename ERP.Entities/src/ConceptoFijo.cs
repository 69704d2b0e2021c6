/*
 * Holds one record of scalar values plus links to related entities, and raises a change
 * notification through BindableBase from each scalar setter. Each navigation getter goes through
 * the Load extension with the lazyLoader delegate and passes its own backing field by reference.
 * Single references also pass the cached entity's key and the matching foreign-key property of
 * this class. The parameterless constructor creates the itnomis set, and the delegate constructor
 * chains to it before storing the loader.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class conceptofijo : BindableBase
    {
        private int _id;
        private bool _general;
        private bool _liquidar;
        private string _tipo;
        private string _conceptonominaID;
        private decimal _valorfijo;
        private int _cada;
        private string _nominaID;
        private int? _contratoID;
        private int? _periodonomiID;
        private DateTime? _fechadesde;
        private DateTime? _fechahasta;
        private int _cuotas;
        private int _empresaID;
        private decimal _valorcredito;
        private string _nota;
        private ICollection<itnomi> _itnomis;
        private conceptonomina _conceptonomina;
        private contrato _contrato;
        private empresa _empresa;
        private nomina _nomina;
        private periodonomi _periodonomi;

        /// <summary>
        /// Chains to the parameterless constructor before storing the delegate. The itnomis set
        /// therefore already exists when the loader is attached, and that assignment writes
        /// straight to the field without calling Load.
        /// </summary>
        public conceptofijo(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Stays null for instances built with the parameterless constructor. Load is an extension
        /// method, so calling it on a null delegate does not throw at the call site itself.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// Every scalar setter raises the notification unconditionally, even when the new value
        /// equals the old one, so bound views refresh on each assignment.
        /// </summary>
        public int id { get => _id; set { _id = value; OnPropertyChanged(nameof(id)); } }
        public bool general { get => _general; set { _general = value; OnPropertyChanged(nameof(general)); } }
        public bool liquidar { get => _liquidar; set { _liquidar = value; OnPropertyChanged(nameof(liquidar)); } }
        public string tipo { get => _tipo; set { _tipo = value; OnPropertyChanged(nameof(tipo)); } }
        public string conceptonominaID { get => _conceptonominaID; set { _conceptonominaID = value; OnPropertyChanged(nameof(conceptonominaID)); } }
        public decimal valorfijo { get => _valorfijo; set { _valorfijo = value; OnPropertyChanged(nameof(valorfijo)); } }
        public int cada { get => _cada; set { _cada = value; OnPropertyChanged(nameof(cada)); } }
        public string nominaID { get => _nominaID; set { _nominaID = value; OnPropertyChanged(nameof(nominaID)); } }
        public int? contratoID { get => _contratoID; set { _contratoID = value; OnPropertyChanged(nameof(contratoID)); } }
        public int? periodonomiID { get => _periodonomiID; set { _periodonomiID = value; OnPropertyChanged(nameof(periodonomiID)); } }
        public DateTime? fechadesde { get => _fechadesde; set { _fechadesde = value; OnPropertyChanged(nameof(fechadesde)); } }
        public DateTime? fechahasta { get => _fechahasta; set { _fechahasta = value; OnPropertyChanged(nameof(fechahasta)); } }
        public int cuotas { get => _cuotas; set { _cuotas = value; OnPropertyChanged(nameof(cuotas)); } }
        public int empresaID { get => _empresaID; set { _empresaID = value; OnPropertyChanged(nameof(empresaID)); } }
        public decimal valorcredito { get => _valorcredito; set { _valorcredito = value; OnPropertyChanged(nameof(valorcredito)); } }
        public string nota { get => _nota; set { _nota = value; OnPropertyChanged(nameof(nota)); } }

        public virtual ICollection<itnomi> itnomis
        {
            get => LazyLoader.Load(this, ref _itnomis);
            set => _itnomis = value;
        }

        public virtual conceptonomina conceptonomina
        {
            // The key here is the string conceptonominaID, paired with the cached entity's codigo
            // rather than an id; nomina below uses codigo the same way.
            get => LazyLoader.Load(this, ref _conceptonomina, _conceptonomina?.codigo, conceptonominaID);
            set => _conceptonomina = value;
        }

        public virtual contrato contrato
        {
            // contratoID and periodonomiID are nullable, so these references can have a null key,
            // while empresaID is a plain int that defaults to 0.
            get => LazyLoader.Load(this, ref _contrato, _contrato?.id, contratoID);
            set => _contrato = value;
        }

        public virtual empresa empresa
        {
            get => LazyLoader.Load(this, ref _empresa, _empresa?.id, empresaID);
            set => _empresa = value;
        }

        public virtual nomina nomina
        {
            get => LazyLoader.Load(this, ref _nomina, _nomina?.codigo, nominaID);
            set => _nomina = value;
        }

        public virtual periodonomi periodonomi
        {
            get => LazyLoader.Load(this, ref _periodonomi, _periodonomi?.id, periodonomiID);
            set => _periodonomi = value;
        }

        public conceptofijo()
        {
            itnomis = new HashSet<itnomi>();
        }

        /// <summary>
        /// Returns only the id, so id 42 yields "42" and a new instance whose id was never set
        /// yields "0".
        /// </summary>
        public override string ToString()
        {
            return id.ToString();
        }
    }
}
