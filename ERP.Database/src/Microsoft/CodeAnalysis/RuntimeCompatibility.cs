/*
 * Declares internal attribute types that record nullability as byte flags.
 * NullableContextAttribute holds one byte for a class, struct, method, interface or delegate,
 * while NullableAttribute holds an array of bytes for properties, fields, events, parameters,
 * return values and generic parameters.
 */
using System;
using System.Runtime.CompilerServices;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Empty marker attribute with no members and no usage restrictions of its own.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    { }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte e)
        {
            Flag = e;
        }
    }

    [AttributeUsage(
           AttributeTargets.Class
           | AttributeTargets.Property
           | AttributeTargets.Field
           | AttributeTargets.Event
           | AttributeTargets.Parameter
           | AttributeTargets.ReturnValue
           | AttributeTargets.GenericParameter,
           AllowMultiple = false,
           Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte e)
        {
            // The single-byte form is wrapped in a one-element array, so NullableFlags is an array
            // whichever constructor is used.
            NullableFlags = new[] { e };
        }

        public NullableAttribute(byte[] e)
        {
            NullableFlags = e;
        }
    }
}
