/*
 * Holds a gsdiagnostico record with id, empresaID, codigo, nombre and the areadiagnosticoID key,
 * each setter raising a BindableBase change notification. It has three navigations: a
 * gsitreparapedidoservicios collection, the empresa paired with empresaID and the
 * gsareadiagnostico paired with areadiagnosticoID. Their getters pass the backing field by
 * reference to a Load extension, with the delegate injected by the loader constructor.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class gsdiagnostico : BindableBase
    {
        /// <summary>
        /// this() runs first, so the collection is an empty HashSet before the loader is stored.
        /// </summary>
        public gsdiagnostico(Action<object, string> lazyLoader)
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
        private long _areadiagnosticoID;
        #endregion

        #region Constructor 
        public gsdiagnostico()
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
        /// Passed, with the held area's id, to ShoudLoadNavigationProperty in the gsareadiagnostico
        /// getter. Being a non-nullable long, it reads 0 until set.
        /// </summary>
        public long areadiagnosticoID
        {
            get { return _areadiagnosticoID; }
            set
            {
                _areadiagnosticoID = value;
                OnPropertyChanged("areadiagnosticoID");
            }
        }
        #endregion

        #region Entidades (Relaciones)
        private ICollection<gsitreparapedidoservicio> _gsitreparapedidoservicios;
        private empresa _empresa;
        private gsareadiagnostico _gsareadiagnostico;
        #endregion

        #region Navegación
        /// <summary>
        /// The setter only swaps the field, without notifying.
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
                if (ShoudLoadNavigationProperty<int?, int>(_empresa?.id, this.empresaID))
                    return LazyLoader.Load(this, ref _empresa);
                else
                    return _empresa;

            }
            set { _empresa = value; }
        }
        public virtual gsareadiagnostico gsareadiagnostico
        {
            get
            {
                // Same pattern as empresa but with long keys. With no area held the pair is (null,
                // areadiagnosticoID), for example (null, 12); with an area of id 12 held it is
                // (12, 12). The helper's result for that pair picks loading or the held field.
                if (ShoudLoadNavigationProperty<long?, long>(_gsareadiagnostico?.id, this.areadiagnosticoID))
                    return LazyLoader.Load(this, ref _gsareadiagnostico);
                else
                    return _gsareadiagnostico;

            }
            set { _gsareadiagnostico = value; }
        }
        #endregion
    }
}
