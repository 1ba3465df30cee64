using System;
using vc.cppcli.attributes.bw;

namespace vc.cppcli.attributes.bw
{
	/// <summary>
	/// Same contract as the be variant; the name A_0 is never kept, so only the attribute's
	/// presence counts.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly,AllowMultiple = true)]
	internal class CppInlineNamespaceAttribute
		: Attribute
	{
		public CppInlineNamespaceAttribute (string A_0)
		{
		}
	}
}
