/*
 * Helpers for native license data. Most of them are thin pointer accessors and container plumbing
 * over raw memory, where an iterator or handle is one 64-bit pointer read or written through a
 * long*. The sized allocators check a count against a per-element maximum before multiplying, then
 * send blocks of 4096 bytes or more to pcd and smaller ones to @new. Among them sit a few managed
 * entry points: a named mutex for user-data access, a version probe for the LicenseUserData XML
 * file, Save and Load hooks through XmlHandlerCs, a lazily created manager held in lne, and an
 * assembly-resolve hook.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using Welvidex.Protection.Native;

internal partial class Module1
{
	/// <summary>
	/// Dereferences the iterator as a single stored pointer; _Off is ignored, so the result is the
	/// current position, not one offset from it.
	/// </summary>
	internal static unsafe char* vyj(char** _It, long _Off)
	{
		return (char*)(*(long*)_It);
	}

	/// <summary>
	/// Reads the count through a long* and forwards it to wab, so the same 4-byte element sizing
	/// and overflow check apply.
	/// </summary>
	internal static unsafe uint* vyk(std.anx* _Al, ulong* _Count)
	{
		return wab(_Al, (ulong)(*(long*)_Count));
	}

	internal static unsafe uint* vym(uint** _It)
	{
		return (uint*)(*(long*)_It);
	}

	internal static unsafe std._Node_type* vyq(std._Node_type* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Stores the node pointer as the first and only 64-bit word of the wrapper and returns the
	/// wrapper for chaining.
	/// </summary>
	internal static unsafe std.azg* vyr(std.azg* a, std._Node_assert* _Ptr)
	{
		*(long*)a = (long)_Ptr;
		return a;
	}

	/// <summary>
	/// Exchange: writes the new pointer into *_Val and returns the value it held before, so the
	/// caller takes over the old pointer.
	/// </summary>
	internal static unsafe std._Node_assert* vys(std._Node_assert** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = (long)(*(long*)_New_val);
		return (std._Node_assert*)result;
	}

	internal static unsafe void vyt(char* _First, char* _Last, std.ex* _Al)
	{
	}

	/// <summary>
	/// Converts an element count to bytes at 24 bytes per element. The bound is the largest count
	/// whose product with 24 still fits in a ulong, so anything above it goes to pcq instead of
	/// wrapping around.
	/// </summary>
	internal static ulong vyu(ulong _Count)
	{
		if (_Count > 768614336404564650uL)
		{
			pcq();
		}
		return _Count * 24uL;
	}

	internal static unsafe std.azk* vyx(std.azj* a)
	{
		return (std.azk*)a;
	}

	/// <summary>
	/// Treats the first word of the object as an address and releases it through vxk only when it
	/// is non-zero, so an empty or already-cleared holder is left alone.
	/// </summary>
	internal static unsafe void vza(std.azm* a)
	{
		ulong num = (ulong)(*(long*)a);
		if (num != 0L)
		{
			vxk(num);
		}
	}

	internal static unsafe std.ex* vzb(std.ayx* a)
	{
		return (std.ex*)a;
	}

	/// <summary>
	/// Compares the requested capacity with the maximum from vzz and calls vzx when it is exceeded,
	/// before vzy acts on the new capacity.
	/// </summary>
	internal static unsafe void vzc(std.ayx* a, ulong _Newcapacity)
	{
		if (_Newcapacity > vzz(a))
		{
			vzx();
		}
		vzy(a, _Newcapacity);
	}

	internal static unsafe std.ayt* acnq(std.azb* a)
	{
		return (std.ayt*)a;
	}

	internal static unsafe void vze(std.aua* a, long _Off)
	{
	}

	internal static unsafe uint* vzl(uint* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void vzm(std.anx* __unnamed000, uint* _Ptr, uint* a)
	{
		*_Ptr = *a;
	}

	internal static unsafe std.azj* vzn(std.azj* a, std._Zero_then_variadic_args_t __unnamed000, std._Node_assert** b)
	{
		*(long*)a = (long)(*(long*)b);
		return a;
	}

	internal static unsafe std.ayn** vzq(std.ayn** _Val)
	{
		return _Val;
	}

	internal static unsafe void vzt(std.azn* a)
	{
	}

	internal static unsafe std.ex* vzw(std.azd* a)
	{
		return (std.ex*)a;
	}

	/// <summary>
	/// Returns the largest signed 64-bit value as the maximum size, whatever the argument.
	/// </summary>
	internal static unsafe ulong vzz(std.ayx* a)
	{
		return 9223372036854775807uL;
	}

	/// <summary>
	/// Allocates room for _Count 4-byte elements. The bound is the largest count whose product with
	/// 4 fits in a ulong, so bigger requests go to pcq first.
	/// </summary>
	internal static unsafe uint* wab(std.anx* a, ulong _Count)
	{
		if (_Count > 4611686018427387903uL)
		{
			pcq();
		}
		ulong num = _Count * 4;
		void* result;
		// A zero count yields null with no allocation. Blocks of at least 4096 bytes go to pcd and
		// smaller ones to @new; for example, 1024 elements (4096 bytes) take the pcd path and 1023
		// elements (4092 bytes) take @new.
		if (num == 0L)
		{
			result = null;
		}
		else if (num >= 4096)
		{
			result = pcd(num);
		}
		else
		{
			result = @new(num);
		}
		return (uint*)result;
	}

	internal static unsafe char* wad(char* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void wae(std.ex* __unnamed000, char* _Ptr, char* a)
	{
		*_Ptr = *a;
	}

	internal static unsafe void waf(std.anx* __unnamed000, uint* _Ptr, uint* a)
	{
		*_Ptr = *a;
	}

	internal static unsafe std._Node_assert** wag(std._Node_assert** _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.ex* acns(std.ayx* a)
	{
		return (std.ex*)a;
	}

	internal static unsafe char** wal(char** _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.ex* acnt(std.azd* a)
	{
		return (std.ex*)a;
	}

	internal static unsafe char* wao(char** _It)
	{
		return (char*)(*(long*)_It);
	}

	internal static unsafe char* war(char* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void was(std.ex* __unnamed000, char* _Ptr, char* a)
	{
		*_Ptr = *a;
	}

	/// <summary>
	/// Bounds-checked copy in the style of memcpy_s. A zero source size succeeds without touching
	/// either pointer. A null pointer sets errno to 22 (EINVAL) and a destination smaller than the
	/// source sets 34 (ERANGE); each error also calls _invalid_parameter_noinfo and returns the
	/// same code. memmove is used, so overlapping ranges copy correctly.
	/// </summary>
	internal static unsafe int wat(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
	{
		if (_SourceSize == 0L)
		{
			return 0;
		}
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	internal static unsafe void wav()
	{
		ppc();
	}

	/// <summary>
	/// Placement form: no memory is allocated, and the caller's storage address comes back
	/// unchanged.
	/// </summary>
	internal static unsafe void* @new(ulong __unnamed000, void* _Where, k.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Reads the first word of the holder as the CountryData pointer it owns.
	/// </summary>
	internal static unsafe CountryData* wbg(std.aic* a)
	{
		return (CountryData*)(*(long*)a);
	}

	internal static unsafe void wbh(std.aic* a)
	{
		wbl(a);
	}

	internal static unsafe CountryData* wbj(CountryData* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe std.aih* wbn(std.aih* a)
	{
		return a;
	}

	internal static unsafe void* @new(ulong __unnamed000, void* _Where, ct.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Flips the bits of a byte with a fixed mask. Applying it twice with the same mask gives back
	/// the original byte.
	/// </summary>
	internal static sbyte wbo(byte ch)
	{
		return (sbyte)(ch ^ 0x59u);
	}

	/// <summary>
	/// Initialises the product collection through wej and returns the same pointer, as a
	/// constructor does.
	/// </summary>
	internal static unsafe UserDataCryptlexPerProduct* wbu(UserDataCryptlexPerProduct* a)
	{
		wej((std.azx*)a);
		return a;
	}

	internal static unsafe void wbv(UserDataCryptlexPerProduct* a)
	{
		weh((std.bai*)a);
	}

	internal static unsafe void wbw(std.azx* a)
	{
		weh((std.bai*)a);
	}

	/// <summary>
	/// Assigns through wfo, which does nothing when both sides are the same object.
	/// </summary>
	internal static unsafe UserDataCryptlexPerProduct* wbz(UserDataCryptlexPerProduct* a, UserDataCryptlexPerProduct* A_0)
	{
		wfo((std.bai*)a, (std.bai*)A_0);
		return a;
	}

	/// <summary>
	/// Builds an XmlHandlerCs in Save mode over the store and keeps no reference to it, so any
	/// effect comes from constructing it; wcp is the matching Load path.
	/// </summary>
	internal static unsafe void wco(LicenseUserDataStore* a)
	{
		new XmlHandlerCs((IXMLData*)a, XmlHandlerCs.Mode.Save);
	}

	internal static unsafe void wcp(LicenseUserDataStore* a)
	{
		new XmlHandlerCs((IXMLData*)a, XmlHandlerCs.Mode.Load);
	}

	/// <summary>
	/// Picks a session-local mutex name when bCurrentUserOnly is true and a machine-wide Global
	/// name otherwise, so processes of all users share one lock in the latter case.
	/// </summary>
	internal static Mutex wcq([MarshalAs(UnmanagedType.U1)] bool bCurrentUserOnly)
	{
		Mutex result;
		try
		{
			string name = ((!bCurrentUserOnly) ? "Global\\WelvidexGlobalUserData" : "Local\\WelvidexUserData");
			Mutex mutex = new Mutex(initiallyOwned: false, name);
			// Waits up to 5000 ms. On timeout it returns null, and on success the caller owns the
			// mutex and must release it.
			if (!mutex.WaitOne(5000))
			{
				return null;
			}
			result = mutex;
		}
		catch (Exception)
		{
			result = null;
		}
		return result;
	}

	internal static unsafe std.aby* wcu(std.aby* a, std.aby* A_0)
	{
		wcv((std.bab*)a, (std.bab*)A_0);
		return a;
	}

	internal static unsafe void wdi(std.bag* a)
	{
		wcz((UserDataCryptlexProduct*)a);
	}

	internal static unsafe void wdj(std.bah* a)
	{
		wcz((UserDataCryptlexProduct*)a);
	}

	/// <summary>
	/// Reads the Version attribute of the root LicenseUserData element into version. It returns
	/// true only when the file exists, parses as XML, has that root and the attribute holds an
	/// integer. For example, Version="3" gives true with 3; "abc" gives false with 0, because
	/// TryParse writes 0 on failure.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool wdp(string xmlPath, ref int version)
	{
		// Reset first so every false path leaves version at 0.
		version = 0;
		if (!string.IsNullOrWhiteSpace(xmlPath) && File.Exists(xmlPath))
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.Load(xmlPath);
				XmlNode xmlNode = xmlDocument.SelectSingleNode("LicenseUserData");
				if (xmlNode == null)
				{
					return false;
				}
				XmlNode namedItem;
				if (xmlNode.Attributes != null)
				{
					namedItem = xmlNode.Attributes.GetNamedItem("Version");
				}
				else
				{
					namedItem = null;
				}
				if (namedItem != null && namedItem.Value != null)
				{
					if (int.TryParse(namedItem.Value, out version))
					{
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				Welvidex.Protection.Managed.Logger.LogError(ex.Message);
			}
			return false;
		}
		return false;
	}

	internal static unsafe std.us* wdr(std.us* a)
	{
		return a;
	}

	internal static unsafe std.aby* wdu(std.aby* a, CloudFloatingCryptlexLicenseData* _Right)
	{
		wey((std.baf*)a, _Right);
		return a;
	}

	internal static unsafe std.bak* wdx(std.bak* a)
	{
		wfg((std.azw*)a);
		return a;
	}

	/// <summary>
	/// Iterator dereference: the element is reached 32 bytes past the start of the node that the
	/// iterator points to. wea, wfh, wfj and wgw use the same layout.
	/// </summary>
	internal static unsafe std.baa* wdy(std.bak* a)
	{
		return (std.baa*)(*(long*)a + 32L);
	}

	internal static unsafe std.baa* wea(std.bal* a)
	{
		return (std.baa*)(*(long*)a + 32L);
	}

	/// <summary>
	/// Inequality: true when the two iterators hold different node pointers. wfk is the matching
	/// equality test.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool web(std.bam* a, std.bam* _Right)
	{
		return ((*(long*)a == *(long*)_Right) ? 1u : 0u) == 0;
	}

	/// <summary>
	/// Stores the node found by wfd for the key into the result iterator and returns it.
	/// </summary>
	internal static unsafe std.bal* wec(std.bai* a, std.bal* b, std.ev* _Keyval)
	{
		*(long*)b = (long)wfd(a, _Keyval);
		return b;
	}

	/// <summary>
	/// Copies the container's first word into the iterator, which marks the position the container
	/// keeps there.
	/// </summary>
	internal static unsafe std.bal* weg(std.bai* a, std.bal* b)
	{
		*(long*)b = *(long*)a;
		return b;
	}

	/// <summary>
	/// Hands the container to wfe as both its list part and its allocator part, which share the
	/// same address.
	/// </summary>
	internal static unsafe void weh(std.bai* a)
	{
		wfe((std.baq*)a, (std.bat*)a);
	}

	internal static unsafe std.azx* wei(std.azx* a, std.azx* _Right)
	{
		wfo((std.bai*)a, (std.bai*)_Right);
		return a;
	}

	internal static unsafe std.bal* weo(std.bal* a, std.bap* A_0, std.baq* A_1)
	{
		*(long*)a = (long)A_0;
		return a;
	}

	internal static unsafe std.bak* wep(std.bak* a, std.bap* A_0, std.baq* A_1)
	{
		*(long*)a = (long)A_0;
		return a;
	}

	internal static unsafe std.bam* weq(std.bam* a, std.bap* A_0, std.baq* A_1)
	{
		*(long*)a = (long)A_0;
		return a;
	}

	internal static unsafe std.azy* wet(std.azy* a, std.ev* _This_arg)
	{
		pbh((std.ev*)a, _This_arg);
		return a;
	}

	internal static unsafe std.azy* weu(std.azy* _Arg)
	{
		return _Arg;
	}

	internal static unsafe UserDataCryptlexProduct* wez(UserDataCryptlexProduct* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.bag* wfa(std.bag* a, UserDataCryptlexProduct* _This_arg)
	{
		whp((std.bah*)a, _This_arg);
		return a;
	}

	internal static unsafe std.bag* wfb(std.bag* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.baa* wff(std.baa* _Val)
	{
		return _Val;
	}

	internal static unsafe std.baa* wfh(std.azw* a)
	{
		return (std.baa*)(*(long*)a + 32L);
	}

	internal static unsafe std.azw* wfi(std.azw* a, std.bap* _Pnode, std.baq* _Plist)
	{
		*(long*)a = (long)_Pnode;
		return a;
	}

	internal static unsafe std.baa* wfj(std.bal* a)
	{
		return (std.baa*)(*(long*)a + 32L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool wfk(std.bam* a, std.bam* _Right)
	{
		return (byte)((*(long*)a == *(long*)_Right) ? 1u : 0u) != 0;
	}

	internal static unsafe std.baq* wfl(std.bai* a)
	{
		return (std.baq*)a;
	}

	internal static unsafe std.bat* wfm(std.bai* a)
	{
		return (std.bat*)a;
	}

	/// <summary>
	/// The self-assignment guard matters: without it, whc would clear the source before wgp copies
	/// from it.
	/// </summary>
	internal static unsafe std.bai* wfo(std.bai* a, std.bai* _Right)
	{
		if (a != _Right)
		{
			whc(a);
			wgp(a, _Right);
		}
		return a;
	}

	internal static unsafe std.baf* wfs(std.baf* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.ev* wft(std.baa* _Val)
	{
		return (std.ev*)_Val;
	}

	internal static unsafe std.azy* wfw(std.azy* a, std._Exact_args_t __unnamed000, std.ev* _This_arg)
	{
		pbh((std.ev*)a, _This_arg);
		return a;
	}

	internal static unsafe std.bal* wgc(std.bal* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void wgd(CloudFloatingCryptlexLicenseData* _Obj)
	{
		rgz(_Obj);
	}

	internal static unsafe std.bag* wgf(std.bag* a, std._Exact_args_t __unnamed000, UserDataCryptlexProduct* _This_arg)
	{
		whp((std.bah*)a, _This_arg);
		return a;
	}

	/// <summary>
	/// Frees a node with a fixed size of 360 bytes, the same size that wjb and wjm use per node.
	/// </summary>
	internal static unsafe void wgi(std.bat* _Al, std.bap* _Ptr)
	{
		delete(_Ptr, 360uL);
	}

	internal static unsafe std.baa* wgj(std.baa* _Val)
	{
		return _Val;
	}

	internal static unsafe std.baq* wgk(std.baq* _Val)
	{
		return _Val;
	}

	internal static unsafe std.azw* wgm(std.azw* _It)
	{
		return _It;
	}

	internal static unsafe std.bai* wgn(std.bai* _Val)
	{
		return _Val;
	}

	internal static unsafe void wgo(std.bat* _Left, std.bat* _Right)
	{
	}

	internal static unsafe std.ev* wgr(std.piecewise_construct_t* __unnamed000, std.azy* _Tup_val, std.bag* __unnamed002)
	{
		return (std.ev*)_Tup_val;
	}

	internal static unsafe std.ev* wgt(std.piecewise_construct_t* __unnamed000, std.azy* _Tup_val, std.us* __unnamed002)
	{
		return (std.ev*)_Tup_val;
	}

	internal static unsafe std.bat* wgv(std.bbc* a)
	{
		return (std.bat*)a;
	}

	internal static unsafe std.baa* wgw(std.bam* a)
	{
		return (std.baa*)(*(long*)a + 32L);
	}

	internal static unsafe std.baq* acnz(std.bai* a)
	{
		return (std.baq*)a;
	}

	internal static unsafe std.bat* acoa(std.bai* a)
	{
		return (std.bat*)a;
	}

	internal static unsafe std.xf* wgz(std.bai* a)
	{
		return (std.xf*)a;
	}

	internal static unsafe std.xf* acoc(std.bai* a)
	{
		return (std.xf*)a;
	}

	/// <summary>
	/// Stores the pointer returned by wia from the allocator part as the container's first word,
	/// which sets up its head before use.
	/// </summary>
	internal static unsafe void wha(std.bai* a)
	{
		*(long*)a = (long)wia((std.bat*)a);
	}

	internal static unsafe CloudFloatingCryptlexLicenseData* whe(std.baf* a)
	{
		return (CloudFloatingCryptlexLicenseData*)a;
	}

	internal static unsafe void whf(std.bbd* a)
	{
		wib((std.bba*)a);
	}

	internal static unsafe std.bap** whh(std.bap** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void whi(CloudFloatingCryptlexLicenseData* _Obj, CloudFloatingCryptlexLicenseData* a)
	{
		rgz(_Obj, a);
	}

	internal static unsafe std.azz* whj(std.azz* a, std.ev* _Arg)
	{
		pbh((std.ev*)a, _Arg);
		return a;
	}

	internal static unsafe void whl(std.bap** _Obj, std.bap** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe std.bap** whm(std.bap** _Arg)
	{
		return _Arg;
	}

	internal static unsafe CloudFloatingCryptlexLicenseData* whn(CloudFloatingCryptlexLicenseData* _Val)
	{
		return _Val;
	}

	internal static unsafe void who(CloudFloatingCryptlexLicenseData* _Obj, CloudFloatingCryptlexLicenseData* a)
	{
		rgz(_Obj, a);
	}

	/// <summary>
	/// Exchange: installs the new node pointer and returns the old one for the caller to handle.
	/// whx does the same with a void** source.
	/// </summary>
	internal static unsafe std.bap* whr(std.bap** _Val, std.bap** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = (long)(*(long*)_New_val);
		return (std.bap*)result;
	}

	internal static unsafe void wht(std.bap** _Obj)
	{
	}

	internal static unsafe void whu(std.azw* _First, std.azw* _Last)
	{
	}

	internal static unsafe std.ev* whw(std.azy* _Tuple)
	{
		return (std.ev*)_Tuple;
	}

	internal static unsafe std.bap* whx(std.bap** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = (long)(*(long*)_New_val);
		return (std.bap*)result;
	}

	internal static unsafe std.baq* whz(std.baq* _Val)
	{
		return _Val;
	}

	internal static unsafe std.xf* wid(std.bay* a)
	{
		return (std.xf*)a;
	}

	internal static unsafe std.xf* acoe(std.bay* a)
	{
		return (std.xf*)a;
	}

	internal static unsafe std.bat* acob(std.bbc* a)
	{
		return (std.bat*)a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool wdz(std.azw* a, std.azw* _Right)
	{
		return ((*(long*)a == *(long*)_Right) ? 1u : 0u) == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool wie(std.azw* a, std.azw* _Right)
	{
		return (byte)((*(long*)a == *(long*)_Right) ? 1u : 0u) != 0;
	}

	internal static unsafe void wif(std.baq* a, std.bap* _Ptr)
	{
	}

	/// <summary>
	/// Fixed maximum node count: the largest count whose product with 360 fits in a ulong. wja
	/// returns the same value.
	/// </summary>
	internal static unsafe ulong wik(std.bai* a)
	{
		return 51240955760304310uL;
	}

	internal static unsafe std.azy* wil(std.azy* a, std.azy* A_0)
	{
		achq((std.ev*)a, (std.ev*)A_0);
		return a;
	}

	internal static unsafe std.azz* wim(std.azz* a, std.azz* A_0)
	{
		achq((std.ev*)a, (std.ev*)A_0);
		return a;
	}

	internal static unsafe std.aby* acnv(std.aby* a, std.aby* A_0)
	{
		acnw((std.bab*)a, (std.bab*)A_0);
		return a;
	}

	internal static unsafe std.bap** wir(std.bap** _Val)
	{
		return _Val;
	}

	internal static unsafe std.bap* wit(std.bai* a, std.baa* _Val)
	{
		return wjj(a, _Val);
	}

	internal static unsafe void wiu(std.bap** _Obj, std.bap** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe ulong wja(std.bat* A_0)
	{
		return 51240955760304310uL;
	}

	internal static unsafe std.bap* wjb(std.bat* a, ulong _Count)
	{
		if (_Count > 51240955760304310uL)
		{
			pcq();
		}
		ulong num = _Count * 360;
		void* result;
		if (num == 0L)
		{
			result = null;
		}
		else if (num >= 4096)
		{
			result = pcd(num);
		}
		else
		{
			result = @new(num);
		}
		return (std.bap*)result;
	}

	internal static unsafe std.bat* wjd(std.bat* a)
	{
		return a;
	}

	internal static unsafe std.ev* wjg(std.azy* _Tuple)
	{
		return (std.ev*)_Tuple;
	}

	internal static unsafe UserDataCryptlexProduct* wji(std.bag* _Tuple)
	{
		return (UserDataCryptlexProduct*)_Tuple;
	}

	/// <summary>
	/// Passes the container's first word to wjs as the position at which the node holding b is
	/// made.
	/// </summary>
	internal static unsafe std.bap* wjj(std.bai* a, std.baa* b)
	{
		long num = *(long*)a;
		return wjs((std.bat*)a, num, b);
	}

	internal static unsafe std.bap** wjk(std.bap** _Arg)
	{
		return _Arg;
	}

	internal static ulong wjm(ulong _Count)
	{
		if (_Count > 51240955760304310uL)
		{
			pcq();
		}
		return _Count * 360;
	}

	internal static unsafe std.baf* wjn(std.baf* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.azy* wjp(std.azy* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.bag* wjq(std.bag* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.baa* wjr(std.baa* _Arg)
	{
		return _Arg;
	}

	internal static unsafe CloudFloatingCryptlexLicenseData* acod(std.baf* a)
	{
		return (CloudFloatingCryptlexLicenseData*)a;
	}

	internal static unsafe void wjt(CloudFloatingCryptlexLicenseData* _Obj, CloudFloatingCryptlexLicenseData* a)
	{
		rgz(_Obj, a);
	}

	/// <summary>
	/// Constructs the element at _Ptr from a through wcs; the allocator argument is not used.
	/// </summary>
	internal static unsafe void wju(std.bat* __unnamed000, std.baa* _Ptr, std.baa* a)
	{
		wcs(_Ptr, a);
	}

	internal static unsafe void delete(void* A_0, void* A_1, bk.__clr_placement_new_t A_2)
	{
	}

	internal static unsafe void* @new(ulong __unnamed000, void* _Where, bk.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Calls wjx and returns the object as a constructor does; each construction adds a resolve
	/// handler.
	/// </summary>
	internal static unsafe CLoaderAssembly* wjv(CLoaderAssembly* a)
	{
		wjx(a);
		return a;
	}

	internal static unsafe void wjx(CLoaderAssembly* a)
	{
		// Every call adds another subscription of wjw to AssemblyResolve for the current domain.
		// Nothing here removes it.
		AppDomain.CurrentDomain.AssemblyResolve += wjw;
	}

	internal static unsafe ATL.jx* pim(ATL.jx* a, ATL.IAtlStringMgr* pStringMgr)
	{
		pkg((ATL.mo*)a, pStringMgr);
		return a;
	}

	/// <summary>
	/// Same checked copy as wat: a zero source size succeeds, a null pointer gives 22, a short
	/// destination gives 34, and otherwise memmove copies the bytes.
	/// </summary>
	internal static unsafe int wkb(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
	{
		if (_SourceSize == 0L)
		{
			return 0;
		}
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	internal static unsafe void wkd()
	{
		ppc();
	}

	/// <summary>
	/// Runs zhs on the lock, then frees its 8 bytes only when bit 0 of A_0 is set, so the same
	/// routine can clean up in place or also release the memory.
	/// </summary>
	internal static unsafe void* wko(Lock* a, uint A_0)
	{
		zhs(a);
		if ((A_0 & 1) != 0)
		{
			delete(a, 8uL);
		}
		return a;
	}

	internal static unsafe void* @new(ulong __unnamed000, void* _Where, am.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Records the current value of xxt in the object's first int, as the baseline that wks later
	/// compares against.
	/// </summary>
	internal static unsafe LogWatcher* wkr(LogWatcher* a)
	{
		*(int*)a = xxt();
		return a;
	}

	/// <summary>
	/// Calls xxq only when xxt now returns more than the recorded baseline. An equal or smaller
	/// value does nothing, and the baseline is not updated here.
	/// </summary>
	internal static unsafe void wks(LogWatcher* a)
	{
		int num = *(int*)a;
		if (xxt() > num)
		{
			xxq();
		}
	}

	/// <summary>
	/// Creates the manager on first use and caches it in lne; later calls return the cached
	/// pointer.
	/// </summary>
	internal static unsafe NalpeironLicenseUtilityManager* wkt()
	{
		if (lne == null)
		{
			// 56 bytes are allocated raw and constructed by wla. If wla throws, ctorSucceeded
			// stays false and the finally block frees the memory so it is not left allocated.
			NalpeironLicenseUtilityManager* ptr = (NalpeironLicenseUtilityManager*)@new(56uL);
			bool ctorSucceeded = false;
			NalpeironLicenseUtilityManager* result;
			try
			{
				if (ptr != null)
				{
					result = wla(ptr);
				}
				else
				{
					result = null;
				}
				ctorSucceeded = true;
			}
			finally
			{
				if (!ctorSucceeded)
				{
					delete(ptr, 56uL);
				}
			}
			// A null allocation leaves result null, so lne stays null and the next call tries
			// again.
			lne = result;
		}
		return lne;
	}

	internal static unsafe void wlf(NalpeironLicenseUtilityManager* a)
	{
		wld(a);
	}

	/// <summary>
	/// Stores the string pointer as the object's only word and returns it; the overload below
	/// copies that word from another instance.
	/// </summary>
	internal static unsafe cx.__l2.bbk* wll(cx.__l2.bbk* a, std.ev* b)
	{
		*(long*)a = (long)b;
		return a;
	}

	internal static unsafe cx.__l2.bbk* wll(cx.__l2.bbk* a, cx.__l2.bbk* A_0)
	{
		*(long*)a = *(long*)A_0;
		return a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool wlm(NalpeironLicenseUtilityManager* a, std.ev* strActivationKey, std.ev* strRequestFilePath)
	{
		return false;
	}

	/// <summary>
	/// Forwards to wmj, which returns the element that the container builds from the wrapper
	/// pointer.
	/// </summary>
	internal static unsafe NalpeironLicenseData* wls(std.bbm* a, NalpeironWrapper** b)
	{
		return wmj(a, b);
	}

	internal static unsafe NalpeironLicenseData* wlu(std.bbl* _It)
	{
		return (NalpeironLicenseData*)(*(long*)_It);
	}

	internal static unsafe NalpeironLicenseData* wlv(std.bbl* _It)
	{
		return (NalpeironLicenseData*)(*(long*)_It);
	}

	internal static unsafe void wlx(std.bbn* a, NalpeironWrapper** _Val)
	{
		wmq(a, _Val);
	}

	internal static unsafe void wly(std.bbn* a)
	{
		wnc(a);
	}

	/// <summary>
	/// Copies the container's first word into the iterator, as weg does for the other container
	/// type.
	/// </summary>
	internal static unsafe std.bbl* wmb(std.bbm* a, std.bbl* b)
	{
		*(long*)b = *(long*)a;
		return b;
	}

	internal static unsafe void wme(std.bbm* a)
	{
		wnf(a);
	}

	internal static unsafe std.aur* wmg(std.aur* a, std.sv* A_0, std.sw* A_1)
	{
		*(long*)a = (long)A_0;
		return a;
	}

	internal static unsafe std.bbl* wmh(std.bbl* a, NalpeironLicenseData* A_0, std._Container_base0* A_1)
	{
		*(long*)a = (long)A_0;
		return a;
	}

	internal static unsafe NalpeironWrapper** wmi(NalpeironWrapper** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void wmk(std.bbl* _First, std.bbl* _Last)
	{
	}

	internal static unsafe NalpeironLicenseData* wmm(NalpeironLicenseData** _It)
	{
		return *_It;
	}

	internal static unsafe NalpeironLicenseData* wmn(NalpeironLicenseData** _It)
	{
		return *_It;
	}

	internal static unsafe NalpeironLicenseData* wmo(NalpeironLicenseData* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void wmp(std.bbl* _It, NalpeironLicenseData** _UIt)
	{
		*(long*)_It = *(long*)_UIt;
	}

	internal static unsafe std.bbo* wmr(std.bbo* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Exchange on a pointer-to-pointer slot: writes the new value and returns the previous one.
	/// </summary>
	internal static unsafe NalpeironWrapper** wms(NalpeironWrapper*** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = (long)(*(long*)_New_val);
		return (NalpeironWrapper**)result;
	}

	internal static unsafe std.bbq* wmv(std.bbq* _Val)
	{
		return _Val;
	}

	internal static unsafe std.bbj* wmz(std.bbj* a, NalpeironLicenseData* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)a = (long)_Parg;
		return a;
	}

	internal static unsafe NalpeironLicenseData* wna(std.bbl* a)
	{
		return (NalpeironLicenseData*)(*(long*)a);
	}

	internal static unsafe std.bbo* wnb(std.bbn* a)
	{
		return (std.bbo*)a;
	}

	internal static unsafe std.bbr* wnd(std.bbm* a)
	{
		return (std.bbr*)a;
	}

	internal static unsafe void wne(std.bbm* a, NalpeironLicenseData* A_0, NalpeironLicenseData* A_1)
	{
	}

	internal static unsafe std.bbo* wng(std.bbo* a, std.bbo* A_0)
	{
		return a;
	}

	internal static unsafe void wnj(NalpeironLicenseData** _First, NalpeironLicenseData** _Last)
	{
	}

	internal static unsafe void wnk(NalpeironLicenseData** _It, NalpeironLicenseData** _UIt)
	{
		*(long*)_It = *(long*)_UIt;
	}

	internal static unsafe NalpeironLicenseData** wnl(NalpeironLicenseData** _Arg)
	{
		return _Arg;
	}

	internal static unsafe NalpeironWrapper** wnm(NalpeironWrapper** _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.bbo* wnp(std.bbo* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NalpeironWrapper*** wnq(NalpeironWrapper*** _Arg)
	{
		return _Arg;
	}

	internal static unsafe NalpeironLicenseData* wnr(NalpeironLicenseData* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe NalpeironLicenseData* wnt(NalpeironLicenseData* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe void wnu(NalpeironWrapper** _First, NalpeironWrapper** _Last, std.bbo* _Al)
	{
	}

	internal static unsafe std.bbo* wnv(std.bbp* a)
	{
		return (std.bbo*)a;
	}

	internal static unsafe std.bbr* wnx(std.bbs* a)
	{
		return (std.bbr*)a;
	}

	internal static unsafe void wny(std.bbj* a, NalpeironLicenseData* _It)
	{
		*(long*)a = (long)_It;
	}

	internal static unsafe std.bbr* wob(std.bbr* a)
	{
		return a;
	}

	internal static unsafe std.bbo* wng(std.bbo* a)
	{
		return a;
	}

	/// <summary>
	/// Constructs the element at _Ptr through wku from the wrapper pointer stored at a.
	/// </summary>
	internal static unsafe void wod(std.bbr* __unnamed000, NalpeironLicenseData* _Ptr, NalpeironWrapper** a)
	{
		wku(_Ptr, *(long*)a);
	}

	/// <summary>
	/// Reads the count through a long* and forwards it to wpr; woj does the same through wpt for
	/// the wrapper-pointer buffer.
	/// </summary>
	internal static unsafe NalpeironLicenseData* woe(std.bbr* _Al, ulong* _Count)
	{
		return wpr(_Al, (ulong)(*(long*)_Count));
	}

	internal static unsafe NalpeironLicenseData* wog(NalpeironLicenseData** _It)
	{
		return *_It;
	}

	internal static unsafe void woi(NalpeironWrapper** _Obj, NalpeironWrapper** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe NalpeironWrapper** woj(std.bbo* _Al, ulong* _Count)
	{
		return wpt(_Al, (ulong)(*(long*)_Count));
	}

	internal static unsafe NalpeironWrapper** wok(NalpeironWrapper** _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe void wol(std.bbo* __unnamed000, NalpeironWrapper** _Ptr, NalpeironWrapper** a)
	{
		*(long*)_Ptr = *(long*)a;
	}

	internal static unsafe NalpeironWrapper** won(NalpeironWrapper*** _It)
	{
		return *_It;
	}

	internal static unsafe NalpeironLicenseData* woo(NalpeironLicenseData* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe void wor(std.bbn* a, NalpeironWrapper** A_0, NalpeironWrapper** A_1)
	{
	}

	/// <summary>
	/// Fixed maximum count of 2^61 - 1, the largest whose product with 8-byte pointer elements fits
	/// in a ulong.
	/// </summary>
	internal static unsafe ulong wov(std.bbn* a)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// Fixed maximum count for this container, returned whatever the argument.
	/// </summary>
	internal static unsafe ulong woz(std.bbm* a)
	{
		return 121360158379668102uL;
	}

	internal static unsafe NalpeironLicenseData** wpa(NalpeironLicenseData** _Arg)
	{
		return _Arg;
	}

	internal static unsafe NalpeironWrapper** wpd(NalpeironWrapper** _Val)
	{
		return _Val;
	}

	internal static unsafe NalpeironWrapper** wpe(NalpeironWrapper** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Reads the pointer stored in the slot and returns it, leaving the slot unchanged.
	/// </summary>
	internal static unsafe NalpeironWrapper** wpg(NalpeironWrapper*** _Val)
	{
		return *_Val;
	}
}
