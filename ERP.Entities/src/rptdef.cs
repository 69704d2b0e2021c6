/*
 * Holds a named definition text linked to an optional company and a document type code, along with
 * base, group and alias strings and a default flag. Every scalar property raises a change
 * notification when set. Two reference getters return the company and the document type on demand.
 * Each one first compares the key of the object it already holds with its foreign key property.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities
{
    public class rptdef : BindableBase
    {
        public rptdef()
        {
        }

        public rptdef(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Null when the object came from the parameterless constructor; set otherwise by the
        /// one-argument constructor and handed to Load by both reference getters.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #region Properties

        private int _id;
        /// <summary>
        /// Nullable, so a definition may belong to no company; in that case the empresa getter
        /// hands null as the key to the load check.
        /// </summary>
        private Nullable<int> _empresaID;
        private string _definicion;
        private string _tipodocID;
        private string _nombre;
        private string _infbase;
        private string _grupo;
        private string _aliasx;
        /// <summary>
        /// Stored as given; this class does nothing to keep the flag unique across records.
        /// </summary>
        private bool _predet;
        public int id 
        { 
            get{
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        public Nullable<int> empresaID 
        { 
            get{
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        public string definicion 
        { 
            get{
                return _definicion;
            }
            set
            {
                _definicion = value;
                OnPropertyChanged("definicion");
            }
        }

        public string tipodocID 
        { 
            get{
                return _tipodocID;
            }
            set
            {
                _tipodocID = value;
                OnPropertyChanged("tipodocID");
            }
        }

        public string nombre 
        { 
            get{
                return _nombre;
            }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        public string infbase 
        { 
            get{
                return _infbase;
            }
            set
            {
                _infbase = value;
                OnPropertyChanged("infbase");
            }
        }

        public string grupo 
        { 
            get{
                return _grupo;
            }
            set
            {
                _grupo = value;
                OnPropertyChanged("grupo");
            }
        }

        public string aliasx 
        { 
            get{
                return _aliasx;
            }
            set
            {
                _aliasx = value;
                OnPropertyChanged("aliasx");
            }
        }

        public bool predet 
        { 
            get{
                return _predet;
            }
            set
            {
                _predet = value;
                OnPropertyChanged("predet");
            }
        }
        #endregion

        #region Navigation Properties
        /// <summary>
        /// The setter only stores the object, without a notification and without changing
        /// empresaID, so the two can disagree until both are set.
        /// </summary>
        private empresa _empresa;
        public virtual empresa empresa 
        { 
            get
            {
                // Sends the held company's id, or null if none is held, with empresaID to the
                // check; on a pass Load's result is returned, and otherwise the held value is
                // returned.
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                   return LazyLoader.Load(this, ref _empresa, "empresa");
                return _empresa;
            }
            set
            {
                _empresa = value;
            }
        }

        private tipodoc _tipodoc;
        public virtual tipodoc tipodoc 
        { 
            get
            {
                // Here the held object's codigo, not an id, is matched against the string
                // tipodocID.
                if (this.ShoudLoadNavigationProperty(_tipodoc?.codigo, this.tipodocID))
                   return LazyLoader.Load(this, ref _tipodoc, "tipodoc");
                return _tipodoc;
            }
            set
            {
                _tipodoc = value;
            }
        }
        #endregion

    }
}
