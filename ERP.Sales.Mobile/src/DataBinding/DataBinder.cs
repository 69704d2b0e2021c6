/*
 * Keeps a list of BindingX entries, each tying a view-model property, picked by a lambda, to a UI
 * refresh action and an optional data push action. Add records the property name, stores the
 * binding and refreshes the UI at once. The Update overloads pick bindings by selector text or by
 * member name; UI updates run on every match, Data updates only on two-way bindings.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ERP.Sales.Mobile.DataBinding
{
    public class DataBinder
    {
        ObservableCollection<BindingX> _Bindings = new ObservableCollection<BindingX>();

        /// <summary>
        /// A null or empty field counts as a match for any expected field; otherwise the match is
        /// exact and case-sensitive.
        /// </summary>
        public static bool MatchOrNullOrEmpty(string field, string expectedField)
        {
            if (string.IsNullOrEmpty(field))
                return true;

            return (field == expectedField);
        }

        public ObservableCollection<BindingX> Bindings => _Bindings;

        /// <summary>
        /// Añade una propiedad para el 'DataBinding'
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="selectorMember">Expresión lambda que expresa la propiedad en el 'ViewModel'. Ejemplo: () => ViewModel.Propiedad</param>
        /// <param name="updateUI">Método llamado para actualizar la propiedad en la interfaz de usuario</param>
        /// <param name="updateData">Método llamado para actualizar la propiedad en el 'ViewModel'</param>
        /// <returns></returns>
        public BindingX Add<T>(Expression<Func<T>> selectorMember, Action updateUI, Action updateData = null)
        {
            // Only a member access body such as () => ViewModel.Prop is accepted, since its member
            // name becomes the binding's key.
            if (!(selectorMember.Body is MemberExpression))
                throw new Exception("La expresión lambda suministrada no es válida para el 'DataBinding'. Expresión: " + selectorMember.Body.ToString());
            if (updateUI == null)
                throw new ArgumentNullException("updateUI");

            var member = (MemberExpression)selectorMember.Body;
            var dataMemberName = ((MemberExpression)selectorMember.Body).Member.Name;

            var binding = new BindingX(selectorMember, dataMemberName, updateUI, updateData);
            Bindings.Add(binding);
            binding.Update(BindWay.UI);

            return binding;
        }

        public void Update<T>(Expression<Func<T>> selectorMember = null, BindWay way = BindWay.UI)
        {
            foreach (var binding in Bindings)
            {
                // Selectors are compared by their expression text, not by reference; a null
                // selector picks every binding.
                if (selectorMember == null || (selectorMember.ToString() == binding.Selector.ToString()))
                {
                    // One-way bindings have no data action, so a Data update skips them.
                    if (way == BindWay.UI)
                        binding.Update(way);
                    else if (binding.IsTwoWay)
                        binding.Update(way);
                }                
            }
        }

        public void Update(string member, BindWay way = BindWay.UI)
        {
            foreach (var binding in Bindings)
            {
                if (binding.DataMember == member)
                {
                    if (way == BindWay.UI)
                        binding.Update(way);
                    else if (binding.IsTwoWay)
                        binding.Update(way);
                }
            }
        }

        public void UpdateIfMatch<T>(string member, string expectedField, BindWay way = BindWay.UI)
        {
            // Unlike MatchOrNullOrEmpty, a null or empty member matches only an identical
            // expectedField.
            if (expectedField == member) Update(expectedField, way);
        }
    }
}
