/*
 * Holds a gsetapareparacion record with id, empresaID, codigo, nombre and a finalizada flag, each
 * setter raising a BindableBase change notification. Its gsitreparapedidoservicios collection and
 * empresa reference are read through getters. These hand the backing field by ref, with the
 * injected loader delegate, to a Load extension.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class gsetapareparacion : BindableBase
    {
        /// <summary>
        /// Chains to this(), so the collection already holds an empty HashSet when the loader is
        /// stored.
        /// </summary>
        public gsetapareparacion(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Null for instances from the parameterless constructor; the navigation getters call Load
        /// on it regardless.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #region Campos 
        private long _id;
        private int _empresaID;
        private string _codigo;
        private string _nombre;
        private bool _finalizada;
        #endregion

        #region Constructor 
        public gsetapareparacion()
        {
            this.gsitreparapedidoservicios = new HashSet<gsitreparapedidoservicio>();
        }
        #endregion

        #region Propiedades 
        public long id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
        /// <summary>
        /// A plain bool, so it reads false until set; like the other scalars it notifies on every
        /// assignment.
        /// </summary>
        public bool finalizada
        {
            get { return _finalizada; }
            set
            {
                _finalizada = value;
                OnPropertyChanged("finalizada");
            }
        }
        #endregion

        #region Entidades (Relaciones)
        private ICollection<gsitreparapedidoservicio> _gsitreparapedidoservicios;
        private empresa _empresa;
        #endregion

        #region Navegación
        /// <summary>
        /// Assigning this property replaces the field without raising a change notification.
        /// </summary>
        public virtual ICollection<gsitreparapedidoservicio> gsitreparapedidoservicios
        {
            get { return LazyLoader.Load(this, ref _gsitreparapedidoservicios); }
            set { _gsitreparapedidoservicios = value; }
        }
        public virtual empresa empresa
        {
            get
            {
                // _empresa?.id gives null while nothing is held, hence int? against the int
                // empresaID. The helper's result chooses between loading and the held value.
                if (ShoudLoadNavigationProperty<int?, int>(_empresa?.id, this.empresaID))
                    return LazyLoader.Load(this, ref _empresa);
                else
                    return _empresa;

            }
            set { _empresa = value; }
        }
        #endregion
    }
}
