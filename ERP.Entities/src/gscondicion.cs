/*
 * Holds a gscondicion record (id, empresaID, codigo, nombre) whose setters raise change
 * notifications through BindableBase. It also has a gsitreparapedidoservicios collection and an
 * empresa reference, both read through the Load extension with an injected loader delegate.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class gscondicion : BindableBase
    {
        /// <summary>
        /// Delegates to the parameterless constructor before storing the loader, so the collection
        /// field already holds an empty HashSet at that point.
        /// </summary>
        public gscondicion(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #region Campos 
        private long _id;
        private int _empresaID;
        private string _codigo;
        private string _nombre;
        #endregion

        #region Constructor 
        public gscondicion()
        {
            this.gsitreparapedidoservicios = new HashSet<gsitreparapedidoservicio>();
        }
        #endregion

        #region Propiedades 
        /// <summary>
        /// Each scalar setter writes the field, then unconditionally raises OnPropertyChanged
        /// naming that property.
        /// </summary>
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
        #endregion

        #region Entidades (Relaciones)
        private ICollection<gsitreparapedidoservicio> _gsitreparapedidoservicios;
        private empresa _empresa;
        #endregion

        #region Navegación
        /// <summary>
        /// Reading goes through LazyLoader.Load with the field passed by ref; writing bypasses both
        /// the loader and change notification.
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
                // The nullable first type argument covers the case where no empresa is held yet
                // and _empresa?.id yields null. The helper's result alone decides between loading
                // and returning the field.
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
