/*
 * Holds a gsareasintoma record with id, empresaID, codigo and nombre, each raising
 * OnPropertyChanged through BindableBase when set. The gsitreparapedidoservicios and gssintomas
 * collections and the empresa reference are read through getters. Each getter hands its backing
 * field by reference, with the injected loader delegate, to a Load extension.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;


namespace ERP.Entities
{
    public class gsareasintoma : BindableBase
    {
        /// <summary>
        /// Chaining to this() first means both collection fields are set to empty HashSets before
        /// LazyLoader is assigned.
        /// </summary>
        public gsareasintoma(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Stays null for instances made with the parameterless constructor, yet every navigation
        /// getter still uses it as the receiver of Load.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #region Campos 
        private long _id;
        private int _empresaID;
        private string _codigo;
        private string _nombre;
        #endregion

        #region Constructor 
        public gsareasintoma()
        {
            this.gsitreparapedidoservicios = new HashSet<gsitreparapedidoservicio>();
            this.gssintomas = new HashSet<gssintoma>();
        }
        #endregion

        #region Propiedades 
        /// <summary>
        /// The setter notifies on every assignment; nothing compares the new value with the stored
        /// one.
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
        private ICollection<gssintoma> _gssintomas;
        private empresa _empresa;
        #endregion

        #region Navegación
        /// <summary>
        /// The setter assigns the field directly, so a collection set here raises no property
        /// change.
        /// </summary>
        public virtual ICollection<gsitreparapedidoservicio> gsitreparapedidoservicios
        {
            get { return LazyLoader.Load(this, ref _gsitreparapedidoservicios); }
            set { _gsitreparapedidoservicios = value; }
        }
        public virtual ICollection<gssintoma> gssintomas
        {
            get { return LazyLoader.Load(this, ref _gssintomas); }
            set { _gssintomas = value; }
        }
        public virtual empresa empresa
        {
            get
            {
                // When _empresa is null the first argument is null, and when empresaID is, say, 7
                // the second is 7. Which branch runs depends only on the helper's answer for that
                // pair.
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
