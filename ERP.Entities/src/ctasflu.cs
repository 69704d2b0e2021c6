/*
 * Holds codigo, tipo and tipodoc strings with a company ID, raising OnPropertyChanged when any of
 * them is set. Related cuenta, empresa and tipodoc objects are read through getters that pass
 * their own backing fields to Load on the LazyLoader delegate.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class ctasflu : BindableBase
    {
        #region Primitive Properties
    
        public string codigo
        {
            get => _codigo;
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
        private string _codigo;
    
        public string tipo
        {
            get => _tipo;
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }
        private string _tipo;
    
        /// <summary>
        /// The string property takes the name tipodoc, so the navigation property of type tipodoc
        /// is called tipodoc_tipodoc, since two members of one C# class cannot share a name.
        /// </summary>
        public string tipodoc
        {
            get => _tipodoc;
            set
            {
                _tipodoc = value;
                OnPropertyChanged("tipodoc");
            }
        }
        private string _tipodoc;
    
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

        #endregion

        #region Navigation Properties
    
        public virtual cuenta cuenta
        {
            get => LazyLoader.Load(this, ref _cuenta);
            set => _cuenta = value;
        }
        private cuenta _cuenta;
    
        public virtual empresa empresa
        {
            get => LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }
        private empresa _empresa;
    
        public virtual tipodoc tipodoc_tipodoc
        {
            get => LazyLoader.Load(this, ref _tipodoc_tipodoc);
            set => _tipodoc_tipodoc = value;
        }
        private tipodoc _tipodoc_tipodoc;

        #endregion

        /// <summary>
        /// This sets nothing, so LazyLoader stays null unless the overload below is used.
        /// </summary>
        public ctasflu()
        {
        }

        public ctasflu(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    }
}
