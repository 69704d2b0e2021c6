/*
 * Holds one itprestacionsocial row as bindable properties, each setter storing its value and
 * raising OnPropertyChanged with the property name. The areadatos, contrato, documento and empresa
 * references are read through a loader delegate from the one-argument constructor. Each reference
 * getter passes the cached entity's id, or null when nothing is cached, with the matching key to
 * ShoudLoadNavigationProperty. It calls LazyLoader.Load only when that check returns true.
 * contratoID and documentID are required ints, while empresaID and areadatosID are nullable.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    
    public class itprestacionsocial : BindableBase
    {
        private int _id;

        private int _contratoID;

        private int _documentID;

        /// <summary>
        /// A plain int with no navigation property in this class, so no entity is loaded from it.
        /// </summary>
        private int _itnomiid;

        /// <summary>
        /// claseconcepto, subclaseconcepto and subtipodoc are free strings; this class checks none
        /// of them against any list.
        /// </summary>
        private string _claseconcepto;

        private string _subclaseconcepto;

        private string _subtipodoc;

        /// <summary>
        /// A non-nullable DateTime, so it reads DateTime.MinValue until set.
        /// </summary>
        private System.DateTime _fecha;

        private decimal _valor;

        /// <summary>
        /// dias and diasfiscal are stored side by side, and this class derives neither from the
        /// other.
        /// </summary>
        private decimal _dias;

        private decimal _diasfiscal;

        /// <summary>
        /// Nullable keys: a null empresaID or areadatosID reaches its load check as null.
        /// </summary>
        private Nullable<int> _empresaID;

        private Nullable<int> _areadatosID;

        /// <summary>
        /// Cached related entities that stay null until a getter loads them or a setter assigns
        /// them.
        /// </summary>
        private areadatos _areadatos;

        private contrato _contrato;

        private documento _documento;

        private empresa _empresa;

        /// <summary>
        /// Runs the empty constructor first, then stores the loader; an instance from new
        /// itprestacionsocial() keeps it null.
        /// </summary>
        public itprestacionsocial(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // Old and new values are not compared, so assigning the same value still raises
                // the notification.
                OnPropertyChanged("id");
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

        public int itnomiid
        {
            get
            {
                return _itnomiid;
            }
            set
            {
                _itnomiid = value;
                OnPropertyChanged("itnomiid");
            }
        }

        public string claseconcepto
        {
            get
            {
                return _claseconcepto;
            }
            set
            {
                _claseconcepto = value;
                OnPropertyChanged("claseconcepto");
            }
        }

        public string subclaseconcepto
        {
            get
            {
                return _subclaseconcepto;
            }
            set
            {
                _subclaseconcepto = value;
                OnPropertyChanged("subclaseconcepto");
            }
        }

        public string subtipodoc
        {
            get
            {
                return _subtipodoc;
            }
            set
            {
                _subtipodoc = value;
                OnPropertyChanged("subtipodoc");
            }
        }

        public System.DateTime fecha
        {
            get
            {
                return _fecha;
            }
            set
            {
                _fecha = value;
                OnPropertyChanged("fecha");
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

        public decimal dias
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

        public Nullable<int> empresaID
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

        public Nullable<int> areadatosID
        {
            get
            {
                return _areadatosID;
            }
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }

        public virtual areadatos areadatos
        {
            // With nothing cached and areadatosID null, the check receives (null, null); with
            // areadatosID = 2 it receives (null, 2). A true result passes _areadatos by reference
            // to LazyLoader.Load under the name "areadatos".
            get
            {
                if (ShoudLoadNavigationProperty(_areadatos?.id, areadatosID))
                    return LazyLoader.Load(this, ref _areadatos, "areadatos");
                return _areadatos;
            }
            // Replacing the cached areadatos leaves areadatosID unchanged and raises no
            // notification.
            set => _areadatos = value;
        }

        public virtual contrato contrato
        {
            // contratoID is not nullable, so this check always gets a number, which is 0 until
            // assigned.
            get
            {
                if (ShoudLoadNavigationProperty(_contrato?.id, contratoID))
                    return LazyLoader.Load(this, ref _contrato, "contrato");
                return _contrato;
            }
            set => _contrato = value;
        }

        public virtual documento documento
        {
            // Setting documentID alone does not clear a cached documento, so the check then
            // compares that entity's id with the new key.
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

        /// <summary>
        /// Sets nothing, so every reference starts null and every key starts at 0 or null.
        /// </summary>
        public itprestacionsocial()
        {
        }
    }
}
