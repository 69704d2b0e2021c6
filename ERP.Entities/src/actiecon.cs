/*
 * Represents a coded record with a name, a decimal pretecree value and an owning empresa. Scalar
 * properties call OnPropertyChanged in their setters, and three navigation properties go through
 * the injected loader delegate: two collections and a single empresa reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace ERP.Entities
{
    public class actiecon : BindableBase
    {
        private string _codigo;
        private string _nombre;
        private decimal _pretecree;
        private int _empresaID;
        private ICollection<empresa> _empresas;
        private ICollection<tercero> _terceros;
        private empresa _empresa;


        public actiecon(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public string codigo
        {
            get { return _codigo; }
            // The literal passed to OnPropertyChanged must stay equal to the property name,
            // because renaming codigo without updating it reports changes under the old name.
            set { _codigo = value; OnPropertyChanged( "codigo" ); }
        }
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged( "nombre" ); }
        }
        public decimal pretecree
        {
            get { return _pretecree; }
            set { _pretecree = value; OnPropertyChanged( "pretecree" ); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged( "empresaID" ); }
        }
        public virtual ICollection<empresa> empresas
        {
            get { return LazyLoader.Load(this, ref _empresas); }
            set { _empresas = value; }
        }
        public virtual ICollection<tercero> terceros
        {
            get { return LazyLoader.Load(this, ref _terceros); }
            set { _terceros = value; }
        }
        public virtual empresa empresa
        {
            // Load is called only when ShoudLoadNavigationProperty accepts the cached empresa's id
            // together with empresaID; that id is null when nothing is cached. Otherwise the
            // cached field is returned as it is.
            get { return ShoudLoadNavigationProperty(_empresa?.id,empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

        public actiecon()
        {
            empresas = new HashSet<empresa>();
            terceros = new HashSet<tercero>();
        }

        public override string ToString()
        {
            // Null parts concatenate as empty text, so codigo "01" with nombre "Ventas" gives "01
            // - Ventas", and a null nombre gives "01 - ".
            return codigo + " - " + nombre;
        }
    }

}
