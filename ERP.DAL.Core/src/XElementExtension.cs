using System;
using System.Globalization;
using System.Xml.Linq;

namespace ERP.DAL.Core
{
    public static class XElementExtension
    {
        /// <summary>
        /// Obtiene un valor del elemento o devuelve el valor por defecto si no existe o viene vacio
        /// </summary>
        /// <remarks>Similar a as, solo que este está preparado para desacoplarse de la implementación del datarecord por paramétros</remarks>
        /// <typeparam name="T">Tipo de valor a obtener.</typeparam>
        /// <param name="record"></param>
        /// <param name="name">Nombre Alias de la columna a obtener</param>
        /// <param name="defaultValue">Valor por defecto que va a contener el valor</param>
        /// <returns></returns>
        public static T TryGetAs<T>(this XElement record, string name, T defaultValue = default)
        {
            // Only the first direct child with this name, in no namespace, is read.
            var xValue = record.Element(name);
            if (xValue == null)
            {
                return defaultValue;
            }

            // Validamos antes del cast a string por que si no sale error de conversion 
            if (string.IsNullOrEmpty(xValue.Value))
            {
                return defaultValue;
            }

            // Si el valor a retornar es un booleano, pero lo que tiene es un 1, entonces nos lo formatea
            var value = (object)xValue.Value;
            // Only "1" gives true; "0", "true" and any other text give false. Applies only when
            // defaultValue is a non-null bool or T is a nullable bool.
            if ((defaultValue is bool || typeof(T) == typeof(bool?)) && value is string)
            {
                // Todos los valores a false
                // Limpiamos para saber si es solo tiene un 0 -> Es un false y si es 1 retornamos el true
                object retValueBooleano = false;
                if ((string)value == "0")
                {
                    retValueBooleano = false;
                }
                else if ((string)value == "1")
                {
                    retValueBooleano = true;
                }

                return (T)retValueBooleano;
            }

            // Here value is always a string; it is converted to T (or its underlying type when nullable).
            var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
        }
    }
}
