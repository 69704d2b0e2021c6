/*
 * Represents a coded cost area owned by an empresa. codigo and nombre call OnPropertyChanged, the
 * ctasconceptonomi and nomina collections and the empresa reference are read through the injected
 * loader delegate, and ToString joins code and name.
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
    public class areacosto : BindableBase
    {
        private string _codigo;
        private string _nombre;
        private int _empresaID;
        private ICollection<ctasconceptonomi> _ctasconceptonomis;
        private ICollection<nomina> _nominas;
        private empresa _empresa;


        public areacosto(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public string codigo
        {
            get { return _codigo; }
            set { _codigo = value; OnPropertyChanged( "codigo" ); }
        }
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged( "nombre" ); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged( "empresaID" ); }
        }
        public virtual ICollection<ctasconceptonomi> ctasconceptonomis
        {
            get { return LazyLoader.Load(this, ref _ctasconceptonomis); }
            set { _ctasconceptonomis = value; }
        }
        public virtual ICollection<nomina> nominas
        {
            get { return LazyLoader.Load(this, ref _nominas); }
            set { _nominas = value; }
        }
        public virtual empresa empresa
        {
            // The getter calls Load only when ShoudLoadNavigationProperty accepts the cached
            // empresa's id together with empresaID.
            get { return ShoudLoadNavigationProperty(_empresa?.id,empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

        public areacosto()
        {
            // Both collections start as empty HashSets through their setters, so a new instance
            // has non-null backing fields before any loader is attached.
            ctasconceptonomis = new HashSet<ctasconceptonomi>();
            nominas = new HashSet<nomina>();
        }

        public override string ToString()
        {
            // For example, codigo "10" and nombre "Planta" yield "10 - Planta", and if both are
            // null the result is " - ".
            return codigo + " - " + nombre;
        }
    }

}
