using System;

namespace vc.cppcli.attributes.bw
{
	/// <summary>
	/// Same contract as the be variant; the namespace name is never kept, so only the attribute's
	/// presence counts.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly,AllowMultiple = true)]
	internal class CppInlineNamespaceAttribute
		: Attribute
	{
		public CppInlineNamespaceAttribute (string namespaceName)
		{
		}
	}
}
