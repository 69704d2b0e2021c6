/*
 * Holds one artcostoarticulo record as a bindable object. Each scalar setter stores the value in
 * its backing field and then calls OnPropertyChanged with the property's name. The two navigation
 * properties, articulo and empresa, are fetched on demand. Each navigation getter passes the
 * cached object's key and the matching foreign-key property to ShoudLoadNavigationProperty. It
 * calls the LazyLoader.Load extension only when that check returns true, and otherwise returns the
 * cached field as it is.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class artcostoarticulo : BindableBase 
    {
        #region Your code goes here

        private int _id;
        private int _empresaID;
        private string _articuloID;
        private DateTime _fechadesde;
        private DateTime _fechahasta;
        private decimal _vrcostopromedio;
        private DateTime _fupdate;

        /// <summary>
        /// Set only by the one-argument constructor and read by every navigation getter; an
        /// instance built with the parameterless constructor keeps it null.
        /// </summary>
        private readonly Action<object, string> LazyLoader;
        private articulo _articulo;
        private empresa _empresa;

        public artcostoarticulo()
        {
        }

        public artcostoarticulo(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // No equality check comes before the notification, so assigning the value the
                // property already holds still raises OnPropertyChanged.
                OnPropertyChanged("id");
            }
        }
        public int empresaID
        {
            get
            {
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        public string articuloID
        {
            get
            {
                return _articuloID;
            }
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }
        public DateTime fechadesde
        {
            get
            {
                return _fechadesde;
            }
            set
            {
                _fechadesde = value;
                OnPropertyChanged("fechadesde");
            }
        }
        public DateTime fechahasta
        {
            get
            {
                return _fechahasta;
            }
            set
            {
                _fechahasta = value;
                OnPropertyChanged("fechahasta");
            }
        }
        public decimal vrcostopromedio
        {
            get
            {
                return _vrcostopromedio;
            }
            set
            {
                _vrcostopromedio = value;
                OnPropertyChanged("vrcostopromedio");
            }
        }
        public DateTime fupdate
        {
            get
            {
                return _fupdate;
            }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }

        public virtual articulo articulo
        {
            // The cached articulo is matched by its codigo, not an id, against the string
            // articuloID. Load receives the backing field by ref, which lets it assign that field
            // directly.
            get => ShoudLoadNavigationProperty(_articulo?.codigo, articuloID) ? LazyLoader.Load(this, ref _articulo) : _articulo;
            // Writes only the field: articuloID is not changed and no notification is raised, so
            // the next get compares the new object's codigo against the old articuloID.
            set => this._articulo = value;
        }
        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            set => this._empresa = value;
        }
        #endregion
    }
}
