/*
 * Builds an email subject from a configured template by filling brace placeholders with values
 * read from an entity model. A placeholder path may carry a format after a colon. That format is
 * removed from the template text and applied to the resolved value instead, so the template and
 * the value pairs both use the bare path.
 */
using ERP.Domain.Components;
using ERP.Domain.Utilities.String;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ERP.Domain.Helpers
{
    public static class EmailHelper
    {
        #region Methods

        public static string BuildDynamicMailSubject(object entityModel, string type)
        {
            // A blank template yields an empty subject.
            string subject = AppSettings.GetValue($"MailSettings.{type}:Subject");
            if (string.IsNullOrWhiteSpace(subject))
                return string.Empty;
            List<string> baseProperties = subject.ExtractFromBody("{", "}");
            if (baseProperties == null || !baseProperties.Any())
                return string.Empty;
            foreach (string property in baseProperties.Where(x => x.Contains(":")))
            {
                string formattingProperty = property.Split(':')[1];
                // For example, {OrderDate:dd.MM} becomes {OrderDate}, matching the key added
                // below.
                subject = subject.Replace($":{formattingProperty}", string.Empty);
            }

            List<KeyValuePair<string, object>> pairs = new List<KeyValuePair<string, object>>();
            foreach (string property in baseProperties)
            {
                string pathProperty = property;
                // Anything after a semicolon is dropped before the path is split from its format,
                // so Total:N2;x resolves path Total with format N2.
                if (pathProperty.Contains(';'))
                {
                    string[] formatSplit = pathProperty.Split(';');
                    pathProperty = formatSplit[0];
                }

                string path = pathProperty;
                string formattingPath = string.Empty;
                if (pathProperty.Contains(":"))
                {
                    path = pathProperty.Split(':')[0];
                    formattingPath = pathProperty.Split(':')[1];
                }

                object value = entityModel.GetDataContextPropertyValueFromPath(path);
                // A format is applied only to IFormattable values, using the current culture; any
                // other value is added as resolved.
                if (!string.IsNullOrWhiteSpace(formattingPath) && value is IFormattable)
                {
                    pairs.Add(new KeyValuePair<string, object>(path, ((IFormattable)value).ToString(formattingPath, CultureInfo.CurrentCulture)));
                }
                else
                {
                    pairs.Add(new KeyValuePair<string, object>(path, value));
                }
            }

            string annularSubject = subject.Format(pairs);
            return annularSubject;
        }

        #endregion
    }
}
