/*
 * Records a comentario on an incidencia, together with a usuarioID, a tipousuario string and an
 * optional creation time, all scoped to an empresa. Scalar setters store the value and raise
 * OnPropertyChanged. The empresa, incidencia and usuario getters pass the cached object's id and
 * the matching foreign key to ShoudLoadNavigationProperty, and they fetch through LazyLoader.Load
 * only when it returns true.
 */
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class segincidencia : BindableBase
    {
        private int _id;
        private int _empresaID;
        /// <summary>
        /// Unlike empresaID and usuarioID this is nullable, so the type allows a row with no
        /// incidencia; the incidencia getter then passes a null key.
        /// </summary>
        private int? _incidenciaID;
        private string _comentario;
        private int _usuarioID;
        private string _tipousuario;
        /// <summary>
        /// Nullable, and nothing in this class fills it on creation; it holds whatever the caller
        /// or loader assigns.
        /// </summary>
        private DateTime? _fechacreo;
        private empresa _empresa;
        private incidencia _incidencia;
        private usuario _usuario;
        /// <summary>
        /// Used when the object comes with a loader; this() runs first, and objects built with the
        /// parameterless constructor keep LazyLoader null.
        /// </summary>
        public segincidencia(Action<object, string> lazyLoader) : this()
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

        public int? incidenciaID
        {
            get { return _incidenciaID; }
            set { _incidenciaID = value; OnPropertyChanged("incidenciaID"); }
        }

        public string comentario
        {
            get { return _comentario; }
            set { _comentario = value; OnPropertyChanged("comentario"); }
        }

        public int usuarioID
        {
            get { return _usuarioID; }
            set { _usuarioID = value; OnPropertyChanged("usuarioID"); }
        }

        public string tipousuario
        {
            get { return _tipousuario; }
            set { _tipousuario = value; OnPropertyChanged("tipousuario"); }
        }

        public DateTime? fechacreo
        {
            get { return _fechacreo; }
            set { _fechacreo = value; OnPropertyChanged("fechacreo"); }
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
            // Only stores the object; empresaID is not updated and no change notification is
            // raised.
            set { _empresa = value; }
        }

        public virtual incidencia incidencia
        {
            get
            {
                if (ShoudLoadNavigationProperty(_incidencia?.id, incidenciaID))
                {
                    return LazyLoader.Load(this, ref _incidencia);
                }
                return _incidencia;
            }
            set { _incidencia = value; }
        }

        public virtual usuario usuario
        {
            get
            {
                if (ShoudLoadNavigationProperty(_usuario?.id, usuarioID))
                {
                    return LazyLoader.Load(this, ref _usuario);
                }
                return _usuario;
            }
            set { _usuario = value; }
        }

        public segincidencia()
        {
        }

    }
}
