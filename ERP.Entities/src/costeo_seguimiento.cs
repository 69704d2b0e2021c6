/*
 * Records a date range for an article within a company, plus an optional creation timestamp and a
 * creator string. Every scalar set raises OnPropertyChanged with the property's name. The related
 * empresa object is read through Load on the LazyLoader delegate.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class costeo_seguimiento : BindableBase
    {
        #region Primitive Properties
    
        public int id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        private int _id;
    
        public string articuloID
        {
            get => _articuloID;
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }
        private string _articuloID;
    
        /// <summary>
        /// DateTime is a value type, so an unset fechadesde or fechahasta reads as
        /// DateTime.MinValue rather than null. Nothing here orders the two dates, so a range with
        /// fechahasta before fechadesde is stored exactly as given.
        /// </summary>
        public System.DateTime fechadesde
        {
            get => _fechadesde;
            set
            {
                _fechadesde = value;
                OnPropertyChanged("fechadesde");
            }
        }
        private System.DateTime _fechadesde;
    
        public System.DateTime fechahasta
        {
            get => _fechahasta;
            set
            {
                _fechahasta = value;
                OnPropertyChanged("fechahasta");
            }
        }
        private System.DateTime _fechahasta;
    
        public int empresaID
        {
            get => _empresaID;
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private int _empresaID;
    
        /// <summary>
        /// This is nullable, unlike the range dates, so a missing creation time is null. The class
        /// never fills it in itself, so any value must come from whoever creates the object.
        /// </summary>
        public Nullable<System.DateTime> logfecreo
        {
            get => _logfecreo;
            set
            {
                _logfecreo = value;
                OnPropertyChanged("logfecreo");
            }
        }
        private Nullable<System.DateTime> _logfecreo;
    
        /// <summary>
        /// This is a plain string, whereas crmentidad keeps its creator as a nullable int plus a
        /// usuario navigation property.
        /// </summary>
        public string logusucreo
        {
            get => _logusucreo;
            set
            {
                _logusucreo = value;
                OnPropertyChanged("logusucreo");
            }
        }
        private string _logusucreo;

        #endregion

        #region Navigation Properties
    
        public virtual empresa empresa
        {
            get => LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }
        private empresa _empresa;

        #endregion

        public costeo_seguimiento()
        {
        }

        public costeo_seguimiento(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    }
}
