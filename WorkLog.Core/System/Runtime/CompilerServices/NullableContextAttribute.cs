using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Indicates that the compiler has emitted nullability annotations and provides
    /// the default nullability flag for unannotated constructs in this module or type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        /// <summary>
        /// Holds the single default nullability flag for unannotated members in its scope.
        /// </summary>
        public NullableContextAttribute(byte i)
        {
            Flag = i;
        }
    }
}
