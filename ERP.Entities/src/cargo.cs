/*
 * Keeps a cargo tied to one empresa, one riesgo and one unidadorganizativa. The riesgo and
 * unidadorganizativa links are string keys compared with the related row's codigo, and the empresa
 * link is an int compared with empresa.id. Each scalar setter stores and notifies, and each
 * navigation is hidden from JSON and resolved on read through the LazyLoader delegate. ToString
 * reads the riesgo navigation to build a one-line label, so formatting a cargo can go through the
 * loader.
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
    public class cargo : BindableBase
    {
        private string _codigo;
        private string _nombre;
        private string _tipo;
        private string _riesgoID;
        private string _unidadorganizativaID;
        private int _empresaID;
        private ICollection<contrato> _contratos;
        private empresa _empresa;
        private riesgo _riesgo;
        private unidadorganizativa _unidadorganizativa;

        /// <summary>
        /// Chains to the parameterless constructor so _contratos is seeded before the loader is
        /// stored.
        /// </summary>
        public cargo(Action<object, string> lazyLoader)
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
    
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
    
        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }
    
        /// <summary>
        /// Changing riesgoID does not clear _riesgo. On the next read, the riesgo getter passes
        /// both the cached codigo and this key to the check that picks between Load and the stored
        /// field.
        /// </summary>
        public string riesgoID
        {
            get { return _riesgoID; }
            set
            {
                _riesgoID = value;
                OnPropertyChanged("riesgoID");
            }
        }
    
        public string unidadorganizativaID
        {
            get { return _unidadorganizativaID; }
            set
            {
                _unidadorganizativaID = value;
                OnPropertyChanged("unidadorganizativaID");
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
        public virtual ICollection<contrato> contratos
        {
            get { return LazyLoader.Load(this, ref _contratos); }
            set { _contratos = value; }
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
    
        [JsonIgnore]
        public virtual riesgo riesgo
        {
            get {
                // When no riesgo row is cached, the first argument is null rather than a codigo.
                if (ShoudLoadNavigationProperty(_riesgo?.codigo, this.riesgoID)) return LazyLoader.Load(this, ref _riesgo);
                else return _riesgo;
            }
            set { _riesgo = value; }
        }
    
        [JsonIgnore]
        public virtual unidadorganizativa unidadorganizativa
        {
            get {
                if (ShoudLoadNavigationProperty(_unidadorganizativa?.codigo, this.unidadorganizativaID)) return LazyLoader.Load(this, ref _unidadorganizativa);
                else return _unidadorganizativa;
            }
            set { _unidadorganizativa = value; }
        }

        public cargo()
        {
            contratos = new HashSet<contrato>();
        }

        /// <summary>
        /// Reads riesgo.nombre and riesgo.porcen_empleador; when riesgo resolves to null, both
        /// parts print empty.
        /// </summary>
        public override string ToString()
        {
            // Reading riesgo once into r means its getter, and any load it triggers, runs only
            // once for both uses below.
            var r = riesgo;
            // For example, codigo "A1", nombre "Op", riesgo nombre "Alto" and porcen_empleador 50
            // give "A1 - Op - Riesgo: Alto - % Riesgo : 0.5". A null codigo or nombre concatenates
            // as empty, and the quotient prints with the current culture's decimal separator.
            return codigo + " - " + nombre + " - Riesgo: " + r?.nombre + " - % Riesgo : " + (r?.porcen_empleador / 100m).ToString();
        }
    }
}
