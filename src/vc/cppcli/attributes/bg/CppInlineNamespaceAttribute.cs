/*
 * Assembly attribute, allowed many times, whose namespace-name argument is accepted but not
 * stored.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace vc.cppcli.attributes.bg;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
internal class CppInlineNamespaceAttribute(string namespaceName) : Attribute
{
}
