/*
 * Parses a packed string of key and flag pairs into a list of Values items for binding. Null or
 * empty input is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ERP.Domain.Converters {
    [ValueConversion(typeof(string), typeof(bool))]
    public class StringToDictionaryConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value != null) {
                var ZestawValues = value.ToString();
                if (!string.IsNullOrEmpty(ZestawValues)) {
                    var wartosci = new List<Values>();
                    // The verbatim @"\n" is a backslash followed by n, not a newline, so pairs are
                    // separated by those two characters: "A;1\nB;0" gives A true and B false.
                    var lista1 = ZestawValues.Split(new string[] { @"\n" }, StringSplitOptions.None).ToList();
                    foreach (var item in lista1) {
                        // Every segment needs a ';'. Only the text "1" after the first ';' counts
                        // as true, so "A;yes" gives false.
                        if (item.Substring(item.IndexOf(";") + 1) == "1")
                            wartosci.Add(new Values(item.Substring(0, item.IndexOf(";")), true));
                        else
                            wartosci.Add(new Values(item.Substring(0, item.IndexOf(";")), false));
                    }
                    return wartosci;
                }
            }
            return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
    class Values {
        public string Key { get; set; }
        public bool Value { get; set; }
        public Values(string key, bool value) {
            this.Key = key;
            this.Value = value;
        }
    }
}
