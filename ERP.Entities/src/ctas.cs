/*
 * Keeps one ctas entry that ties a cuentaID string to a tipocuentaEnum string within a company,
 * with a nullable flag and creator and modifier audit fields. All of these raise OnPropertyChanged
 * when set. The cuenta and empresa navigation properties go through Load on the LazyLoader
 * delegate, and neither constructor has anything to seed.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class ctas : BindableBase
    {
        #region Primitive Properties
    
        /// <summary>
        /// This is named ctasid, where most classes beside it use id, so code written against those
        /// classes must use this name here.
        /// </summary>
        public int ctasid
        {
            get => _ctasid;
            set
            {
                _ctasid = value;
                OnPropertyChanged("ctasid");
            }
        }
        private int _ctasid;
    
        /// <summary>
        /// This is a plain string; the setter accepts any text, including null, and checks it
        /// against no list.
        /// </summary>
        public string tipocuentaEnum
        {
            get => _tipocuentaEnum;
            set
            {
                _tipocuentaEnum = value;
                OnPropertyChanged("tipocuentaEnum");
            }
        }
        private string _tipocuentaEnum;
    
        public string cuentaID
        {
            get => _cuentaID;
            set
            {
                _cuentaID = value;
                OnPropertyChanged("cuentaID");
            }
        }
        private string _cuentaID;
    
        /// <summary>
        /// This is a three-state flag in which null, false and true are all distinct, so a reader
        /// must pick a meaning for null, for example nocargarenfiltro ?? false.
        /// </summary>
        public Nullable<bool> nocargarenfiltro
        {
            get => _nocargarenfiltro;
            set
            {
                _nocargarenfiltro = value;
                OnPropertyChanged("nocargarenfiltro");
            }
        }
        private Nullable<bool> _nocargarenfiltro;
    
        public int empresaID
        {
            get => _empresaID;
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private int _empresaID;
    
        /// <summary>
        /// creadopor and fcreo form the creation audit pair, a free string and a nullable date that
        /// the class never sets by itself. modifipor and fupdate below follow the same shape for
        /// modification.
        /// </summary>
        public string creadopor
        {
            get => _creadopor;
            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
            }
        }
        private string _creadopor;
    
        public Nullable<System.DateTime> fcreo
        {
            get => _fcreo;
            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
            }
        }
        private Nullable<System.DateTime> _fcreo;
    
        public string modifipor
        {
            get => _modifipor;
            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
            }
        }
        private string _modifipor;
    
        public Nullable<System.DateTime> fupdate
        {
            get => _fupdate;
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }
        private Nullable<System.DateTime> _fupdate;

        #endregion

        #region Navigation Properties
    
        public virtual cuenta cuenta
        {
            get => LazyLoader.Load(this, ref _cuenta);
            set => _cuenta = value;
        }
        private cuenta _cuenta;
    
        public virtual empresa empresa
        {
            get => LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }
        private empresa _empresa;

        #endregion

        public ctas()
        {
        }

        public ctas(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    }
}
