/*
 * Associates a tercero and a grupoter under an empresa, carrying predet and secundario flags and a
 * nullable fupdate timestamp. Each scalar setter stores its value and calls OnPropertyChanged with
 * the property name. The three reference navigations share one shape. The cached object's key and
 * the stored foreign key go to ShoudLoadNavigationProperty; a false result returns the cached
 * field unchanged, and otherwise LazyLoader.Load fills the field through its ref and returns it.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class tergrupo : BindableBase
    {
        #region Construtor

        /// <summary>
        /// Calls the empty parameterless constructor, then stores the delegate handed to Load by
        /// the navigation getters.
        /// </summary>
        public tergrupo(Action<object, string> lazyLoader)
            :this()
        {
            LazyLoader = lazyLoader;
        }

        public tergrupo()
        {
        }

        #endregion

        #region Lazy Loader

        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region propiedades

        private int _id;
        public int id
        {
            get {
                return this._id;
            }
            set  {
                this._id = value;
                OnPropertyChanged("id");
            }
        }

        private string _terceroID;
        public string terceroID
        {
            get {
                return this._terceroID;
            }
            set  {
                this._terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }

        private string _grupoterID;
        public string grupoterID
        {
            get {
                return this._grupoterID;
            }
            set  {
                this._grupoterID = value;
                OnPropertyChanged("grupoterID");
            }
        }

        private bool _predet;
        public bool predet
        {
            get {
                return this._predet;
            }
            set  {
                this._predet = value;
                OnPropertyChanged("predet");
            }
        }

        /// <summary>
        /// Nullable, so a row may carry no fupdate value; setting it to null still raises
        /// notification.
        /// </summary>
        private Nullable<DateTime> _fupdate;
        public Nullable<DateTime> fupdate
        {
            get {
                return this._fupdate;
            }
            set  {
                this._fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }

        private bool _secundario;
        public bool secundario
        {
            get {
                return this._secundario;
            }
            set  {
                this._secundario = value;
                OnPropertyChanged("secundario");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get {
                return this._empresaID;
            }
            set  {
                this._empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        #endregion

        #region propiedades de navegacion

        private empresa _empresa;
        public virtual empresa empresa
        {
            get{
                // empresaID is an int, so before it is set the check is given 0 as the foreign
                // key.
                if (!base.ShoudLoadNavigationProperty(this._empresa?.id, this.empresaID))
                    return this._empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set{
                // Assigning a navigation stores the object only; no OnPropertyChanged is raised
                // and empresaID keeps its value.
                this._empresa = value;
            }
        }

        private grupoter _grupoter;
        public virtual grupoter grupoter
        {
            get{
                // This navigation compares grupoter.codigo, not an id, with grupoterID, so the
                // string key here matches the group's codigo.
                if (!base.ShoudLoadNavigationProperty(this._grupoter?.codigo, this.grupoterID))
                    return this._grupoter;
                return LazyLoader.Load(this, ref _grupoter, "grupoter");
            }
            set{
                this._grupoter = value;
            }
        }

        private tercero _tercero;
        public virtual tercero tercero
        {
            get{
                // terceroID is a string set independently of _tercero; assigning the tercero
                // navigation does not change it.
                if (!base.ShoudLoadNavigationProperty(this._tercero?.id, this.terceroID))
                    return this._tercero;
                return LazyLoader.Load(this, ref _tercero, "tercero");
            }
            set{
                this._tercero = value;
            }
        }

        #endregion
    }
}
