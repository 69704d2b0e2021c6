/*
 * Holds one typed company setting whose value can come from a serialized string passed in, from
 * its paramconfig row, or from its default, and can write itself back to that row. Load checks
 * these sources in order: an explicit string is deserialized as XML or JSON, a deferred setting
 * queries its row by Name, and otherwise the default is applied. A non-deferred setting
 * constructed without a string is left pending, and the next Load call with no string finishes it
 * with the default. That is how CompanySettingsGroup completes settings missing from its batch.
 * Save and Reset write through the shared IUnitOfWork.
 */
using Fennetix.Common.Core;
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Settings;
using Fennetix.Common.Serialization;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Xml;
using System.Xml.Serialization;

namespace ERP.Core
{
    public class CompanySetting<T> : BindableBase, ICompanySetting<T>, ICompanySetting
    {
        private string _Name;
        private bool _DeferredLoad = false;
        /// <summary>
        /// Set when eager construction could not load a value; a later Load with no string then
        /// marks the setting loaded with its default.
        /// </summary>
        private bool _IsPendingEagerLoading = false;
        private bool _IsLoaded = false;
        /// <summary>
        /// Stays default(T), not _DefaultValue, until Load runs, so reading Value on a deferred
        /// setting before it loads returns default(T).
        /// </summary>
        private T _Value;
        private T _DefaultValue;

        // Constructor que permite setear un valor por defecto y diferir el valor actual; el constructor intenta cargar el valor de "ERP.Entities.paramconfig" respecto al parámetro "name" pasado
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

            // A deferred setting skips loading here; its first Load call reads the row.
            if (deferredLoad == false)
            {
                // When a string is given, Load sets the value and marks the setting loaded
                // whatever isLoaded says.
                _IsLoaded = isLoaded;
                Load(serializedCurrentValue);

                if (!IsLoaded)
                {
                    // Si no se pudo cargar el valor actual, se solicita cargar los valores pendientes 
                    _IsPendingEagerLoading = true;
                }
            }
        }

        #region Repositories
        private IUnitOfWork UOW { get; }
        private IRepository<paramconfig> ParamconfigRep;

        #endregion

        public string Name
        {
            get { return _Name; }
        }

        public bool DeferredLoad
        {
            get { return _DeferredLoad; }
        }

        public bool IsPendingEagerLoading
        {
            get { return _IsPendingEagerLoading; }
        }

        // Indica si el valor actual ya cargó
        // Esto permite que no se lea el valor actual más de una vez
        public bool IsLoaded
        {
            get { return _IsLoaded; }
        }

        /// <summary>
        /// Propiedad que permite pasar un valor y reportar los eventos correspondientes
        /// </summary>
        public T Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // Equal values return early, so no change notification is raised. Load writes
                // _Value directly and never raises one.
                if (Equals(value, _Value))
                    return;

                _Value = value;

                OnPropertyChanged();
            }
        }

        object ICompanySetting.Value
        {
            get { return ValueInternal; }
            set { ValueInternal = value; }
        }

        object ValueInternal
        {
            get { return Value; }
            // A value that is not a T throws InvalidCastException, and for a value-type T a null
            // fails as well.
            set { Value = (T)value; }
        }

        /// <summary>
        /// With a string, XML is tried before JSON: "&lt;boolean&gt;true&lt;/boolean&gt;" goes to
        /// XmlSerializer, while "true" fails XML parsing and JsonSerializer reads it as true; any
        /// other text throws. With no string on a deferred setting, the row whose id equals Name is
        /// parsed the same way, and a missing row or null valor gives the default. Otherwise the
        /// default is applied, and the setting counts as loaded only if it was pending.
        /// </summary>
        public void Load(string serializedCurrentValue = null)
        {
            if (serializedCurrentValue != null)
            {
                if (IsXml(serializedCurrentValue))
                {
                    var ss = new XmlSerializer(typeof(T));

                    using (StringReader sr = new StringReader(serializedCurrentValue))
                    {
                        T result = (T)ss.Deserialize(sr);
                        _Value = result;
                    }
                }
                else if (IsJson(serializedCurrentValue))
                {
                    _Value = JsonSerializer.Deserialize<T>(serializedCurrentValue);
                }
                else
                {
                    throw new Exception("No es una cadenaXML o JSON válida");
                }

                _IsLoaded = true;
                _IsPendingEagerLoading = false;
            }
            else if (DeferredLoad)
            {
                string currentValue = null;

                paramconfig serializedSetting = ParamconfigRep.Get(c => c.id.Equals(Name));

                currentValue = serializedSetting?.valor;

                if (currentValue != null)
                {
                    T result;

                    if (IsXml(currentValue))
                    {
                        var ss = new XmlSerializer(typeof(T));

                        using (StringReader sr = new StringReader(currentValue))
                        {
                            result = (T)ss.Deserialize(sr);
                        }
                    }
                    else if (IsJson(currentValue))
                    {
                        result = JsonSerializer.Deserialize<T>(currentValue);
                    }
                    else
                    {
                        throw new Exception("No es una cadenaXML o JSON válida");
                    }

                    _Value = result;
                }
                else
                {
                    _Value = _DefaultValue;
                }

                _IsLoaded = true;
            }
            else if (!IsLoaded)
            {
                _Value = _DefaultValue;

                if (IsPendingEagerLoading)
                {
                    _IsPendingEagerLoading = false;
                    _IsLoaded = true;
                }
            }

            // Clearing this flag makes later Load calls without a string skip the database, so a
            // setting reads its row at most once.
            _DeferredLoad = false;
        }

        /// <summary>
        /// Stores Value, serialized by XmlSerialization, in the row whose id is Name, updating that
        /// row or adding a new one. Passing NoSave true leaves the change pending in the unit of
        /// work, so the caller can commit several settings with one Save.
        /// </summary>
        public void Save(bool NoSave = false)
        {
            paramconfig Paramconfig = ParamconfigRep.Get(c => c.id.Equals(Name));

            if (Paramconfig != null)
            {
                Paramconfig.valor = XmlSerialization.Serialize<T>(Value);

                if (!NoSave)
                {
                    UOW.Save();
                }
            }
            else
            {
                Paramconfig = new paramconfig();
                Paramconfig.id = Name;
                Paramconfig.valor = XmlSerialization.Serialize<T>(Value);

                ParamconfigRep.Add(Paramconfig);

                if (!NoSave)
                {
                    UOW.Save();
                }
            }
        }

        /// <summary>
        /// Deletes the stored row and commits at once. It then sets Value to the default through
        /// the setter, so listeners are notified if the value changed.
        /// </summary>
        public void Reset()
        {
            paramconfig Paramconfig = ParamconfigRep.Get(c => c.id.Equals(Name));

            if (Paramconfig != null)
            {
                ParamconfigRep.Remove(Paramconfig);
                UOW.Save();
            }

            Value = _DefaultValue;
        }

        public string Serialize()
        {
            return XmlSerialization.Serialize<T>(Value);
        }

        /// <summary>
        /// Any parse failure is reported as false rather than thrown.
        /// </summary>
        public static bool IsXml(string input)
        {
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml(input);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// JSON literals such as true, 12 or "text" count as valid, so simple values pass this
        /// check without XML.
        /// </summary>
        public static bool IsJson(string input)
        {
            try
            {
                JsonDocument.Parse(input);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
