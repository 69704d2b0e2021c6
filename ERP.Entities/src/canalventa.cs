/*
 * Keeps a canalventa that can sit under a parent canalventa and belongs to one empresa. The parent
 * link is the string canalpadreID, matched against the parent's codigo; the empresa link is the
 * int empresaID, matched against empresa.id. Scalar setters store and then notify under the
 * property name. The child list, clientes, parent and empresa navigations are skipped by JSON and
 * resolved through the LazyLoader delegate.
 */
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Fennetix.Common.Core;
using Newtonsoft.Json;
namespace ERP.Entities
{
    public class canalventa : BindableBase
    {
        private string _codigo;
        private string _canalpadreID;
        private string _nombre;
        private int _empresaID;
        /// <summary>
        /// Children of this canalventa. Together with _canalpadre this forms a self-reference, and
        /// the JsonIgnore marks keep that cycle out of serialization.
        /// </summary>
        private ICollection<canalventa> _canalventas;
        private ICollection<cliente> _clientes;
        private canalventa _canalpadre;
        private empresa _empresa;

        public canalventa(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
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
    
        public string canalpadreID
        {
            get { return _canalpadreID; }
            set
            {
                _canalpadreID = value;
                OnPropertyChanged("canalpadreID");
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
    
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
    
        [JsonIgnore]
        public virtual ICollection<canalventa> canalventas
        {
            get { return LazyLoader.Load(this, ref _canalventas); }
            set { _canalventas = value; }
        }
    
        [JsonIgnore]
        public virtual ICollection<cliente> clientes
        {
            get { return LazyLoader.Load(this, ref _clientes); }
            set { _clientes = value; }
        }
    
        [JsonIgnore]
        public virtual canalventa canalpadre
        {
            get {
                // The cached parent's codigo (null if none is cached) and canalpadreID go to
                // ShoudLoadNavigationProperty. A false answer returns the field unchanged, which
                // may be null.
                if (ShoudLoadNavigationProperty(_canalpadre?.codigo, this.canalpadreID)) return LazyLoader.Load(this, ref _canalpadre);
                else return _canalpadre;
            }
            set { _canalpadre = value; }
        }
    
        [JsonIgnore]
        public virtual empresa empresa
        {
            get {
                if (ShoudLoadNavigationProperty(_empresa?.id, this.empresaID)) return LazyLoader.Load(this, ref _empresa);
                else return _empresa;
            }
            set { _empresa = value; }
        }

        /// <summary>
        /// Children and clients start as empty sets in the backing fields, so before any load they
        /// hold zero items instead of null.
        /// </summary>
        public canalventa()
        {
            canalventas = new HashSet<canalventa>();
            clientes = new HashSet<cliente>();
        }
    }
}
