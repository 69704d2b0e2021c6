/*
 * Formats a localized resource string with bound arguments and keeps the result current when the
 * UI culture changes. Convert takes the resource key from the converter parameter, treats the
 * first bound value as the element being bound, and passes the rest to string.Format; along the
 * way it records the element and hooks its Loaded and Unloaded events. On a culture change the
 * constructor's handler stores the new culture and re-runs the multi-bindings of every recorded
 * element, which calls Convert again with that culture.
 */
using MaterialDesignThemes.Wpf;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ERP.Core.Converters
{
    public class ResourceKeyFormatterConverter : IMultiValueConverter
    {
        #region Properties

        /// <summary>
        /// Elements whose bindings use this instance, keyed by their GetHashCode value; Unloaded
        /// removes an entry and Loaded restores it.
        /// </summary>
        private Dictionary<int, DependencyObject> _dependencyObjects;
        /// <summary>
        /// Culture for resource lookups: taken from the first Convert call, then replaced only by
        /// UI culture changes, and shared by all bindings of this instance.
        /// </summary>
        private CultureInfo _culture;

        #endregion

        #region Constructor
        public ResourceKeyFormatterConverter()
        {
            _dependencyObjects = new Dictionary<int, DependencyObject>();

            Infralution.Localization.Wpf.CultureManager.UICultureChanged += (sender, e) =>
            {
                if (_dependencyObjects != null)
                {
                    _culture = Infralution.Localization.Wpf.CultureManager.UICulture;

                    foreach (var dependencyObject in _dependencyObjects.Values)
                    {
                        var multiBindingExpressions = _getMultiBindingExpressions(dependencyObject);

                        foreach (var multiBindingExpression in multiBindingExpressions)
                        {
                            multiBindingExpression.UpdateTarget();
                        }
                    }
                }
            };
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Lazily yields up to two expressions: the HintAssist.Hint multi-binding, then the one on
        /// the text or content property matching the element type; other element types yield only
        /// the hint.
        /// </summary>
        private IEnumerable<MultiBindingExpression> _getMultiBindingExpressions(DependencyObject dependencyObject)
        {
            if (dependencyObject != null)
            {
                // Aggiorno eventuali contenuti dell'hintAssist
                var hintAssistMultiBindingExpression = BindingOperations.GetMultiBindingExpression(dependencyObject, HintAssist.HintProperty);
                if (hintAssistMultiBindingExpression != null)
                {
                    yield return hintAssistMultiBindingExpression;
                }

                DependencyProperty targetProperty = null;
                if (dependencyObject is Label)
                {
                    targetProperty = Label.ContentProperty;
                }
                else if (dependencyObject is TextBlock)
                {
                    targetProperty = TextBlock.TextProperty;
                }
                else if (dependencyObject is TextBox)
                {
                    targetProperty = TextBox.TextProperty;
                }
                else if (dependencyObject is Button)
                {
                    targetProperty = ContentControl.ContentProperty;
                }

                if (targetProperty != null)
                {
                    hintAssistMultiBindingExpression = BindingOperations.GetMultiBindingExpression(dependencyObject, targetProperty);
                    if (hintAssistMultiBindingExpression != null)
                    {
                        yield return hintAssistMultiBindingExpression;
                    }
                }
            }
        }

        /// <summary>
        /// Dropping the entry on unload lets a later Loaded add it again and refresh it, catching
        /// any culture change that happened meanwhile.
        /// </summary>
        private void _onElementUnloaded(object sender, RoutedEventArgs e)
        {
            _dependencyObjects.Remove(sender.GetHashCode());
        }

        private void _onElementLoaded(object sender, RoutedEventArgs e)
        {
            var dependencyObject = (DependencyObject)sender;
            var dependencyObjectHashCode = dependencyObject.GetHashCode();
            // An element already recorded is neither added nor refreshed a second time.
            if (!_dependencyObjects.ContainsKey(dependencyObjectHashCode))
            {
                _dependencyObjects.Add(dependencyObjectHashCode, dependencyObject);

                foreach (var multiBindingExpression in _getMultiBindingExpressions(dependencyObject))
                {
                    multiBindingExpression.UpdateTarget();
                }
            }
        }

        #endregion

        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var key = (string)parameter;
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            // Only the first call adopts the binding's culture; later calls keep the stored one,
            // so a new culture arrives only through the UICultureChanged handler.
            if (_culture == null)
            {
                _culture = culture;
            }

            string formatValue = App.Resources.GetByKey(key, default, _culture);

            if (values.Length < 1)
            {
                return string.Empty;
            }

            // The first value must be the element itself or null; a null element is not tracked
            // but the text is still formatted.
            var dependencyObject = (DependencyObject)values[0];

            if (dependencyObject != null)
            {
                var dependencyObjectHashCode = dependencyObject.GetHashCode();
                if (!_dependencyObjects.ContainsKey(dependencyObjectHashCode))
                {
                    _dependencyObjects.Add(dependencyObjectHashCode, dependencyObject);

                    if (dependencyObject is FrameworkElement frameworkElement)
                    {
                        // Removing each handler before adding it keeps one subscription per
                        // element even when Convert records it again after an unload.
                        frameworkElement.Unloaded -= _onElementUnloaded;
                        frameworkElement.Unloaded += _onElementUnloaded;
                        frameworkElement.Loaded -= _onElementLoaded;
                        frameworkElement.Loaded += _onElementLoaded;
                    }
                }
            }

            // Example: resource text "{0} of {1}" with values [element, 3, 10] gives "3 of 10".
            var formattingValues = values.Skip(1).ToArray();

            return string.Format(formatValue, formattingValues);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
