/*
 * Holds an activity record made of these parts: a start date with an optional time, an optional
 * end date and time, an optional duration split into hours and minutes, and string fields for
 * state, priority, place and contact. It also has flags for notificarporemail and publico. Scalar
 * setters call OnPropertyChanged. The two relation collections and the crmentidad reference are
 * read through the loader delegate injected by the second constructor. Built with the
 * parameterless constructor alone, the object never has LazyLoader assigned.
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
    public class actividad : BindableBase
    {
        private int _id;
        private string _tipoactivi;
        private DateTime _fecha;
        /// <summary>
        /// hora and horafinal are nullable TimeSpan values kept apart from the date fields, so a
        /// date can be stored without a time of day. fecha itself is non-nullable and defaults to
        /// DateTime.MinValue.
        /// </summary>
        private Nullable<System.TimeSpan> _hora;
        private Nullable<System.DateTime> _fechafinal;
        private Nullable<System.TimeSpan> _horafinal;
        private string _asunto;
        private bool _notificarporemail;
        /// <summary>
        /// Duration is held as two independent nullable ints. Nothing here folds minutes above 59
        /// into hours or checks the duration against fechafinal.
        /// </summary>
        private Nullable<int> _durahoras;
        private Nullable<int> _duraminutos;
        private string _estado;
        private string _prioridad;
        private string _lugar;
        private bool _publico;
        private string _tagdefc;
        private string _tagdefp;
        private string _contacto;
        private ICollection<cntactivirel> _cntactivireles;
        private ICollection<crmactivirel> _crmactivireles;
        private crmentidad _crmentidad;


        /// <summary>
        /// Runs the parameterless constructor first, so both collections are empty HashSets before
        /// the loader is stored.
        /// </summary>
        public actividad(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged( "id" ); }
        }
        public string tipoactivi
        {
            get { return _tipoactivi; }
            set { _tipoactivi = value; OnPropertyChanged( "tipoactivi" ); }
        }
        public DateTime fecha
        {
            get { return _fecha; }
            set { _fecha = value; OnPropertyChanged( "fecha" ); }
        }
        public Nullable<System.TimeSpan> hora
        {
            get { return _hora; }
            set { _hora = value; OnPropertyChanged( "hora" ); }
        }
        public Nullable<System.DateTime> fechafinal
        {
            get { return _fechafinal; }
            set { _fechafinal = value; OnPropertyChanged( "fechafinal" ); }
        }
        public Nullable<System.TimeSpan> horafinal
        {
            get { return _horafinal; }
            set { _horafinal = value; OnPropertyChanged( "horafinal" ); }
        }
        public string asunto
        {
            get { return _asunto; }
            set { _asunto = value; OnPropertyChanged( "asunto" ); }
        }
        public bool notificarporemail
        {
            get { return _notificarporemail; }
            set { _notificarporemail = value; OnPropertyChanged( "notificarporemail" ); }
        }
        public Nullable<int> durahoras
        {
            get { return _durahoras; }
            set { _durahoras = value; OnPropertyChanged( "durahoras" ); }
        }
        public Nullable<int> duraminutos
        {
            get { return _duraminutos; }
            set { _duraminutos = value; OnPropertyChanged( "duraminutos" ); }
        }
        public string estado
        {
            get { return _estado; }
            set { _estado = value; OnPropertyChanged( "estado" ); }
        }
        public string prioridad
        {
            get { return _prioridad; }
            set { _prioridad = value; OnPropertyChanged( "prioridad" ); }
        }
        public string lugar
        {
            get { return _lugar; }
            set { _lugar = value; OnPropertyChanged( "lugar" ); }
        }
        public bool publico
        {
            get { return _publico; }
            set { _publico = value; OnPropertyChanged( "publico" ); }
        }
        public string tagdefc
        {
            get { return _tagdefc; }
            set { _tagdefc = value; OnPropertyChanged( "tagdefc" ); }
        }
        public string tagdefp
        {
            get { return _tagdefp; }
            set { _tagdefp = value; OnPropertyChanged( "tagdefp" ); }
        }
        public string contacto
        {
            get { return _contacto; }
            set { _contacto = value; OnPropertyChanged( "contacto" ); }
        }
        public virtual ICollection<cntactivirel> cntactivireles
        {
            // Reads always go through Load. Assignments store the field directly and, unlike the
            // scalar properties, call no OnPropertyChanged.
            get { return LazyLoader.Load(this, ref _cntactivireles); }
            set { _cntactivireles = value; }
        }
        public virtual ICollection<crmactivirel> crmactivireles
        {
            get { return LazyLoader.Load(this, ref _crmactivireles); }
            set { _crmactivireles = value; }
        }
        public virtual crmentidad crmentidad
        {
            // There is no separate crmentidad key field. ShoudLoadNavigationProperty compares the
            // cached crmentidad's id, which is null when nothing is cached, with this activity's
            // own id. Load runs only when that check passes.
            get { return ShoudLoadNavigationProperty(_crmentidad?.id,id) ? LazyLoader.Load(this, ref _crmentidad) : _crmentidad; }
            set { _crmentidad = value; }
        }

        public actividad()
        {
            // These are assigned through the setters, which only store the field, so construction
            // calls no OnPropertyChanged.
            cntactivireles = new HashSet<cntactivirel>();
            crmactivireles = new HashSet<crmactivirel>();
        }
    }

}
