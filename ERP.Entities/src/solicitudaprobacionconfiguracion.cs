/*
 * Holds a configuracion string and a tipooperacion code for an empresa, as a bindable record whose
 * setters raise OnPropertyChanged with their property names. Its one navigation, empresa, is
 * returned from the cached field unless ShoudLoadNavigationProperty, given that field's id and
 * empresaID, calls for LazyLoader.Load.
 */
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class solicitudaprobacionconfiguracion : BindableBase
    {
        private int _id;
        private int _empresaID;
        private int _tipooperacion;
        /// <summary>
        /// Stored as an opaque string; nothing here parses or validates it.
        /// </summary>
        private string _configuracion;
        private empresa _empresa;
        public solicitudaprobacionconfiguracion(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

        /// <summary>
        /// An int code with no range check; a new instance holds 0.
        /// </summary>
        public int tipooperacion
        {
            get { return _tipooperacion; }
            set { _tipooperacion = value; OnPropertyChanged("tipooperacion"); }
        }

        public string configuracion
        {
            get { return _configuracion; }
            set { _configuracion = value; OnPropertyChanged("configuracion"); }
        }


        public virtual empresa empresa
        {
            get
            {
                if (ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            set { _empresa = value; }
        }

        public solicitudaprobacionconfiguracion()
        {
        }

    }
}
