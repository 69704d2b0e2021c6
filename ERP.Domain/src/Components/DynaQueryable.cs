/*
 * Exposes a provider and expression, both set from outside, as a queryable sequence of Entity.
 * Enumerating it runs Provider.Execute on Expression and casts the result to a sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Domain.Components {
    public class DynaQueryable<Entity> : IQueryable<Entity> {

        public Type ElementType { get; set; }
        public System.Linq.Expressions.Expression Expression { get; set; }
        public IQueryProvider Provider { get; set; }
        public System.Collections.Generic.IEnumerator<Entity> GetEnumerator() {
            return ((IEnumerable<Entity>)Provider.Execute(Expression)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return ((IEnumerable)Provider.Execute(Expression)).GetEnumerator();
        }
    }
}
