/*
 * Holds one presentacionpredef entry (nombre, factor, grupoID and empresaID) as a bindable object
 * whose setters raise OnPropertyChanged. It has no child collections, so the parameterless
 * constructor does nothing. Its empresa and grupo getters consult ShoudLoadNavigationProperty with
 * the cached object's key and the foreign-key field before calling LazyLoader.Load on the backing
 * field.
 */
namespace ERP.Entities
{
using System;
using ERP.Entities.Extensions;
    public class presentacionpredef : Fennetix.Common.Core.BindableBase
    {
        public presentacionpredef()
        {
        }

        /// <summary>
        /// LazyLoader is set only here; with the parameterless constructor it stays null.
        /// </summary>
        public presentacionpredef(Action<object, string> lazyLoader) : this()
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

        private string _nombre;
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged("nombre"); }
        }

        private int _factor;
        public int factor
        {
            get { return _factor; }
            set { _factor = value; OnPropertyChanged("factor"); }
        }

        private string _grupoID;
        public string grupoID
        {
            get { return _grupoID; }
            set { _grupoID = value; OnPropertyChanged("grupoID"); }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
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
    
        private grupo _grupo;
    
        public virtual grupo grupo
        {
            get
            {
            
                // grupo is matched on its codigo against the string grupoID, whereas empresa is
                // matched on id against the int empresaID.
                if (ShoudLoadNavigationProperty(_grupo?.codigo, grupoID))
                    return LazyLoader.Load(this, ref _grupo);
                return _grupo;
            }
            set {  _grupo = value; }
        }
    
    }
}
