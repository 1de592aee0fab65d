/*
 * An attribute that carries nullability flags as a byte array, built either from one byte or from
 * a whole array.
 */
using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Indicates that the compiler has emitted nullability annotations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// Wraps the single byte in a one-element array.
        /// </summary>
        public NullableAttribute(byte i)
        {
            NullableFlags = new byte[] { i };
        }

        /// <summary>
        /// Keeps the caller's array reference rather than copying it.
        /// </summary>
        public NullableAttribute(byte[] i)
        {
            NullableFlags = i;
        }
    }
}
