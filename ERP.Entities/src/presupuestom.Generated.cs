/*
 * Holds one presupuestom record (codigo, tipo, nombre, ano and audit fields) as a bindable object
 * that raises OnPropertyChanged from every scalar setter. Its presupuestos collection starts empty
 * and is read through LazyLoader.Load on each get. The empresa reference is loaded only when
 * ShoudLoadNavigationProperty, given the cached empresa's id and empresaID, returns true.
 */
namespace ERP.Entities
{
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
    public class presupuestom : Fennetix.Common.Core.BindableBase
    {
        /// <summary>
        /// Starting presupuestos as an empty HashSet lets new presupuesto items be added before
        /// anything is loaded.
        /// </summary>
        public presupuestom()
        {
            presupuestos = new HashSet<presupuesto>();
        }

        public presupuestom(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// codigo is the int key that presupuesto compares its presupuestomID against when loading
        /// this object.
        /// </summary>
        private int _codigo;
        public int codigo
        {
            get { return _codigo; }
            set { _codigo = value; OnPropertyChanged("codigo"); }
        }

        private string _tipo;
        public string tipo
        {
            get { return _tipo; }
            set { _tipo = value; OnPropertyChanged("tipo"); }
        }

        private string _nombre;
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged("nombre"); }
        }

        private int _ano;
        public int ano
        {
            get { return _ano; }
            set { _ano = value; OnPropertyChanged("ano"); }
        }

        private string _creadopor;
        public string creadopor
        {
            get { return _creadopor; }
            set { _creadopor = value; OnPropertyChanged("creadopor"); }
        }

        private Nullable<System.DateTime> _fcreo;
        public Nullable<System.DateTime> fcreo
        {
            get { return _fcreo; }
            set { _fcreo = value; OnPropertyChanged("fcreo"); }
        }

        private string _modifipor;
        public string modifipor
        {
            get { return _modifipor; }
            set { _modifipor = value; OnPropertyChanged("modifipor"); }
        }

        private Nullable<System.DateTime> _fupdate;
        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set { _fupdate = value; OnPropertyChanged("fupdate"); }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

    
        private ICollection<presupuesto> _presupuestos;
    
        /// <summary>
        /// Each read hands _presupuestos by ref to LazyLoader.Load. The setter replaces the set
        /// without raising a notification.
        /// </summary>
        public virtual ICollection<presupuesto> presupuestos
        {
            get { return LazyLoader.Load(this, ref _presupuestos); }
            set { _presupuestos = value; }
        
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

        /// <summary>
        /// Concatenation treats a null nombre as empty. For example, codigo 3 with no nombre prints
        /// "3-", and with nombre Anual it prints "3-Anual".
        /// </summary>
        public override string ToString()
        {
            return codigo + "-" + nombre;
        }
    }
}
