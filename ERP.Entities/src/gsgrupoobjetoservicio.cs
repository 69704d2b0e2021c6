/*
 * Holds a gsgrupoobjetoservicio record with id, empresaID, codigo, descripcion and fechacreacion,
 * each raising a BindableBase change notification when set. Its gsobjetoservicios collection and
 * empresa reference are read through getters. These pass the backing field by ref, with the
 * injected loader delegate, to a Load extension.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class gsgrupoobjetoservicio : BindableBase
    {
        /// <summary>
        /// Calls the parameterless constructor first, which seeds gsobjetoservicios with an empty
        /// HashSet before the loader is kept.
        /// </summary>
        public gsgrupoobjetoservicio(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #region Campos
        private long _id;
        private int _empresaID;
        private string _codigo;
        private string _descripcion;
        private DateTime _fechacreacion;
        #endregion

        #region Constructor
        public gsgrupoobjetoservicio()
        {
            this.gsobjetoservicios = new HashSet<gsobjetoservicio>();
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
        public string descripcion
        {
            get { return _descripcion; }
            set
            {
                _descripcion = value;
                OnPropertyChanged("descripcion");
            }
        }
        /// <summary>
        /// A non-nullable DateTime, so it holds DateTime.MinValue until assigned; nothing here sets
        /// it on creation.
        /// </summary>
        public DateTime fechacreacion
        {
            get { return _fechacreacion; }
            set
            {
                _fechacreacion = value;
                OnPropertyChanged("fechacreacion");
            }
        }
        #endregion

        #region Entidades (Relaciones)
        private ICollection<gsobjetoservicio> _gsobjetoservicios;
        private empresa _empresa;
        #endregion

        #region Navegación
        /// <summary>
        /// The getter routes through LazyLoader.Load with the field by ref; the setter just
        /// overwrites the field and raises no notification.
        /// </summary>
        public virtual ICollection<gsobjetoservicio> gsobjetoservicios
        {
            get { return LazyLoader.Load(this, ref _gsobjetoservicios); }
            set { _gsobjetoservicios = value; }
        }
        
        public virtual empresa empresa
        {
            get
            {
                // With no empresa held, the call becomes ShoudLoadNavigationProperty(null,
                // empresaID), and the returned bool picks between the loader and the held field.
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
