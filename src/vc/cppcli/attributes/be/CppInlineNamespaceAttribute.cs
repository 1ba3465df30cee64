/*
 * Marks an assembly, any number of times, with an attribute that stores no data.
 */
using System;

namespace vc.cppcli.attributes.be
{
	[AttributeUsage(AttributeTargets.Assembly,AllowMultiple = true)]
	internal class CppInlineNamespaceAttribute
		: Attribute
	{
		public CppInlineNamespaceAttribute (string namespaceName)
		{
		}
	}
}
