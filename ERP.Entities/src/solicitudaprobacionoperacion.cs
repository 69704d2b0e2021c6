/*
 * Records an operation for an empresa: a tipooperacion code, the operacion as text, a short
 * estado, and the usuariosolicita and usuarioautoriza strings. Each scalar setter stores its value
 * and raises OnPropertyChanged. The empresa getter returns the cached object unless
 * ShoudLoadNavigationProperty, comparing its id with empresaID, calls for LazyLoader.Load.
 */
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class solicitudaprobacionoperacion : BindableBase
    {
        private int _id;
        private int _empresaID;
        private int _tipooperacion;
        private string _operacion;
        /// <summary>
        /// A short with no check on assignment, so any value from -32768 to 32767 is accepted; a
        /// new instance starts at 0.
        /// </summary>
        private short _estado;
        private string _usuariosolicita;
        /// <summary>
        /// A plain string with no navigation property behind it; nothing here resolves it to
        /// another record.
        /// </summary>
        private string _usuarioautoriza;
        private empresa _empresa;
        public solicitudaprobacionoperacion(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

        public int tipooperacion
        {
            get { return _tipooperacion; }
            set { _tipooperacion = value; OnPropertyChanged("tipooperacion"); }
        }

        public string operacion
        {
            get { return _operacion; }
            set { _operacion = value; OnPropertyChanged("operacion"); }
        }

        public short estado
        {
            get { return _estado; }
            set { _estado = value; OnPropertyChanged("estado"); }
        }

        public string usuariosolicita
        {
            get { return _usuariosolicita; }
            set { _usuariosolicita = value; OnPropertyChanged("usuariosolicita"); }
        }

        public string usuarioautoriza
        {
            get { return _usuarioautoriza; }
            set { _usuarioautoriza = value; OnPropertyChanged("usuarioautoriza"); }
        }


        public virtual empresa empresa
        {
            get
            {
                if (ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            // Stores the object only, with no notification and no change to empresaID.
            set { _empresa = value; }
        }

        public solicitudaprobacionoperacion()
        {
        }

    }
}
