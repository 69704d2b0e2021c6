/*
 * Holds a gsareadiagnostico record with id, empresaID, codigo and nombre, and each setter raises a
 * change notification through BindableBase. The gsdiagnosticos, gsitreparapedidoservicios and
 * empresa navigations are read through getters. Each getter passes its backing field by reference
 * to a Load extension, together with the loader delegate injected by the second constructor.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class gsareadiagnostico : BindableBase
    {
        /// <summary>
        /// Runs the parameterless constructor first, so both collections already hold empty
        /// HashSets when the loader delegate is stored.
        /// </summary>
        public gsareadiagnostico(Action<object, string> lazyLoader)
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

        public gsareadiagnostico()
        {
            this.gsdiagnosticos = new HashSet<gsdiagnostico>();
            this.gsitreparapedidoservicios = new HashSet<gsitreparapedidoservicio>();
        }

        #endregion

        #region Propiedades

        /// <summary>
        /// Scalar setters store the value and always raise OnPropertyChanged with the property's
        /// own name, even when the value is unchanged.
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

        private ICollection<gsdiagnostico> _gsdiagnosticos;
        private ICollection<gsitreparapedidoservicio> _gsitreparapedidoservicios;
        private empresa _empresa;

        #endregion


        #region Navegación

        /// <summary>
        /// Navigation setters only replace the backing field; they raise no change notification.
        /// </summary>
        public virtual ICollection<gsdiagnostico> gsdiagnosticos
        {
            get { return LazyLoader.Load(this, ref _gsdiagnosticos); }
            set { _gsdiagnosticos = value; }
        }

        public virtual ICollection<gsitreparapedidoservicio> gsitreparapedidoservicios
        {
            get { return LazyLoader.Load(this, ref _gsitreparapedidoservicios); }
            set { _gsitreparapedidoservicios = value; }
        }

        public virtual empresa empresa
        {
            get
            {
                // _empresa?.id is null while no empresa is held, hence the int? type argument. The
                // helper's result picks between calling the loader and returning the held field as
                // is.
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
