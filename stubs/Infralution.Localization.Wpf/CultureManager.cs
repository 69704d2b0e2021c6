// Stand-in for Infralution.Localization.Wpf.CultureManager, a commercial library that NuGet does not serve here: it switches the thread's UI culture and tells listeners.
using System;
using System.Globalization;
using System.Threading;

namespace Infralution.Localization.Wpf
{
    /// <summary>
    /// Holds the application's UI culture. Setting it changes the current thread's UI culture (and,
    /// with <see cref="SynchronizeThreadCulture"/>, its formatting culture too) and raises
    /// <see cref="UICultureChanged"/> so that views can read their texts again.
    /// </summary>
    public static class CultureManager
    {
        private static CultureInfo _uiCulture;

        public static event EventHandler UICultureChanged;

        /// <summary>When true, the thread's formatting culture follows the UI culture.</summary>
        public static bool SynchronizeThreadCulture { get; set; }

        public static CultureInfo UICulture
        {
            get => _uiCulture ?? Thread.CurrentThread.CurrentUICulture;
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                if (Equals(value, _uiCulture))
                    return;

                _uiCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
                if (SynchronizeThreadCulture)
                {
                    // A neutral culture ("es") has no number or date formats: take its specific one.
                    var formatting = value.IsNeutralCulture ? CultureInfo.CreateSpecificCulture(value.Name) : value;
                    Thread.CurrentThread.CurrentCulture = formatting;
                    CultureInfo.DefaultThreadCurrentCulture = formatting;
                }
                UICultureChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
