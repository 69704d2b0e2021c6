/*
 * Holds one record made of five string fields (codigo, nombre, responsa, centro, subcentro) and an
 * int empresaID. Each value sits in a private field and passes its property name to
 * OnPropertyChanged when set. The one related object, empresa, is fetched through an injected
 * loader delegate. The getter uses empresaID together with the cached object's id to choose
 * between the cached copy and a Load call.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
namespace ERP.Entities
{
    public class depend : BindableBase
    {
        private string _codigo;
        private string _nombre;
        private string _responsa;
        private string _centro;
        private string _subcentro;
        private int _empresaID;
        private empresa _empresa;
        /// <summary>
        /// Chaining to this() runs the parameterless constructor first. Only this overload sets
        /// LazyLoader; the other leaves it null.
        /// </summary>
        public depend(Action<object, string> lazyLoader) : this(){
            
            this.LazyLoader = lazyLoader; 
        }
        private Action<object, string> LazyLoader { get; set; }
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
        public string responsa
        {
            get { return _responsa; }
            set
            {
                _responsa = value;
                OnPropertyChanged("responsa");
            }
        }
        public string centro
        {
            get { return _centro; }
            set
            {
                _centro = value;
                OnPropertyChanged("centro");
            }
        }
        public string subcentro
        {
            get { return _subcentro; }
            set
            {
                _subcentro = value;
                OnPropertyChanged("subcentro");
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
        public virtual empresa empresa
        {
            get
            {
                // `_empresa?.id` yields an int? that is null when nothing is cached, which is why
                // the first type argument is nullable while empresaID is a plain int. For example,
                // with nothing cached and empresaID 3, the call receives (null, 3).
                if (!ShoudLoadNavigationProperty<int?, int>(_empresa?.id, _empresaID))
                {
                    return _empresa;
                }
                return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                // Only the cached reference changes. empresaID keeps its old value and no
                // OnPropertyChanged is called.
                _empresa = value;
            }
        }
        public depend()
        {
        }
    }
}
