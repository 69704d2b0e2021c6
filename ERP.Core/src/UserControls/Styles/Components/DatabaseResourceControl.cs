using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// Host for the PermissionMode attached property; its change callbacks have empty bodies, so
    /// setting the mode does not change the element.
    /// </summary>
    public class DatabaseResourceControl : DependencyObject
    {
        private static void PermissionModePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void OnDataPermissionControlUnloaded(object sender, RoutedEventArgs e)
        {
        }

        public static void OnDataPermissionControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private static void OnDataPermissionControlIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void OnDataPermissionControlInitialized(object sender, EventArgs e)
        {
        }

        public static void DatabaseResourcePermissionModePropertyChanged(DependencyObject dependencyObject)
        {
        }
        /// <summary>
        /// Definit comment le composant FrameworkElement doit se comporter selon quelle valeur de ComponentPermissionType 
        /// lui est attachée dans XAML.
        /// 
        /// DISABLED: Grise le composant et empêche l'utilisateur d'interagir avec celui-ci. 
        /// HIDDEN: Cache le composant afin de l'empêcher de voir le composant sur la View. 
        /// NONE: N'effectue aucune modification sur le composant. 
        /// 
        /// </summary>
        [AttachedPropertyBrowsableForChildren(IncludeDescendants = true)]
        [AttachedPropertyBrowsableForType(typeof(Control))]
        public static DatabaseResourcePermissionMode GetPermissionMode(DependencyObject @object)
        {
            // The cast fails if the property was never set on the object and its default value is
            // null rather than an enum value.
            return (DatabaseResourcePermissionMode)@object.GetValue(PermissionModeProperty);
        }

        /// <summary>
        /// Setter 
        /// </summary>
        /// <param name="object"></param>
        /// <param name="value"></param>
        public static void SetPermissionMode(DependencyObject @object, DatabaseResourcePermissionMode value)
        {
            @object.SetValue(PermissionModeProperty, value);
        }

        /// <summary>
        /// Objet dependant du composant permettant de réceptionner la value de la DependencyProperty attachée au FrameworkElement en 
        /// XAML.
        /// </summary>
        public static readonly DependencyProperty PermissionModeProperty = DependencyProperty.RegisterAttached("PermissionMode", typeof(DatabaseResourcePermissionMode), typeof(DatabaseResourceControl), new PropertyMetadata(PermissionModePropertyChanged));


    }
}
