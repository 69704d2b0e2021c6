/*
 * Holds one proceso row as a bindable object with estado, fechahora, parametros, usuario, pc and
 * resultado; its setters raise OnPropertyChanged. The type refers to itself. idpadre points a row
 * at a parent proceso, exposed through proceso_idpadre, and the procesos collection holds proceso
 * items read via LazyLoader.Load. The parent and empresa getters call the loader only when
 * ShoudLoadNavigationProperty, given the cached object's id and the key field, returns true.
 */
namespace ERP.Entities
{
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
    public class proceso : Fennetix.Common.Core.BindableBase
    {
        public proceso()
        {
            // Each new proceso gets its own empty procesos set. Creating one does not build any
            // further proceso objects, so construction cannot recurse.
            procesos = new HashSet<proceso>();
        }

        public proceso(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

        /// <summary>
        /// Nullable, so a proceso can have no parent. In that case proceso_idpadre passes null as
        /// the key.
        /// </summary>
        private Nullable<int> _idpadre;
        public Nullable<int> idpadre
        {
            get { return _idpadre; }
            set { _idpadre = value; OnPropertyChanged("idpadre"); }
        }

        private int _estado;
        public int estado
        {
            get { return _estado; }
            set { _estado = value; OnPropertyChanged("estado"); }
        }

        private System.DateTime _fechahora;
        public System.DateTime fechahora
        {
            get { return _fechahora; }
            set { _fechahora = value; OnPropertyChanged("fechahora"); }
        }

        private string _parametros;
        public string parametros
        {
            get { return _parametros; }
            set { _parametros = value; OnPropertyChanged("parametros"); }
        }

        /// <summary>
        /// OnPropertyChanged fires only when a new array is assigned. Changing bytes inside the
        /// existing array raises nothing.
        /// </summary>
        private byte[] _versionfila;
        public byte[] versionfila
        {
            get { return _versionfila; }
            set { _versionfila = value; OnPropertyChanged("versionfila"); }
        }

        private string _usuario;
        public string usuario
        {
            get { return _usuario; }
            set { _usuario = value; OnPropertyChanged("usuario"); }
        }

        private string _pc;
        public string pc
        {
            get { return _pc; }
            set { _pc = value; OnPropertyChanged("pc"); }
        }

        private string _resultado;
        public string resultado
        {
            get { return _resultado; }
            set { _resultado = value; OnPropertyChanged("resultado"); }
        }

    
        private ICollection<proceso> _procesos;
    
        public virtual ICollection<proceso> procesos
        {
            get { return LazyLoader.Load(this, ref _procesos); }
            set { _procesos = value; }
            }

        private empresa _empresa;
    
        public virtual empresa empresa
        {
            get
            {
            
                if (ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return LazyLoader.Load(this, ref _empresa);
                return _empresa;
            }
            set {  _empresa = value; }
        }
    
        private proceso _proceso_idpadre;
    
        public virtual proceso proceso_idpadre
        {
            get
            {
            
                // With no cached parent and a null idpadre, the check receives two nulls. Once a
                // parent is cached, its id is compared with idpadre.
                if (ShoudLoadNavigationProperty(_proceso_idpadre?.id, idpadre))
                    return LazyLoader.Load(this, ref _proceso_idpadre);
                return _proceso_idpadre;
            }
            set {  _proceso_idpadre = value; }
        }
    
    }
}
