using System;

namespace Welvidex.Protection.Managed
{
	/// <summary>
	/// Type of behavior to mimic (managed code super type)
	/// </summary>
	public enum LicenseModeCs
	{
		/// <summary>
		/// Members rely on implicit values from 0 in this order, matching LicenseMode, so inserting
		/// or reordering changes the number of every later member.
		/// </summary>
		NoLic,      
		Demo,       
		Eval,       
		Education,  
		Commercial, 
		Reseller,   
		Internal,
		HomeUse
	};

	/// <summary>
	/// Welvidex network license management mode
	/// </summary>
	public enum WelvidexNetworkLicenseModeCs
	{
		eRegistry = 0, // Get/Set the network license's parameters in the registry
		eMemory = 1, // Get/Set the network license's parameters in memory
		eXml = 2, // Get/Set the network license's parameters in memory and write them in "GNetparams.xml"
		eNone = 3, // Don't even use any parameters
	};

	/// <summary>
	/// Event type (managed code super type)
	/// </summary>
	public enum EventTypeCs
	{
		/// <summary>
		/// Values are explicit, so a new event kind should take an unused number rather than reuse
		/// or shift one.
		/// </summary>
		Unknown = 0,
		LaunchApp = 1,
		RunCommand = 2,
		MeasureTime = 3,
		ActivateLicense = 4,
		ReturnLicense = 5,
		ActivateTrial = 6,
		BorrowLicense = 7,
		NamedUserLogin = 8,
		NamedUserLogoff = 9,
	};
}
