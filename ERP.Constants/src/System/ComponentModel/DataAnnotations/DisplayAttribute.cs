/*
 * Defines an internal Display attribute holding only Description, allowed once on a class, method,
 * property, field or parameter.
 */
using System;

namespace System.ComponentModel.DataAnnotations

{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter,
       AllowMultiple = false)]
    sealed class DisplayAttribute : Attribute
    {
        public string Description { get; set; }
    }
}
