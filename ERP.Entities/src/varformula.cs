/*
 * Holds a named formula variable (type, name, code, expression and group) for one company, with
 * bindable scalar properties and a company navigation loaded on demand through the injected
 * delegate. ObtenerInfo combines the expression and the code into one display string.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class varformula : BindableBase
    {
        public varformula(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        private string _tipo;
        private string _nombre;
        private string _codigo;
        private string _expresion;
        private string _grupo;
        private int _empresaID;
        /// <summary>
        /// Backing field passed by ref to Load, so the loader can fill it in place and later reads
        /// can reuse the cached object.
        /// </summary>
        private empresa _empresa;

        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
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

        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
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

        public string expresion
        {
            get { return _expresion; }
            set
            {
                _expresion = value;
                OnPropertyChanged("expresion");
            }
        }

        public string grupo
        {
            get { return _grupo; }
            set
            {
                _grupo = value;
                OnPropertyChanged("grupo");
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
            // Passes the cached company's id (null while nothing is cached, via ?.) and empresaID
            // to ShoudLoadNavigationProperty, and hands its result to Load as the third argument.
            get => LazyLoader.Load(this, ref _empresa, ShoudLoadNavigationProperty(_empresa?.id, empresaID));
            // Assigns the field directly and raises no notification, unlike the scalar setters.
            set => _empresa = value;
        }

        public varformula()
        {
        }

        /// <summary>
        /// For expresion "a+b" and codigo "X" the result is "a+b,  nombre de variable: X", with two
        /// spaces after the comma; a null part concatenates as an empty string.
        /// </summary>
        public string ObtenerInfo()
        {
            return expresion + ",  nombre de variable: " + codigo;
        }
    }
}
