/*
 * An empty internal sealed attribute with no members that other code can apply as a marker.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
