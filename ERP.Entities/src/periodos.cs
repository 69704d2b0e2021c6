/*
 * Holds one periodos row as a change-notifying object: each scalar setter stores its value and
 * then raises OnPropertyChanged with the property's name, so bound views see every assignment. The
 * two navigation members read through a LazyLoader delegate supplied by the second constructor.
 * The parameterless constructor leaves that delegate unset and only gives empresas an empty
 * HashSet. The single empresa reference is reloaded only when ShoudLoadNavigationProperty, given
 * the cached empresa's id and empresaID, calls for it, while the empresas collection is passed to
 * LazyLoader.Load on every read.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    /// <summary>
    /// OnPropertyChanged is inherited from BindableBase, and no setter compares the old and new
    /// values, so assigning the same value twice raises two notifications.
    /// </summary>
    public class periodos : BindableBase
    {
        private int _id;
        private int _ano;
        private int _mes;
        private bool _cerrado;
        private bool _actualizad;
        private decimal _paag;
        private string _periodo;
        /// <summary>
        /// The setter keeps the array reference it is given without copying it, so later changes
        /// made to that array show through this property and raise no notification.
        /// </summary>
        private byte[] _versionfila;
        private string _creadopor;
        /// <summary>
        /// fcreo and fupdate are nullable and stay null until assigned; nothing in this class sets
        /// them.
        /// </summary>
        private System.DateTime? _fcreo;
        private string _modifipor;
        private System.DateTime? _fupdate;
        /// <summary>
        /// Passed with _empresa?.id to ShoudLoadNavigationProperty on every read of empresa, so the
        /// check sees its current value rather than the value it had when empresa was cached.
        /// </summary>
        private int _empresaID;
        private int _tipo;
        private bool _saldoactualizado;
        private bool _saldocuentaactualizado;
        private bool _saldoinventarioactualizado;
        private bool _saldodocumentoactualizado;
        private bool _escierre;
        private System.DateTime _fecha;

        /// <summary>
        /// Backing field for empresas. The parameterless constructor sets it to an empty HashSet,
        /// so it starts non-null on both construction paths.
        /// </summary>
        private System.Collections.Generic.ICollection<empresa> _empresas;
        private empresa _empresa;

        /// <summary>
        /// Chains to this() first, so the empty empresas set exists before LazyLoader is assigned;
        /// only objects built this way have a loader for the navigation getters to call.
        /// </summary>
        public periodos(System.Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        /// <summary>
        /// The delegate takes the entity and a string. It is private, so only the constructor above
        /// sets it, and it stays null on objects built with the parameterless constructor.
        /// </summary>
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

        public int ano
        {
            get => _ano;
            set
            {
                _ano = value;
                this.OnPropertyChanged("ano");
            }
        }

        public int mes
        {
            get => _mes;
            set
            {
                _mes = value;
                this.OnPropertyChanged("mes");
            }
        }

        public bool cerrado
        {
            get => _cerrado;
            set
            {
                _cerrado = value;
                this.OnPropertyChanged("cerrado");
            }
        }

        public bool actualizad
        {
            get => _actualizad;
            set
            {
                _actualizad = value;
                this.OnPropertyChanged("actualizad");
            }
        }

        public decimal paag
        {
            get => _paag;
            set
            {
                _paag = value;
                this.OnPropertyChanged("paag");
            }
        }

        public string periodo
        {
            get => _periodo;
            set
            {
                _periodo = value;
                this.OnPropertyChanged("periodo");
            }
        }

        public byte[] versionfila
        {
            get => _versionfila;
            set
            {
                _versionfila = value;
                this.OnPropertyChanged("versionfila");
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

        public System.DateTime? fcreo
        {
            get => _fcreo;
            set
            {
                _fcreo = value;
                this.OnPropertyChanged("fcreo");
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

        public System.DateTime? fupdate
        {
            get => _fupdate;
            set
            {
                _fupdate = value;
                this.OnPropertyChanged("fupdate");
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

        public int tipo
        {
            get => _tipo;
            set
            {
                _tipo = value;
                this.OnPropertyChanged("tipo");
            }
        }

        public bool saldoactualizado
        {
            get => _saldoactualizado;
            set
            {
                _saldoactualizado = value;
                this.OnPropertyChanged("saldoactualizado");
            }
        }

        public bool saldocuentaactualizado
        {
            get => _saldocuentaactualizado;
            set
            {
                _saldocuentaactualizado = value;
                this.OnPropertyChanged("saldocuentaactualizado");
            }
        }

        public bool saldoinventarioactualizado
        {
            get => _saldoinventarioactualizado;
            set
            {
                _saldoinventarioactualizado = value;
                this.OnPropertyChanged("saldoinventarioactualizado");
            }
        }

        public bool saldodocumentoactualizado
        {
            get => _saldodocumentoactualizado;
            set
            {
                _saldodocumentoactualizado = value;
                this.OnPropertyChanged("saldodocumentoactualizado");
            }
        }

        public bool escierre
        {
            get => _escierre;
            set
            {
                _escierre = value;
                this.OnPropertyChanged("escierre");
            }
        }

        /// <summary>
        /// Not nullable, so a new instance holds DateTime.MinValue until fecha is assigned.
        /// </summary>
        public System.DateTime fecha
        {
            get => _fecha;
            set
            {
                _fecha = value;
                this.OnPropertyChanged("fecha");
            }
        }

        /// <summary>
        /// Unlike empresa, this getter runs no key check. Each read hands the field by reference to
        /// LazyLoader.Load and returns what that call yields, so the value comes from the call
        /// rather than straight from the field.
        /// </summary>
        public virtual System.Collections.Generic.ICollection<empresa> empresas
        {
            get => LazyLoader.Load(this, ref _empresas);
            // Plain assignment with no notification, unlike the scalar setters.
            set => _empresas = value;
        }

        public virtual empresa empresa
        {
            get
            {
                // _empresa?.id is null when nothing is cached, so the check then receives null
                // alongside empresaID. When the check returns true, the field is passed by
                // reference to LazyLoader.Load, which can replace it.
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                // Reached when the check asks for no reload; the cached reference is returned as
                // it is, including null.
                return _empresa;
            }
            // Stores the reference only. empresaID is not updated to match, so the two can
            // disagree until the next read runs the check.
            set => _empresa = value;
        }
    
        public periodos()
        {
            // Goes through the empresas setter, which writes the field directly, so no
            // notification is raised and LazyLoader is not consulted.
            this.empresas = new System.Collections.Generic.HashSet<empresa>();
        }
    }
}
