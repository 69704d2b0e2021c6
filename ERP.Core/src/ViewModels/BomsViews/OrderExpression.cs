/*
 * Holds a name with an OrderMode and joins both into one space-separated string.
 */
using System.Dynamic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.BomsViews
{
    public class OrderExpression
    {
        public string Name { get; set; }
        public OrderMode OrderMode { get; set; }
        public string DynamicString
        {
            get
            {
                // A null Name is treated as empty, so the result starts with the space.
                return Name + " " + OrderMode.ToString();
            }
        }
        public OrderExpression(string name, OrderMode orderMode)
        {
            Name = name;
            OrderMode = orderMode;
        }
    }
}
