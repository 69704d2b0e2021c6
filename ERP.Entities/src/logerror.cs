/*
 * Holds one error log entry as a bindable entity, and each scalar property stores its field and
 * then raises OnPropertyChanged with its own name. The entry keeps a timestamp, a pc string and a
 * description, plus free-text snapshots of exception, document, items and itfpago information, and
 * the owning company's id. The empresa navigation property is fetched through LazyLoader.Load from
 * ERP.Entities.Extensions, using the held company's id and empresaID.
 */
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    using System;
    
    public class logerror : Fennetix.Common.Core.BindableBase
    {
        private int _id;
        /// <summary>
        /// fechahora is non-nullable, so it reads DateTime.MinValue until it is assigned.
        /// </summary>
        private DateTime _fechahora;
        private string _pc;
        private string _descripcion;
        /// <summary>
        /// The info fields are free text; nothing in this class limits their length or shape.
        /// </summary>
        private string _excepcioninfo;
        private string _documentinfo;
        private string _itemsinfo;
        private string _itfpagoinfo;
        private int _empresaID;

        private empresa _empresa;
    
        /// <summary>
        /// Constructor para las entidades que soportan carga diferida
        /// </summary>
        /// <param name="lazyLoader"></param>
        public logerror(Action<object, string> lazyLoader) : this()
        {
            // Stored after this() has run. An entry made with the parameterless constructor keeps
            // a null loader.
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Delegado para cargar las propiedades diferidas.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public int id { get => _id;
            set {
                _id = value;
                OnPropertyChanged(nameof(id));
            } 
        }

        public DateTime fechahora { get => _fechahora;
            set {
                _fechahora = value;
                OnPropertyChanged(nameof(fechahora));
            } 
        }

        public string pc { get => _pc;
            set {
                _pc = value;
                OnPropertyChanged(nameof(pc));
            } 
        }

        public string descripcion { get => _descripcion;
            set {
                _descripcion = value;
                OnPropertyChanged(nameof(descripcion));
            } 
        }

        public string excepcioninfo { get => _excepcioninfo;
            set {
                _excepcioninfo = value;
                OnPropertyChanged(nameof(excepcioninfo));
            } 
        }

        public string documentinfo { get => _documentinfo;
            set {
                _documentinfo = value;
                OnPropertyChanged(nameof(documentinfo));
            } 
        }

        public string itemsinfo { get => _itemsinfo;
            set {
                _itemsinfo = value;
                OnPropertyChanged(nameof(itemsinfo));
            } 
        }

        public string itfpagoinfo { get => _itfpagoinfo;
            set {
                _itfpagoinfo = value;
                OnPropertyChanged(nameof(itfpagoinfo));
            } 
        }

        public int empresaID { get => _empresaID;
            set {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            } 
        }

        /// <summary>
        /// The getter hands Load the field by reference, the held company's id (null if none) and
        /// empresaID. Assigning through the setter skips change notification.
        /// </summary>
        public virtual empresa empresa { get => LazyLoader.Load(this, ref _empresa, _empresa?.id, empresaID); set => _empresa = value; }

        public logerror()
        {
        }

    }

}
