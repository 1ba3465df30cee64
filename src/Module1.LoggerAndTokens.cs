/*
 * Bridges native callers to the managed Logger and supplies small helpers over raw native memory.
 * The first methods turn a native wide-string argument into a managed string through achr and
 * Marshal.PtrToStringUni, recast the verbosity value by number into the managed enum, and forward
 * both to Logger. Next come a file-version check, a bounded random-number routine, and many
 * one-line accessors for node-based containers. The iterator-like values here keep a node pointer
 * in their first 8 bytes, read their element 32 bytes past that node, and compare by that pointer
 * alone. Nodes are freed with fixed sizes of 72, 48, 104 or 56 bytes, and the two assignment
 * helpers skip self-assignment before clearing and copying.
 */
using ATL;
using Welvidex.Protection.Managed;
using std;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Logs strMessage as an error. The native verbosity value is cast by its number, so the two
    /// enums must keep the same numeric values for each level. Returns whatever Logger.LogError
    /// reports, marshalled as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool xxo(ev* strMessage, Welvidex.Protection.Native.LogVerbosityLevel verbosity)
    {
        return Logger.LogError(Marshal.PtrToStringUni(new IntPtr(achr((gb*)strMessage))), (Welvidex.Protection.Managed.LogVerbosityLevel)verbosity);
    }

    /// <summary>
    /// Forwards an assertion to Logger.Assert, with the message converted from the native string
    /// the same way xxo does it. The condition is passed through unchanged, so whether anything is
    /// written when it is true or false is decided by Logger.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool xxp([MarshalAs(UnmanagedType.U1)] bool condition, ev* strMessage, Welvidex.Protection.Native.LogVerbosityLevel verbosity)
    {
        // achr yields the address of the string's characters, and PtrToStringUni reads UTF-16 code
        // units from there up to the first null.
        var intPtr = new IntPtr(achr((gb*)strMessage));
        string str = Marshal.PtrToStringUni(intPtr);
        return Logger.Assert(condition, str, (Welvidex.Protection.Managed.LogVerbosityLevel)verbosity);
    }

    /// <summary>
    /// Asks Logger to save the entries it has gathered so far and passes on its success flag.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool xxq()
    {
        return Logger.SaveLog();
    }

    /// <summary>
    /// Passes the age limit in months straight to Logger. Zero or negative values are not checked
    /// here and reach Logger as they are.
    /// </summary>
    internal static void xxr(int nMaxAllowedMonths)
    {
        Logger.DeleteOldLogs(nMaxAllowedMonths);
    }

    /// <summary>
    /// xxs and xxt report Logger's error count and total entry count, so both only mean something
    /// after entries have been logged.
    /// </summary>
    internal static int xxs()
    {
        return Logger.CountErrors();
    }

    internal static int xxt()
    {
        return Logger.CountEntries();
    }

    /// <summary>
    /// The device argument is ignored: every call returns the next value from zsg.
    /// </summary>
    internal static unsafe uint xxu(random_device* device)
    {
        return zsg();
    }

    /// <summary>
    /// Reports whether the executable at the given path has product version 24.1 or later. A blank
    /// path or a missing file gives false without reading any version data.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool xyl(ev* wstrServerLicenseUtilityPath)
    {
        string text = Marshal.PtrToStringUni(new IntPtr(achr((gb*)wstrServerLicenseUtilityPath)));
        if (!string.IsNullOrWhiteSpace(text) && File.Exists(text))
        {
            // FileVersionInfo reads the version resource embedded in the file. ProductMajorPart
            // and ProductMinorPart are its first two product-version fields.
            var versionInfo = FileVersionInfo.GetVersionInfo(text);
            // Worked cases: 24.0 gives false, 24.1 and 24.7 give true, 25.0 gives true through the
            // line below, and 23.9 gives false.
            if (versionInfo.ProductMajorPart == 24)
            {
                return ((byte)((versionInfo.ProductMinorPart >= 1) ? 1u : 0u) != 0) ? true : false;
            }

            return (byte)((versionInfo.ProductMajorPart > 24) ? 1 : 0) != 0;
        }

        return false;
    }

    /// <summary>
    /// Treats self's first 8 bytes as a base address and returns the byte _Pos bytes past it. No
    /// range check is made here, so the caller must keep _Pos inside the buffer.
    /// </summary>
    internal static unsafe byte* xyp(wr* self, ulong _Pos)
    {
        return (byte*)(*(long*)self + (long)_Pos);
    }

    internal static unsafe void xys(wr* self, byte* _Val)
    {
        xzr(self, _Val);
    }

    /// <summary>
    /// Dereferences an iterator. Its first word holds a node pointer, and the element is read 32
    /// bytes into that node.
    /// </summary>
    internal static unsafe bki* xyu(bkh* self)
    {
        return (bki*)(*(long*)self + 32);
    }

    /// <summary>
    /// Iterators count as unequal only when they hold different node pointers. The container they
    /// belong to plays no part in the comparison.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool xyv(bkj* self, bkj* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }

    /// <summary>
    /// Looks up _Keyval through xzt and stores the node it returns into result. The caller gets
    /// back the same result pointer, now holding that node.
    /// </summary>
    internal static unsafe bkh* xyw(bkk* self, bkh* result, ev* _Keyval)
    {
        *(long*)result = (long)xzt(self, _Keyval);
        return result;
    }

    /// <summary>
    /// Copies self's first word into result. That word serves as the starting node for an iterator
    /// over the container.
    /// </summary>
    internal static unsafe bkh* xyx(bkk* self, bkh* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// Passes the same object to xzu twice, reinterpreted once as the list part and once as the
    /// allocator part.
    /// </summary>
    internal static unsafe void xyy(bkk* self)
    {
        xzu((bko*)self, (bks*)self);
    }

    /// <summary>
    /// Advances the iterator in place through yam and returns it, matching prefix-increment
    /// behaviour.
    /// </summary>
    internal static unsafe bkl* xza(bkl* self)
    {
        yam((bkz*)self);
        return self;
    }

    internal static unsafe arr* xzb(bkl* self)
    {
        return (arr*)(*(long*)self + 32);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool xzc(bkm* self, bkm* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }

    internal static unsafe bkm* xzd(bkm* self)
    {
        yam((bkz*)self);
        return self;
    }

    internal static unsafe arr* xze(bkm* self)
    {
        return (arr*)(*(long*)self + 32);
    }

    /// <summary>
    /// This overload and the next do the same thing and differ only in the iterator type they fill.
    /// Each copies the container's first word into result.
    /// </summary>
    internal static unsafe bkm* xzf(aqr* self, bkm* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    internal static unsafe bkl* xzf(aqr* self, bkl* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// The object's first word is itself the pointer being returned. Nothing is offset or checked.
    /// </summary>
    internal static unsafe jb* xzk(abe* self)
    {
        return (jb*)(*(long*)self);
    }

    internal static unsafe ev* aclh(st* self)
    {
        return (ev*)(*(long*)self);
    }

    /// <summary>
    /// Copy-assigns by handing both objects to tyc. self is returned so that assignments can be
    /// chained.
    /// </summary>
    internal static unsafe aql* txf(aql* self, aql* _Right)
    {
        tyc((aqr*)self, (aqr*)_Right);
        return self;
    }

    /// <summary>
    /// Assigns through yar, which does nothing when both pointers name the same object.
    /// </summary>
    internal static unsafe aql* xzl(aql* self, aql* _Right)
    {
        yar((aqr*)self, (aqr*)_Right);
        return self;
    }

    /// <summary>
    /// This constructor and the similar ones below store only the node pointer. The list pointer
    /// argument is accepted but not kept.
    /// </summary>
    internal static unsafe bkh* xzm(bkh* self, bkn* _Pnode, bko* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe bkm* xzn(bkm* self, arf* _Pnode, aqy* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe bkl* xzo(bkl* self, arf* _Pnode, aqy* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe bkj* xzp(bkj* self, bkn* _Pnode, bko* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe ahw* xzx(ahw* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Exchanges a value: the new pointer is stored in *_Val and the old one is returned. The
    /// caller becomes responsible for the pointer it gets back.
    /// </summary>
    internal static unsafe jb* xzy(jb** _Val, void** _New_val)
    {
        long result = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (jb*)result;
    }

    internal static unsafe aql* yaa(aql* _Arg)
    {
        return _Arg;
    }

    internal static unsafe arr* yab(arr* _Val)
    {
        return _Val;
    }

    internal static unsafe arr* yac(arr* _Val)
    {
        return _Val;
    }

    internal static unsafe bki* yad(bki* _Val)
    {
        return _Val;
    }

    internal static unsafe bky* yag(bky* self, bkn* _Pnode, bko* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe bki* yah(bkh* self)
    {
        return (bki*)(*(long*)self + 32);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool yai(bkj* self, bkj* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe bko* yaj(bkk* self)
    {
        return (bko*)self;
    }

    internal static unsafe bks* yak(bkk* self)
    {
        return (bks*)self;
    }

    internal static unsafe bkz* yan(bkz* self, arf* _Pnode, aqy* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe arr* yao(bkl* self)
    {
        return (arr*)(*(long*)self + 32);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool yap(bkm* self, bkm* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe arr* yaq(bkm* self)
    {
        return (arr*)(*(long*)self + 32);
    }

    /// <summary>
    /// Skipping the same-object case matters here: unp clears self before ybo copies from _Right.
    /// When both are the same object, whatever unp did would also hit the source.
    /// </summary>
    internal static unsafe aqr* yar(aqr* self, aqr* _Right)
    {
        if (self != _Right)
        {
            unp(self);
            ybo(self, _Right);
        }

        return self;
    }

    internal static unsafe zu* yas(zu* self, zu* _Al)
    {
        return self;
    }

    [SpecialName]
    internal static unsafe ahw* tai(ahw* self, ahw* other)
    {
        return self;
    }

    [SpecialName]
    internal static unsafe zu* rdq(zu* self, zu* other)
    {
        return self;
    }

    /// <summary>
    /// Frees a node whose size is fixed at 72 bytes. That size must match the 72 bytes per node
    /// that yex allocates.
    /// </summary>
    internal static unsafe void yaz(bks* _Al, bkn* _Ptr)
    {
        delete(_Ptr, 72uL);
    }

    internal static unsafe zu* ybd(zu* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ahw* ybg(ahw* _Arg)
    {
        return _Arg;
    }

    internal static unsafe jb** ybh(jb** _Arg)
    {
        return _Arg;
    }

    internal static unsafe arr* ybi(arr* _Val)
    {
        return _Val;
    }

    internal static unsafe bki* ybj(bki* _Val)
    {
        return _Val;
    }

    internal static unsafe bko* ybk(bko* _Val)
    {
        return _Val;
    }

    internal static unsafe aqr* ybm(aqr* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Does nothing for this allocator type. Swapping the allocators needs no work, so no state
    /// changes.
    /// </summary>
    internal static unsafe void ybn(aqz* _Left, aqz* _Right)
    {
    }

    internal static unsafe aqz* ybp(aqz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bks* yby(blf* self)
    {
        return (bks*)self;
    }

    internal static unsafe bki* ybz(bkj* self)
    {
        return (bki*)(*(long*)self + 32);
    }

    internal static unsafe bko* acpi(bkk* self)
    {
        return (bko*)self;
    }

    /// <summary>
    /// Stores the pointer returned by ydf into the object's first word. Any earlier value in that
    /// word is overwritten without being released.
    /// </summary>
    internal static unsafe void ycb(bkk* self)
    {
        *(long*)self = (long)ydf((bks*)self);
    }

    internal static unsafe ahe* acni(aqr* self)
    {
        return (ahe*)self;
    }

    internal static unsafe ahe* yce(aqr* self, ahe* value)
    {
        return value;
    }

    internal static unsafe xf* ycg(zc* self, xf* value)
    {
        return value;
    }

    internal static unsafe void ych(blg* self)
    {
        ydk((ble*)self);
    }

    internal static unsafe void yci(axl* self)
    {
        vdt((aws*)self);
    }

    /// <summary>
    /// Copies one byte from source into _Obj.
    /// </summary>
    internal static unsafe void ycm(byte* _Obj, byte* source)
    {
        *_Obj = *source;
    }

    /// <summary>
    /// Copies [_First, _Last) to _Dest through qod and returns the end of the written range. For
    /// example, 10 source bytes give _Dest + 10.
    /// </summary>
    internal static unsafe byte* ycn(byte* _First, byte* _Last, byte* _Dest, wy* _Al)
    {
        qod(_First, _Last, _Dest);
        return _Dest + (_Last - _First);
    }

    internal static unsafe byte* yco(byte** _It)
    {
        return (byte*)(*(long*)_It);
    }

    internal static unsafe ev* ycp(bki* _Val)
    {
        return (ev*)_Val;
    }

    /// <summary>
    /// Same exchange pattern as xzy, applied to node pointers: the new value is written in and the
    /// previous one returned.
    /// </summary>
    internal static unsafe bkn* ycq(bkn** _Val, bkn** _New_val)
    {
        long result = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (bkn*)result;
    }

    /// <summary>
    /// Destroying a plain pointer needs no work, so this body is empty.
    /// </summary>
    internal static unsafe void ycs(bkn** _Obj)
    {
    }

    internal static unsafe bkn** yct(bkn** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies the pointer value from source into _Obj.
    /// </summary>
    internal static unsafe void ycv(bkn** _Obj, bkn** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe bkn** ycw(bkn** _Arg)
    {
        return _Arg;
    }

    internal static unsafe xf* ycx(xf* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ahe* yda(ahe* _Arg)
    {
        return _Arg;
    }

    internal static unsafe aqz* ydb(aqz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bkn* ydc(bkn** _Val, void** _New_val)
    {
        long result = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (bkn*)result;
    }

    internal static unsafe bko* yde(bko* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Swaps the two node pointers through a temporary, so each slot ends up holding the other's
    /// old value.
    /// </summary>
    internal static unsafe void ydg(arf** _Left, arf** _Right)
    {
        arf* result = (arf*)(*(long*)_Left);
        *(long*)_Left = *(long*)_Right;
        *(long*)_Right = (long)result;
    }

    /// <summary>
    /// Draws one 32-bit value from the generator whose handle is stored in self's first word.
    /// </summary>
    internal static unsafe uint ydh(blj* self)
    {
        return yfm(*(long*)self);
    }

    /// <summary>
    /// Returns a value in [0, _Index) from 32-bit draws. It uses multiply-and-shift instead of a
    /// modulo, and rejects a few draws so that no result is favoured.
    /// </summary>
    internal static unsafe uint ydi(blj* self, uint _Index)
    {
        uint num = yfm(*(long*)self);
        // The 64-bit product of a draw and _Index has its result in the high half. The low half
        // decides whether the draw has to be rejected.
        ulong num3 = (ulong)num * (ulong)_Index;
        uint num4 = (uint)num3;
        // The threshold only needs computing when the low half is below _Index. If _Index is 0,
        // this test can never pass, so the modulo by zero is never reached and the result is 0.
        if (num4 < _Index)
        {
            // This is (2^32 - _Index) mod _Index, the count of low-half values that would skew the
            // result. For _Index 6 it is 4294967290 mod 6 = 4.
            uint num5 = (uint)(-(int)_Index) % _Index;
            if (num4 < num5)
            {
                // Draws are repeated until the low half reaches the threshold. With _Index 6, only
                // low halves 0 to 3 cause another draw.
                do
                {
                    num = yfm(*(long*)self);
                    num3 = (ulong)num * (ulong)_Index;
                }
                while ((uint)num3 < num5);
            }
        }

        // The high 32 bits hold floor(draw * _Index / 2^32), which is always less than _Index.
        return (uint)(num3 >> 32);
    }

    /// <summary>
    /// Binds the generator by storing the _Func pointer in the first word, which the drawing
    /// methods then read.
    /// </summary>
    internal static unsafe blj* ydj(blj* self, bkg* _Func)
    {
        *(long*)self = (long)_Func;
        return self;
    }

    internal static unsafe void ydn(wr* self, byte* first, byte* last)
    {
    }

    /// <summary>
    /// Flipping the top bit maps signed order onto unsigned order. For example, 0x80000000 becomes
    /// 0 and 0x7FFFFFFF becomes 0xFFFFFFFF.
    /// </summary>
    internal static uint ydr(uint _Uval)
    {
        return _Uval ^ 0x80000000u;
    }

    internal static unsafe xf* ydv(bkk* self)
    {
        return (xf*)self;
    }

    /// <summary>
    /// Returns a fixed element-count limit that equals the one yew returns and yex enforces.
    /// </summary>
    internal static unsafe ulong ydw(bkk* self)
    {
        return 256204778801521550uL;
    }

    internal static unsafe ahe* acnl(arh* self)
    {
        return (ahe*)self;
    }

    [SpecialName]
    internal static unsafe aqz* uby(aqz* self, aqz* other)
    {
        return self;
    }

    internal static unsafe byte* yed(byte* _Val)
    {
        return _Val;
    }

    internal static unsafe byte* yee(byte* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bkn** yeh(bkn** _Val)
    {
        return _Val;
    }

    internal static unsafe bkn** yei(bkn** _Arg)
    {
        return _Arg;
    }

    internal static unsafe zo* yej(zc* self, zb* _Val)
    {
        return yfd(self, _Val);
    }

    internal static unsafe arf* yek(aqr* self, arr* _Val)
    {
        return yfe(self, _Val);
    }

    internal static unsafe void yel(bkn** _Obj, bkn** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe arf** yem(arf** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the full 64-bit product of a single draw and _Index, with no rejection step. _Niter
    /// has no effect on the result.
    /// </summary>
    internal static unsafe ulong yep(blj* self, uint _Index, uint _Niter)
    {
        uint num = yfm(*(long*)self);
        return (ulong)num * (ulong)_Index;
    }

    internal static unsafe uint yeq(blj* self)
    {
        return yfm(*(long*)self);
    }

    internal static unsafe xf* yeu(blc* self)
    {
        return (xf*)self;
    }

    internal static unsafe ulong yew(bks* allocator)
    {
        return 256204778801521550uL;
    }

    /// <summary>
    /// Allocates room for _Count nodes of 72 bytes each. Counts above the limit go to pcq before
    /// any size is computed.
    /// </summary>
    internal static unsafe bkn* yex(bks* self, ulong _Count)
    {
        // 256204778801521550 times 72 is 18446744073709551600, just below 2^64, so after this
        // check the multiplication cannot wrap.
        if (_Count > 256204778801521550uL)
        {
            pcq();
        }

        ulong num = 72 * _Count;
        // A count of 0 gives null without allocating. Requests of 4096 bytes or more go through
        // pcd, and smaller ones through @new.
        return (bkn*)((num != 0) ? ((num >= 4096) ? pcd(num) : @new(num)) : null);
    }

    internal static unsafe bks* yez(bks* self)
    {
        return self;
    }

    internal static unsafe bks* acpj(bkk* self)
    {
        return (bks*)self;
    }

    internal static unsafe byte* yfa(byte* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void yfb(wy* allocator, byte* _Ptr, byte* source)
    {
        *_Ptr = *source;
    }

    /// <summary>
    /// Passes self's first 64-bit word as the hash value to yfj, together with the key, and returns
    /// the node yfj finds.
    /// </summary>
    internal static unsafe zo* yfd(zc* self, zb* key)
    {
        long _Hashval = *(long*)self;
        return yfj((zu*)self, _Hashval, key);
    }

    /// <summary>
    /// Same as yfd for the other container type: the first word of self goes to yfl as the hash
    /// value.
    /// </summary>
    internal static unsafe arf* yfe(aqr* self, arr* key)
    {
        long _Hashval = *(long*)self;
        return yfl((aqz*)self, _Hashval, key);
    }

    internal static unsafe bks* acpk(blf* self)
    {
        return (bks*)self;
    }

    /// <summary>
    /// Reinterprets the engine pointer and draws the next 32-bit value through yfm.
    /// </summary>
    internal static unsafe uint yfh(bkg* self)
    {
        return yfm((bkx*)self);
    }

    internal static unsafe zb* yfi(zb* _Arg)
    {
        return _Arg;
    }

    internal static unsafe arr* yfk(arr* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Placement form: nothing is allocated, and the given address is returned so that an object
    /// can be built in storage the caller already owns.
    /// </summary>
    internal static unsafe void* @new(ulong size, void* _Where, j.__clr_placement_new_t placement)
    {
        return _Where;
    }

    internal static unsafe void yfx(bln* self)
    {
        yhx((bmc*)self);
    }

    internal static unsafe void yge(blo* self)
    {
        yhi((bly*)self);
    }

    internal static unsafe void ygf(blp* self)
    {
        ygx((blu*)self);
    }

    /// <summary>
    /// Initializes the iterator with a null node. Such an iterator compares equal only to other
    /// iterators whose node word is also 0.
    /// </summary>
    internal static unsafe blq* ygo(blq* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe bls* ygt(blr* self)
    {
        return (bls*)(*(long*)self + 32);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ygu(blt* self, blt* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    /// <summary>
    /// Looks up _Keyval through yij and stores the resulting node in result. ygv, yhf and the two
    /// yhu overloads all follow this pattern with their own lookup helpers.
    /// </summary>
    internal static unsafe blr* ygv(blu* self, blr* result, jx* _Keyval)
    {
        *(long*)result = (long)yij(self, _Keyval);
        return result;
    }

    internal static unsafe blr* ygw(blu* self, blr* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    internal static unsafe void ygx(blu* self)
    {
        yik((bme*)self, (bmk*)self);
    }

    internal static unsafe blv* yha(blv* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe blx* yhb(blw* self)
    {
        return (blx*)(*(long*)self + 32);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool yhc(blq* self, blq* _Right)
    {
        // yhc and yhd are negations of each other. Both compare only the node word, just as xyv
        // and yai do for their own type.
        return *(long*)self != *(long*)_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool yhd(blq* self, blq* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe blx* yhe(blq* self)
    {
        return (blx*)(*(long*)self + 32);
    }

    internal static unsafe blw* yhf(bly* self, blw* result, jx* _Keyval)
    {
        *(long*)result = (long)yim(self, _Keyval);
        return result;
    }

    internal static unsafe blw* yhg(bly* self, blw* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    internal static unsafe void yhi(bly* self)
    {
        yin((bmg*)self, (bmm*)self);
    }

    internal static unsafe bma* yhq(blz* self)
    {
        return (bma*)(*(long*)self + 32);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool yhr(bmb* self, bmb* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool yhs(bmb* self, bmb* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe bma* yht(bmb* self)
    {
        return (bma*)(*(long*)self + 32);
    }

    /// <summary>
    /// The two yhu overloads share the same yip lookup and differ only in the iterator type they
    /// write, so either one can be used over the same container.
    /// </summary>
    internal static unsafe bmb* yhu(bmc* self, bmb* result, TokenIds* _Keyval)
    {
        *(long*)result = (long)yip(self, _Keyval);
        return result;
    }

    internal static unsafe blz* yhu(bmc* self, blz* result, TokenIds* _Keyval)
    {
        *(long*)result = (long)yip(self, _Keyval);
        return result;
    }

    internal static unsafe bmb* yhw(bmc* self, bmb* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    internal static unsafe blz* yhw(bmc* self, blz* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    internal static unsafe void yhx(bmc* self)
    {
        yiq((bmi*)self, (bmo*)self);
    }

    /// <summary>
    /// Assigns through yjs, which guards against self-assignment the same way yar does.
    /// </summary>
    internal static unsafe bln* yhz(bln* self, bln* _Right)
    {
        yjs((bmc*)self, (bmc*)_Right);
        return self;
    }

    /// <summary>
    /// yju returns 0 when the strings match, so yib reports a difference and yic reports equality.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool yib(jx* str1, char* psz2)
    {
        return yju(str1, psz2) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool yic(jx* str1, char* psz2)
    {
        return yju(str1, psz2) == 0;
    }

    /// <summary>
    /// Records only _Pnode, like the constructors above. The owning list is not kept.
    /// </summary>
    internal static unsafe blr* yie(blr* self, bmd* _Pnode, bme* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe blw* yif(blw* self, bmf* _Pnode, bmg* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe bmb* yig(bmb* self, bmh* _Pnode, bmi* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe blz* yih(blz* self, bmh* _Pnode, bmi* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe blt* yii(blt* self, bmd* _Pnode, bme* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe blq* ygo(blq* self, bmf* _Pnode, bmg* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe TokenIds* yis(TokenIds* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bma* yiv(bma* _Val)
    {
        return _Val;
    }

    internal static unsafe bma* yiw(bma* _Val)
    {
        return _Val;
    }

    internal static unsafe blx* yix(blx* _Val)
    {
        return _Val;
    }

    internal static unsafe blx* yiy(blx* _Val)
    {
        return _Val;
    }

    internal static unsafe bls* yiz(bls* _Val)
    {
        return _Val;
    }

    internal static unsafe bmv* yja(bmv* self, bmd* _Pnode, bme* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe bls* yjb(blr* self)
    {
        return (bls*)(*(long*)self + 32);
    }

    internal static unsafe bme* yjc(blu* self)
    {
        return (bme*)self;
    }

    internal static unsafe bmk* yjd(blu* self)
    {
        return (bmk*)self;
    }

    internal static unsafe blv* yha(blv* self, bmf* _Pnode, bmg* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe blx* yjf(blw* self)
    {
        return (blx*)(*(long*)self + 32);
    }

    internal static unsafe blx* yjg(blq* self)
    {
        return (blx*)(*(long*)self + 32);
    }

    internal static unsafe bmg* yjh(bly* self)
    {
        return (bmg*)self;
    }

    internal static unsafe bmm* yji(bly* self)
    {
        return (bmm*)self;
    }

    /// <summary>
    /// Reads the first 32-bit integer stored in self.
    /// </summary>
    internal static unsafe int yjk(ni* self)
    {
        return *(int*)self;
    }

    internal static unsafe void yjl(np* self)
    {
    }

    internal static unsafe np* yjm(np* self)
    {
        return self;
    }

    internal static unsafe bmx* yjn(bmx* self, bmh* _Pnode, bmi* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe bma* yjo(blz* self)
    {
        return (bma*)(*(long*)self + 32);
    }

    internal static unsafe bma* yjp(bmb* self)
    {
        return (bma*)(*(long*)self + 32);
    }

    internal static unsafe bmi* yjq(bmc* self)
    {
        return (bmi*)self;
    }

    internal static unsafe bmi* acpq(bmc* self)
    {
        return (bmi*)self;
    }

    internal static unsafe bmo* yjr(bmc* self)
    {
        return (bmo*)self;
    }

    /// <summary>
    /// The identity check is needed because ymh empties self before ylk copies from _Right. Without
    /// it, a self-assignment would copy from an object that had just been cleared.
    /// </summary>
    internal static unsafe bmc* yjs(bmc* self, bmc* _Right)
    {
        if (self != _Right)
        {
            ymh(self);
            ylk(self, _Right);
        }

        return self;
    }

    /// <summary>
    /// Frees a 48-byte node. yjy, ykh (104 bytes) and yko (56 bytes) must each use the same size
    /// the matching allocation used.
    /// </summary>
    internal static unsafe void yjy(bmk* _Al, bmd* _Ptr)
    {
        delete(_Ptr, 48uL);
    }

    internal static unsafe jx* yka(jx* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Keeps only a pointer to _This_str and does not copy the string, so the string must stay
    /// alive while this object is in use.
    /// </summary>
    internal static unsafe bna* ykb(bna* self, jx* _This_str)
    {
        *(long*)self = (long)_This_str;
        return self;
    }

    internal static unsafe void ykh(bmm* _Al, bmf* _Ptr)
    {
        delete(_Ptr, 104uL);
    }

    internal static unsafe void yko(bmo* _Al, bmh* _Ptr)
    {
        delete(_Ptr, 56uL);
    }

    internal static unsafe TokenIds* ykq(TokenIds* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// ykr and ykv store the TokenIds pointer without copying the value it points to.
    /// </summary>
    internal static unsafe bnf* ykr(bnf* self, TokenIds* value)
    {
        *(long*)self = (long)value;
        return self;
    }

    internal static unsafe TokenIds* yku(TokenIds* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bnh* ykv(bnh* self, TokenIds* value)
    {
        *(long*)self = (long)value;
        return self;
    }

    internal static unsafe bma* ykx(bma* _Val)
    {
        return _Val;
    }

    internal static unsafe bma* yky(bma* _Val)
    {
        return _Val;
    }

    internal static unsafe blx* ykz(blx* _Val)
    {
        return _Val;
    }

    internal static unsafe blx* yla(blx* _Val)
    {
        return _Val;
    }

    internal static unsafe bls* ylb(bls* _Val)
    {
        return _Val;
    }

    internal static unsafe bme* ylc(bme* _Val)
    {
        return _Val;
    }

    internal static unsafe bmg* yle(bmg* _Val)
    {
        return _Val;
    }

    internal static unsafe bmi* ylg(bmi* _Val)
    {
        return _Val;
    }

    internal static unsafe bmi* ylh(bmi* _Val)
    {
        return _Val;
    }

    internal static unsafe bmc* yli(bmc* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Like ybn, this swaps allocators that hold no state, so there is nothing to exchange.
    /// </summary>
    internal static unsafe void ylj(bmo* _Left, bmo* _Right)
    {
    }

    internal static unsafe bmk* yls(bno* self)
    {
        return (bmk*)self;
    }

    internal static unsafe bls* ylt(blt* self)
    {
        return (bls*)(*(long*)self + 32);
    }

    internal static unsafe bme* acpm(blu* self)
    {
        return (bme*)self;
    }

    /// <summary>
    /// ylv, ylz and ymf each overwrite the first word with a pointer from their allocator helper
    /// (yof, yoh, yoi). Any previous pointer in that word is replaced without being released.
    /// </summary>
    internal static unsafe void ylv(blu* self)
    {
        *(long*)self = (long)yof((bmk*)self);
    }

    internal static unsafe bmm* ylx(bnp* self)
    {
        return (bmm*)self;
    }

    internal static unsafe bmg* acpo(bly* self)
    {
        return (bmg*)self;
    }

    internal static unsafe void ylz(bly* self)
    {
        *(long*)self = (long)yoh((bmm*)self);
    }

    internal static unsafe bmo* ymc(bnq* self)
    {
        return (bmo*)self;
    }

    internal static unsafe bmo* acpr(bmc* self)
    {
        return (bmo*)self;
    }

    internal static unsafe bmy* yme(bmc* self)
    {
        return (bmy*)self;
    }

    internal static unsafe bmy* acpv(bmc* self)
    {
        return (bmy*)self;
    }

    internal static unsafe void ymf(bmc* self)
    {
        *(long*)self = (long)yoi((bmo*)self);
    }

    internal static unsafe void ymi(bnr* self)
    {
        yon((bnn*)self);
    }

    internal static unsafe void ymj(bns* self)
    {
        yol((bnm*)self);
    }

    internal static unsafe void ymk(bnt* self)
    {
        yoj((bnl*)self);
    }

    internal static unsafe jx* ymq(bls* _Val)
    {
        return (jx*)_Val;
    }

    /// <summary>
    /// ymr and ynb exchange node pointers: each writes the new value and returns the old one.
    /// </summary>
    internal static unsafe bmd* ymr(bmd** _Val, bmd** _New_val)
    {
        long result = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (bmd*)result;
    }

    internal static unsafe void ymt(bmd** _Obj)
    {
    }

    internal static unsafe bmd** ymu(bmd** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Like ykb, this keeps only the address of _This_arg, so the pointed-to object must outlive
    /// this one.
    /// </summary>
    internal static unsafe bna* ymv(bna* self, jx* _This_arg)
    {
        *(long*)self = (long)_This_arg;
        return self;
    }

    internal static unsafe bna* ymw(bna* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ymy(bmd** _Obj, bmd** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe bmd** ymz(bmd** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reinterprets an element pointer as the string type. This assumes the element's storage
    /// begins with that string.
    /// </summary>
    internal static unsafe jx* yna(blx* _Val)
    {
        return (jx*)_Val;
    }

    internal static unsafe bmf* ynb(bmf** _Val, bmf** _New_val)
    {
        long result = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (bmf*)result;
    }

    internal static unsafe void ynd(bmf** _Obj)
    {
    }

    internal static unsafe bmf** yne(bmf** _Arg)
    {
        return _Arg;
    }
}
