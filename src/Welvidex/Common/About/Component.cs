/*
 * Plain data holder for a component's name, integer build number and date string.
 */
using System;

namespace Welvidex.Common.About
{
    public class Component
    {
		public string Name { get; set; }
		public Int32 Build { get; set; }
		public string Date { get; set; }
	}
}
