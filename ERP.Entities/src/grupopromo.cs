/*
 * Describes a named group tied to an empresa, with an active flag, a basepuntos text value, the
 * creadopor/fcreo/modifipor/fupdate fields and the promocion rows under it. Scalar setters raise
 * change notifications. promociones is read through the injected loader, and empresa is loaded
 * only when ShoudLoadNavigationProperty calls for it. ToString builds a display label from the
 * name and the active flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections;
using ERP.Constants;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class grupopromo : BindableBase
    {
        private int _id;
        private string _nombre;
        /// <summary>
        /// Defaults to false, so an instance from either constructor is inactive until activo is
        /// set.
        /// </summary>
        private bool _activo;
        /// <summary>
        /// Kept as text; nothing here checks or parses its contents.
        /// </summary>
        private string _basepuntos;
        private int _empresaID;
        private string _creadopor;
        private Nullable<System.DateTime> _fcreo;
        private string _modifipor;
        private Nullable<System.DateTime> _fupdate;
        private ICollection<promocion> _promociones;
        private empresa _empresa;

        public grupopromo(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                this.OnPropertyChanged("id");
            }
        }
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                this.OnPropertyChanged("nombre");
            }
        }
        public bool activo
        {
            get { return _activo; }
            set
            {
                _activo = value;
                // Although ToString depends on this flag, only "activo" is raised, so listeners
                // that show the label are not told it changed.
                this.OnPropertyChanged("activo");
            }
        }
        public string basepuntos
        {
            get { return _basepuntos; }
            set
            {
                _basepuntos = value;
                this.OnPropertyChanged("basepuntos");
            }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                this.OnPropertyChanged("empresaID");
            }
        }
        public string creadopor
        {
            get { return _creadopor; }
            set
            {
                _creadopor = value;
                this.OnPropertyChanged("creadopor");
            }
        }
        public Nullable<System.DateTime> fcreo
        {
            get { return _fcreo; }
            set
            {
                _fcreo = value;
                this.OnPropertyChanged("fcreo");
            }
        }
        public string modifipor
        {
            get { return _modifipor; }
            set
            {
                _modifipor = value;
                this.OnPropertyChanged("modifipor");
            }
        }
        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                this.OnPropertyChanged("fupdate");
            }
        }
        public virtual ICollection<promocion> promociones
        {
            get { return LazyLoader.Load(this, ref _promociones); }
            set { _promociones = value; }
        }

        public virtual empresa empresa
        {
            get 
            {
                // The first argument is null when no empresa is cached; the check then decides
                // whether empresaID calls for a load.
                if (!this.ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {

                    return _empresa;
                }
                return LazyLoader.Load(this, ref _empresa); 
            }
            set { _empresa = value; }
        }

        public grupopromo()
        {
            // Assigned through the setter, so creating the set raises no notification.
            this.promociones = new HashSet<promocion>();
        }

        public override string ToString()
        {
            // For nombre "Verano" and activo true this gives "Verano - (Activo)", and "Verano -
            // (Inactivo)" when false. A null nombre concatenates as empty, giving " - (Activo)".
            return nombre + (activo? " - (Activo)": " - (Inactivo)");
        }
    }
}
