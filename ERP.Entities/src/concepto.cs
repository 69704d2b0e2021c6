/*
 * Describes an entity with scalar values, four related collections and four single references; two
 * of the references point to the cuenta type through different keys. Scalar setters store the
 * value and notify through BindableBase, navigation getters route through the Load extension with
 * the lazyLoader delegate, and navigation setters write only the field. The parameterless
 * constructor seeds the collections, and the delegate constructor chains to it before attaching
 * the loader. ToString builds a display label from the code, the detail and the first account key.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities
{
    public class concepto : BindableBase
    {
        private string _codigo;
        private string _cuentaID;
        private string _detalle;
        private string _tipo;
        private decimal? _valor;
        private byte[] _versionfila;
        private DateTime? _fupdate;
        private string _creadopor;
        private DateTime? _fcreo;
        private string _modifipor;
        private string _tareteID;
        private bool _usomovil;
        private int _empresaID;
        private string _cuenta2ID;
        private ICollection<documento_aux> _documento_aux;
        private ICollection<documento> _documentos;
        private ICollection<itcajamenor> _itcajamenores;
        private ICollection<tipodoc> _tipodocs;
        private cuenta _cuenta;
        private cuenta _cuenta2;
        private empresa _empresa;
        private tarete _tarete;

        public concepto(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Null when the parameterless constructor was used alone, and then passed to Load as such.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public string codigo { get => _codigo; set { _codigo = value; OnPropertyChanged(nameof(codigo)); } }
        public string cuentaID { get => _cuentaID; set { _cuentaID = value; OnPropertyChanged(nameof(cuentaID)); } }
        public string detalle { get => _detalle; set { _detalle = value; OnPropertyChanged(nameof(detalle)); } }
        public string tipo { get => _tipo; set { _tipo = value; OnPropertyChanged(nameof(tipo)); } }
        public decimal? valor { get => _valor; set { _valor = value; OnPropertyChanged(nameof(valor)); } }
        /// <summary>
        /// The setter stores only the array reference, so it notifies only when an array is
        /// assigned. Changing bytes inside the current array raises nothing.
        /// </summary>
        public byte[] versionfila { get => _versionfila; set { _versionfila = value; OnPropertyChanged(nameof(versionfila)); } }
        public DateTime? fupdate { get => _fupdate; set { _fupdate = value; OnPropertyChanged(nameof(fupdate)); } }
        public string creadopor { get => _creadopor; set { _creadopor = value; OnPropertyChanged(nameof(creadopor)); } }
        public DateTime? fcreo { get => _fcreo; set { _fcreo = value; OnPropertyChanged(nameof(fcreo)); } }
        public string modifipor { get => _modifipor; set { _modifipor = value; OnPropertyChanged(nameof(modifipor)); } }
        public string tareteID { get => _tareteID; set { _tareteID = value; OnPropertyChanged(nameof(tareteID)); } }
        public bool usomovil { get => _usomovil; set { _usomovil = value; OnPropertyChanged(nameof(usomovil)); } }
        public int empresaID { get => _empresaID; set { _empresaID = value; OnPropertyChanged(nameof(empresaID)); } }
        public string cuenta2ID { get => _cuenta2ID; set { _cuenta2ID = value; OnPropertyChanged(nameof(cuenta2ID)); } }

        public virtual ICollection<documento_aux> documento_aux
        {
            get => LazyLoader.Load(this, ref _documento_aux);
            set => _documento_aux = value;
        }

        public virtual ICollection<documento> documentos
        {
            get => LazyLoader.Load(this, ref _documentos);
            set => _documentos = value;
        }

        public virtual ICollection<itcajamenor> itcajamenores
        {
            get => LazyLoader.Load(this, ref _itcajamenores);
            set => _itcajamenores = value;
        }

        public virtual ICollection<tipodoc> tipodocs
        {
            get => LazyLoader.Load(this, ref _tipodocs);
            set => _tipodocs = value;
        }

        /// <summary>
        /// cuenta and cuenta2 share the cuenta type and both match on codigo. Each reads its own
        /// field and key: cuentaID for this one and cuenta2ID for the next.
        /// </summary>
        public virtual cuenta cuenta
        {
            get => LazyLoader.Load(this, ref _cuenta, _cuenta?.codigo, cuentaID);
            set => _cuenta = value;
        }

        public virtual cuenta cuenta2
        {
            get => LazyLoader.Load(this, ref _cuenta2, _cuenta2?.codigo, cuenta2ID);
            set => _cuenta2 = value;
        }

        public virtual empresa empresa
        {
            get => LazyLoader.Load(this, ref _empresa, _empresa?.id, empresaID);
            set => _empresa = value;
        }

        public virtual tarete tarete
        {
            get => LazyLoader.Load(this, ref _tarete, _tarete?.codigo, tareteID);
            set => _tarete = value;
        }

        /// <summary>
        /// Seeds only the four collections; the single references stay null until they are loaded
        /// or assigned. The order of these assignments does not matter, since each writes only its
        /// own field.
        /// </summary>
        public concepto()
        {
            documentos = new HashSet<documento>();
            documento_aux = new HashSet<documento_aux>();
            itcajamenores = new HashSet<itcajamenor>();
            tipodocs = new HashSet<tipodoc>();
        }

        /// <summary>
        /// Formats codigo, detalle and cuentaID with two spaces before the parenthesis, so codigo
        /// "C1", detalle "Abc" and cuentaID "200" give "C1 - Abc  (200)". cuenta2ID is not
        /// included.
        /// </summary>
        public override string ToString()
        {
            return $"{codigo} - {detalle}  ({cuentaID})";
        }
    }
}
