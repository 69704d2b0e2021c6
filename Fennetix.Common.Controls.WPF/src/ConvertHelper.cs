/*
 * Lets a converter parameter ask for negation by passing the exact, case-sensitive string
 * "NEGATE".
 */
using System;
using System.Windows;

namespace Fennetix.Common.Controls.WPF {
    public sealed class ConvertHelper {
        public const string NEGATE = "NEGATE";

        public static bool HasNegation(object parameter) {
            return object.Equals(parameter, NEGATE);
        }
    }
}
