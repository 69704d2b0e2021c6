/*
 * Pairs two tercero records within an empresa, read through supervidorID and trabajadorID, and
 * adds a free-text observacion. The scalar setters raise OnPropertyChanged. Each of the three
 * navigation getters passes the cached object's id and the foreign key to
 * ShoudLoadNavigationProperty, and it calls LazyLoader.Load only when that returns true.
 */
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class supervision : BindableBase
    {
        private int _id;
        /// <summary>
        /// The spelling appears in the property, in the notification literal and in the supervidor
        /// navigation; bindings see the literal, so it has to match the property name.
        /// </summary>
        private string _supervidorID;
        private string _trabajadorID;
        private string _observacion;
        private int _empresaID;
        private empresa _empresa;
        private tercero _supervidor;
        private tercero _trabajador;
        /// <summary>
        /// Chains to this() and then stores the loader; objects built without this constructor keep
        /// LazyLoader null.
        /// </summary>
        public supervision(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }

        public string supervidorID
        {
            get { return _supervidorID; }
            set { _supervidorID = value; OnPropertyChanged("supervidorID"); }
        }

        public string trabajadorID
        {
            get { return _trabajadorID; }
            set { _trabajadorID = value; OnPropertyChanged("trabajadorID"); }
        }

        public string observacion
        {
            get { return _observacion; }
            set { _observacion = value; OnPropertyChanged("observacion"); }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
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

        public virtual tercero supervidor
        {
            get
            {
                // supervidor and trabajador are separate tercero references, each with its own
                // cached field and its own key check, even when both IDs hold the same value.
                if (ShoudLoadNavigationProperty(_supervidor?.id, supervidorID))
                {
                    return LazyLoader.Load(this, ref _supervidor);
                }
                return _supervidor;
            }
            set { _supervidor = value; }
        }

        public virtual tercero trabajador
        {
            get
            {
                if (ShoudLoadNavigationProperty(_trabajador?.id, trabajadorID))
                {
                    return LazyLoader.Load(this, ref _trabajador);
                }
                return _trabajador;
            }
            // Only stores the object; trabajadorID is not changed and no notification is raised.
            set { _trabajador = value; }
        }

        public supervision()
        {
        }

    }
}
