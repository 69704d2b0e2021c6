using Fennetix.Common.Core;
using Fennetix.Common.Data.Core;
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Serialization;
using Fennetix.Common.Settings;
using ERP.Entities.Mobile;
using System;
using System.IO;
using System.Text.Json;
using System.Xml;
using System.Xml.Serialization;

namespace ERP.Core.Mobile
{
    /// <summary>
    /// Clase que maneja las configuraciones de empresa. Permite acceso en RW sincronizado a partir del fuerte tipado de las configuraciones.
    /// </summary>
    public class CompanySetting<T> : BindableBase, ICompanySetting<T>
    {
        #region <Fields>

        /// <summary>
        /// Valor por defecto del parámetro
        /// </summary>
        private T _DefaultValue;

        /// <summary>
        /// Unidad de trabajo
        /// </summary>
        private IUnitOfWork UOW { get; }

        /// <summary>
        /// Repositorio de la tabla de configuración de parámetros básicos
        /// </summary>
        private IRepository<paramconfig> ParamconfigRep;

        private string _Name;

        private bool _DeferredLoad;

        private bool _IsPendingEagerLoading;

        private bool _IsLoaded;

        private T _Value;

        #endregion </Fields>

        #region <Properties>

        /// <summary>
        /// Nombre de la configuración
        /// </summary>
        public string Name => _Name;

        /// <summary>
        /// Indica si la configuración se carga únicamente cuando es invocada
        /// </summary>
        public bool DeferredLoad => _DeferredLoad;

        /// <summary>
        /// Inica si la configuración debe cargarse de tipo Eager, pero ese momento no se ha logrado (por ejemplo: cuando al instanciar el padre, este aun no ha cargado todas las configuraciones).
        /// </summary>
        public bool IsPendingEagerLoading => _IsPendingEagerLoading;

        /// <summary>
        /// Indica si la configuración esta totalmente cargado
        /// </summary>
        public bool IsLoaded => _IsLoaded;

        /// <summary>
        /// Valor de la configuración. Lo administra el padre para el caso de los grupos. Para el caso de los ajustes independientes, entonces se administra de forma independiente.
        /// </summary>
        public T Value
        {
            get
            {
                return _Value;
            }
            set
            {
                if (Equals(value, _Value))
                {
                    return;
                }

                _Value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        object ICompanySetting.Value { get => ValueInternal; set => ValueInternal = value; }

        private object ValueInternal
        {
            get => Value;
            set => Value = (T)value;
        }

        #endregion </Properties>

        #region <Constructor>

        /// <summary>
        /// Name and uow are required; with deferredLoad false the value is loaded at once, with
        /// true nothing is read until Load is called.
        /// </summary>
        public CompanySetting(string name, T defaultValue, IUnitOfWork uow, string serializedCurrentValue = null, bool deferredLoad = false, bool isLoaded = false)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (uow == null)
            {
                throw new ArgumentNullException(nameof(uow));
            }

            _Name = name;
            _DefaultValue = defaultValue;
            UOW = uow;
            _DeferredLoad = deferredLoad;
            ParamconfigRep = UOW.GetRepository<paramconfig>();

            // se carga siempre que NO sea DeferredLoad y NO viene en isLoaded. De esa forma se evita renderizar doblemente la información generando el Load dos veces
            if (!deferredLoad)
            {
                // isLoaded true means the caller already holds the current value, so the default
                // fallback in Load does not overwrite it.
                _IsLoaded = isLoaded;
                Load(serializedCurrentValue);
                // An eager setting with no serialized value only gets its default here and stays
                // marked pending, so the group's LoadAllSettings can still supply the stored
                // value.
                if (!IsLoaded)
                {
                    _IsPendingEagerLoading = true;
                }
            }
        }

        #endregion </Constructor>

        #region <Métodos>

        /// <summary>
        /// Carga el ajuste de manera síncrona
        /// </summary>
        public void Load(string serializedCurrentValue = null)
        {
            // XML is tried before JSON; a string that is neither throws, so corrupt stored values
            // stop the load instead of falling back to the default.
            if (serializedCurrentValue != null)// Si viene serializadoCurrentValue, entonces es por demanda cuando es llamado con un valor previamente cargado, es decir que solo se actualiza el valor del mismo
            {
                if (IsXml(serializedCurrentValue))
                {
                    // The XML root must match what XmlSerializer expects for T, as written by
                    // Save.
                    XmlSerializer ser = new XmlSerializer(typeof(T));
                    using (StringReader stringReader = new StringReader(serializedCurrentValue))
                    {
                        T loadedSetting = (T)ser.Deserialize(stringReader);
                        _Value = loadedSetting;
                    }
                }
                else if (IsJson(serializedCurrentValue))
                {
                    _Value = JsonSerializer.Deserialize<T>(serializedCurrentValue);
                }
                else
                    throw new Exception("No es una cadenaXML o JSON válida");

                _IsLoaded = true;
                _IsPendingEagerLoading = false;
            }
            else
            {// Si no viene serializadoCurrentValue, entonces tiene que cargar el valor de alguna forma

                // Deferred settings query the table themselves, one query per setting, and use the
                // default when no row exists.
                if (DeferredLoad)
                {
                    //Cargue diferido se apoya en el administrador de ajustes y se van cargando si son llamadas nuevamente
                    var serializedValue = ParamconfigRep.Get(c => c.id.Equals(Name))?.valor;// Si se encuentra en la BD, entonces convertir a objeto del tipo especificado desde XML o JSON

                    if (serializedValue != null)
                    {
                        T settingVal;
                        if (IsXml(serializedValue))
                        {
                            XmlSerializer ser = new XmlSerializer(typeof(T));
                            using (StringReader stringReader = new StringReader(serializedValue))
                            {
                                settingVal = (T)ser.Deserialize(stringReader);
                            }
                        }
                        else if (IsJson(serializedValue))
                        {
                            settingVal = JsonSerializer.Deserialize<T>(serializedValue);
                        }
                        else
                            throw new Exception("No es una cadenaXML o JSON válida");

                        _Value = settingVal;
                    }
                    else// Sino se encuentra se utiliza el valor por defecto
                    {
                        _Value = _DefaultValue;
                    }

                    _IsLoaded = true;
                }
                else if (!IsLoaded)
                {//Un caso especial de las configuraciones igentes que cuando aun no están cargadas son sobreescritas por valores por defecto. Cuando estas sean cargadas de forma eager, entonces no se reinicializaran por valores por defecto.

                    _Value = _DefaultValue;

                    if (IsPendingEagerLoading)
                    {
                        _IsPendingEagerLoading = false;
                        _IsLoaded = true;
                    }
                }
            }

            // After any Load the setting behaves as eager, so later calls without a value no
            // longer query the table.
            _DeferredLoad = false;
        }

        /// <summary>
        /// Guarda el ajuste
        /// </summary>
        public void Save(bool NoSave = false)
        {
            var paramconfig = ParamconfigRep.Get(c => c.id.Equals(this.Name));
            if (paramconfig != null)
            {
                paramconfig.valor = XmlSerialization.Serialize(this.Value);
                if (!NoSave)
                {
                    UOW.Save();
                }
            }
            else
            {
                paramconfig = new paramconfig
                {
                    id = this.Name,
                    valor = XmlSerialization.Serialize(this.Value)
                };

                ParamconfigRep.Add(paramconfig);
                if (!NoSave)
                {
                    UOW.Save();
                }
            }
        }

        /// <summary>
        /// Resetea el valor del parámetro
        /// </summary>
        public void Reset()
        {
            // Deletes the stored row and commits at once, then sets the default in memory, which
            // raises a change notification if the value differs.
            var paramconfig = ParamconfigRep.Get(c => c.id.Equals(this.Name));
            if (paramconfig != null)
            {
                ParamconfigRep.Remove(paramconfig);
                UOW.Save();
            }

            Value = _DefaultValue;
        }

        /// <summary>
        /// Serializa el valor a través de Fennetix.Common.Serialization.XmlSerialization.
        /// </summary>
        public string Serialize()
        {
            return XmlSerialization.Serialize(this.Value);
        }

        #endregion </Métodos>

        #region <StaticMethod>

        //Helpers
        public static bool IsXml(string input)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(input);
                return true; // Si la carga es exitosa, la cadena es un XML válido
            }
            catch (Exception)
            {
                return false; // Si ocurre una excepción, la cadena no es un XML válido
            }
        }

        public static bool IsJson(string input)
        {
            try
            {
                JsonDocument.Parse(input);
                return true; // Si el parseo es exitoso, la cadena es un JSON válido
            }
            catch (Exception)
            {
                return false; // Si ocurre una excepción, la cadena no es un JSON válido
            }
        }
        #endregion </StaticMethod>
    }
}
