using System;
using System.Data;

namespace ERP.DAL.Core
{
    public static class DataRecordExtension
    {
        /// <summary>
        /// Obtiene valor del datarecord segun alias, por defecto devuelve null.
        /// </summary>
        /// <remarks>Ejemplo, si es string, si es int, para otros casos se debe de invocar record[alias] directamente como object</remarks>
        /// <typeparam name="T">Tipo de valor a obtener.</typeparam>
        /// <param name="record"></param>
        /// <param name="name">Nombre Alias de la columna a obtener</param>
        /// <param name="defaultValue">Valor por defecto que va a contener el valor</param>
        /// <returns></returns>
        public static T GetAs<T>(this IDataRecord record, string name, T defaultValue = default)
        {
            object value = record[name];

            // Validar si es un campo fecha y dejarlo como nulo si viene nulo
            if (defaultValue is DateTime)
            {
                // Runs only when T is DateTime, since a null DateTime? default fails the test. A
                // null value becomes DateTime.MinValue; non-empty text is parsed with the current
                // culture.
                if (value == null || (value is string && !string.IsNullOrEmpty((string)value)))
                {
                    value = Convert.ToDateTime(value);
                }
                else if (!Convert.IsDBNull(value))
                {
                    value = (DateTime?)value;
                }
            }

            // DBNull always yields defaultValue, dates included.
            if (Convert.IsDBNull(value))
            {
                return defaultValue;
            }

            // Unboxing needs the exact stored type: an int column read as long throws
            // InvalidCastException.
            return (T)value;
        }

        /// <summary>
        /// Obtiene un valor de la base o devuelve el valor por defecto si no puede convertir el valor
        /// </summary>
        /// <remarks>Similar a as, solo que este está preparado para desacoplarse de la implementación del datarecord por paramétros</remarks>
        /// <typeparam name="T">Tipo de valor a obtener.</typeparam>
        /// <param name="record"></param>
        /// <param name="name">Nombre Alias de la columna a obtener</param>
        /// <param name="defaultValue">Valor por defecto que va a contener el valor</param>
        /// <returns></returns>
        public static T TryGetAs<T>(this IDataRecord record, string name, T defaultValue = default)
        {
            var value = record[name];
            if (Convert.IsDBNull(value))
            {
                return defaultValue;
            }

            // Unlike GetAs, a type mismatch returns defaultValue instead of throwing; a decimal
            // column read as double gives defaultValue.
            if (!(value is T))
            {
                return defaultValue;
            }

            return (T)value;
        }

        public static string GetAsString(this IDataRecord record, string name, string defaultValue = null)
        {
            var value = record[name];
            // DBNull and empty strings both come back as defaultValue; a non-string value throws on the
            // cast below.
            if (Convert.IsDBNull(value) || (value is string && string.IsNullOrEmpty((string)value)))
            {
                return defaultValue;
            }

            return (string)value;
        }

        public static string GetAsTrimmedString(this IDataRecord record, string name, string defaultValue = null)
        {
            var value = record[name];
            // Whitespace-only text also maps to defaultValue: "  " gives defaultValue and " ab " gives "ab".
            if (Convert.IsDBNull(value) || (value is string && string.IsNullOrWhiteSpace((string)value)))
            {
                return defaultValue;
            }

            return ((string)value)?.Trim();
        }
    }
}
