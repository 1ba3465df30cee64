/*
 * Declares an assembly attribute, allowed several times per assembly, whose constructor ignores
 * its namespace argument. It also declares two empty classes with only parameterless constructors;
 * none of them holds state.
 */
#pragma warning disable IDE1006

#pragma warning disable CA1401
#pragma warning disable CS1480

#nullable enable
#nullable disable warnings

using System;

namespace vc.cppcli.attributes.bl {
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute
        : Attribute
    {
        public CppInlineNamespaceAttribute(string namespaceName)
        {
        }
    }
}

namespace vc.cppcli.modopts.bl {
    internal class IsChar16_t
    {
        public IsChar16_t()
        {
        }
    }

    internal class IsChar32_t
    {
        public IsChar32_t()
        {
        }
    }
}
