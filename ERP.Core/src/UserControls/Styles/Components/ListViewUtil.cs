/*
 * Registers an attached string property "Name", owned by ListViewUtil, that any DependencyObject
 * can carry, read and written through GetName and SetName.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;


namespace ERP.Core.UserControls.Styles.Components
{
    public class ListViewUtil
    {
        /// <summary>
        /// The empty-string default means GetName returns "" rather than null on objects where no
        /// value was ever set.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.RegisterAttached("Name",
                                                                                                      typeof(string),
                                                                                                      typeof(ListViewUtil),
                                                                                                      new UIPropertyMetadata(""));

        public static string GetName(DependencyObject obj)
        {
            return (string)obj.GetValue(ListViewUtil.NameProperty);
        }

        public static void SetName(DependencyObject obj, string value)
        {
            obj.SetValue(ListViewUtil.NameProperty, value);
        }
    }
}
