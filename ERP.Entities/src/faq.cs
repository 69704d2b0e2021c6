/*
 * Holds a question-and-answer entry with a tag string, a status string and the licmoduloaplicacion
 * it belongs to. Setters store the value and notify by name. Both navigations load through the
 * delegate only when ShoudLoadNavigationProperty allows it. crmentidad is compared against this
 * faq's own id, because there is no separate foreign-key field for it; licmoduloaplicacion uses
 * moduloaplicacionID.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class faq : BindableBase
    {
        public faq(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        private string _pregunta;
        public string pregunta
        {
            get { return _pregunta; }
            set
            {
                _pregunta = value;
                OnPropertyChanged("pregunta");
            }
        }

        private string _respuesta;
        public string respuesta
        {
            get { return _respuesta; }
            set
            {
                _respuesta = value;
                OnPropertyChanged("respuesta");
            }
        }

        private string _tagdefc;
        public string tagdefc
        {
            get { return _tagdefc; }
            set
            {
                _tagdefc = value;
                OnPropertyChanged("tagdefc");
            }
        }

        /// <summary>
        /// estado is free text, and the setter enforces no set of allowed values.
        /// </summary>
        private string _estado;
        public string estado
        {
            get { return _estado; }
            set
            {
                _estado = value;
                OnPropertyChanged("estado");
            }
        }

        private int _moduloaplicacionID;
        public int moduloaplicacionID
        {
            get { return _moduloaplicacionID; }
            set
            {
                _moduloaplicacionID = value;
                OnPropertyChanged("moduloaplicacionID");
            }
        }

        private crmentidad _crmentidad;
        public virtual crmentidad crmentidad
        {
            // Passes this faq's id as the expected key, so assigning a new id changes the value
            // the cached crmentidad's id is compared with.
            get { if (!ShoudLoadNavigationProperty(_crmentidad?.id, id)) return _crmentidad; return LazyLoader.Load(this, ref _crmentidad, "crmentidad"); }
            set { _crmentidad = value; }
        }

        private licmoduloaplicacion _licmoduloaplicacion;
        public virtual licmoduloaplicacion licmoduloaplicacion
        {
            // moduloaplicacionID is a non-nullable int, so a new faq carries 0 until it is
            // assigned, and the check receives 0.
            get { if (!ShoudLoadNavigationProperty(_licmoduloaplicacion?.id, moduloaplicacionID)) return _licmoduloaplicacion; return LazyLoader.Load(this, ref _licmoduloaplicacion, "licmoduloaplicacion"); }
            set { _licmoduloaplicacion = value; }
        }

        public faq()
        {
        }
    }
}
