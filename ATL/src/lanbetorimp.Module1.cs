/*
 * Unsafe static helpers that treat native container handles as typed layouts and reach their
 * contents through raw pointer arithmetic. Most methods cast the handle to another layout type,
 * read a pointer-sized slot through an accessor, and then do one of three things: return the slot,
 * subtract two slots and divide by a fixed element size to get a count, or add index times element
 * size to get an item address. Iterator getters fill caller-supplied storage n and return it. Each
 * Compare method negates an equality test, and several Equal methods compare only the first eight
 * bytes of each handle. Clear methods pass a slot's current value to a helper first, and only then
 * reset three slots to a base value and zero a fourth. A few exporter and file-attribute helpers
 * sit beside the container code.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;

internal partial class Module1
{
	/// <summary>
	/// Pure reinterpretation: the result holds the same address as h, so the position and shared
	/// control layouts must begin at the same byte.
	/// </summary>
	internal unsafe static NativeLayouts.SharedControl* ToNodeBase(NativeLayouts.BufferPosition* h)
	{
		return (NativeLayouts.SharedControl*)h;
	}

	/// <summary>
	/// The list handle is cast to the position layout and then to the shared control layout, and
	/// that address goes to qyc. GetHeadNodeFromList follows the same path but finishes with
	/// ToHeadNode instead of qyc.
	/// </summary>
	internal unsafe static NativeLayouts.NativeLayout16_48* GetHeadNode(NativeLayouts.ListHandle* h)
	{
		return Module1.qyc(Module1.ToNodeBase((NativeLayouts.BufferPosition*)h));
	}

	/// <summary>
	/// Treats the node's first eight bytes as a slot that holds a node pointer. No offset is added,
	/// so the link slot is the start of the node.
	/// </summary>
	internal unsafe static NativeLayouts.NativeLayout96_14** ToNodeLinkPtr(NativeLayouts.NativeLayout96_14* _Pnode)
	{
		return (NativeLayouts.NativeLayout96_14**)_Pnode;
	}

	internal unsafe static NativeLayouts.NativeLayout96_14** GetNodeLinkPtr(NativeLayouts.NativeLayout96_14* _Pnode)
	{
		return Module1.ToNodeLinkPtr(_Pnode);
	}

	internal unsafe static NativeLayouts.NativeLayout16_48* ToHeadNode(NativeLayouts.SharedControl* h)
	{
		return (NativeLayouts.NativeLayout16_48*)h;
	}

	internal unsafe static NativeLayouts.SharedControl* ToNodeBaseFromHandle(NativeLayouts.BufferPosition* h)
	{
		return (NativeLayouts.SharedControl*)h;
	}

	internal unsafe static NativeLayouts.NativeLayout16_48* GetHeadNodeFromList(NativeLayouts.ListHandle* h)
	{
		return Module1.ToHeadNode(Module1.ToNodeBaseFromHandle((NativeLayouts.BufferPosition*)h));
	}

	/// <summary>
	/// Reuses the head node's address as the address of its first link slot, so the caller can read
	/// the pointer stored at the very start of the head.
	/// </summary>
	internal unsafe static NativeLayouts.NativeLayout96_14** GetListNodeLink(NativeLayouts.ListHandle* h)
	{
		return (NativeLayouts.NativeLayout96_14**)Module1.GetHeadNodeFromList(h);
	}

	/// <summary>
	/// Two levels of indirection: first the eight bytes stored at the list's head link slot are
	/// read, then that value is taken as a node address, and that node's own first slot is
	/// returned.
	/// </summary>
	internal unsafe static NativeLayouts.NativeLayout96_14** GetMapNodeLink(NativeLayouts.MapHandle* h)
	{
		return Module1.GetNodeLinkPtr((NativeLayouts.NativeLayout96_14*)(*(long*)Module1.GetListNodeLink((NativeLayouts.ListHandle*)h)));
	}

	/// <summary>
	/// n is caller-owned storage. qyb fills it from the pointer value found at the linked node's
	/// slot plus the head node, and n is returned so the call can be used inline.
	/// </summary>
	internal unsafe static NativeLayouts.MapResult* GetMapResult(NativeLayouts.MapHandle* h, NativeLayouts.MapResult* n)
	{
		Module1.qyb(n, *(long*)Module1.GetMapNodeLink(h), Module1.GetHeadNode((NativeLayouts.ListHandle*)h));
		return n;
	}

	/// <summary>
	/// Each ReleaseVector method reinterprets its handle in place as the layout its helper expects.
	/// No offset is applied, so the handle and the target layout must share the same starting
	/// address.
	/// </summary>
	internal unsafe static void ReleaseVectorA(NativeLayouts.VectorHandleA* h)
	{
		Module1.rgg((NativeLayouts.DequeHandle2*)h);
	}

	internal unsafe static void ReleaseVectorB(NativeLayouts.VectorHandleB* h)
	{
		Module1.rfw((NativeLayouts.DequeHandle*)h);
	}

	internal unsafe static void ReleaseVectorC(NativeLayouts.VectorHandleC* h)
	{
		Module1.rfh((NativeLayouts.ListHandle3*)h);
	}

	internal unsafe static void ReleaseVectorD(NativeLayouts.VectorHandleD* h)
	{
		Module1.rey((NativeLayouts.TreeHandle*)h);
	}

	internal unsafe static void ReleaseVectorE(NativeLayouts.VectorHandleE* h)
	{
		Module1.rer((NativeLayouts.MapHandle2*)h);
	}

	internal unsafe static void ReleaseVectorF(NativeLayouts.VectorHandleF* h)
	{
		Module1.rej((NativeLayouts.SetHandle*)h);
	}

	internal unsafe static void ReleaseVectorG(NativeLayouts.VectorHandleG* h)
	{
		Module1.rea((NativeLayouts.ListHandle2*)h);
	}

	internal unsafe static void ReleaseVectorH(NativeLayouts.VectorHandleH* h)
	{
		Module1.rdt((NativeLayouts.ListHandle4*)h);
	}

	internal unsafe static void ReleaseVectorI(NativeLayouts.VectorHandleI* h)
	{
		Module1.rdi((NativeLayouts.BlockDeque*)h);
	}

	internal unsafe static int GetExporterStatus(ObraRel.CRvtExporterPackage* h)
	{
		return 0;
	}

	internal unsafe static int ReleaseElement(ObraRel.CRvtExporterPackage* h, int* nElementId)
	{
		Module1.rbk(h);
		return 0;
	}

	internal unsafe static int ExportInstance(ObraRel.CRvtExporterPackage* h, int* nInstanceId, ObraRel.CRvtExporterPackage.DataTransform* Trans)
	{
		return Module1.rad(h, nInstanceId, Trans);
	}

	internal unsafe static void ResetExporter(ObraRel.CRvtExporterPackage* h)
	{
	}

	internal unsafe static int GetExporterFlag(ObraRel.CRvtExporterPackage* h)
	{
		return 0;
	}

	internal unsafe static void CloseExporter(ObraRel.CRvtExporterPackage* h)
	{
	}

	internal unsafe static void FlushExporter(ObraRel.CRvtExporterPackage* h)
	{
	}

	internal unsafe static void ExporterFinish(ObraRel.CRvtExporterPackage* h)
	{
		Module1.rah(h);
	}

	internal unsafe static void InitExporter(ObraRel.CRvtExporterPackage* h)
	{
	}

	internal unsafe static void ShutdownExporter(ObraRel.CRvtExporterPackage* h)
	{
	}

	/// <summary>
	/// Any attribute value other than the failure result counts as existing, so this returns true
	/// for directories as well as for files.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsFileExist(char* filePath)
	{
		uint num = Module1.GetFileAttributesW(filePath);
		bool result;
		// uint.MaxValue is the INVALID_FILE_ATTRIBUTES result that GetFileAttributesW returns when
		// the path cannot be queried.
		if (num == uint.MaxValue)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsDir(char* filePath)
	{
		// Reads the attributes once; both the failure test and the directory bit test below use
		// that single value.
		uint num = Module1.GetFileAttributesW(filePath);
		bool result;
		// 16U is the FILE_ATTRIBUTE_DIRECTORY bit (0x10). The failure sentinel must be ruled out
		// first: uint.MaxValue has every bit set, including 0x10, so without that test a missing
		// path would be reported as a directory.
		if (num != uint.MaxValue && (num & 16U) != 0U)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	internal unsafe static void SetNamedValue(ObraRel.CRvtExporterPackage* h, ATL.NativeChar* sName, int nValue)
	{
		Module1.ump(sName);
	}

	internal unsafe static void SetNamedValue(ObraRel.CRvtExporterPackage* h, ATL.NativeChar* sName, [MarshalAs(UnmanagedType.U1)] bool bValue)
	{
		Module1.ump(sName);
	}

	internal unsafe static void SetNamedValue(ObraRel.CRvtExporterPackage* h, ATL.NativeChar* sName, void* pData, int nSize)
	{
		Module1.ump(sName);
	}

	internal unsafe static void ReleaseListFrame(NativeLayouts.ListWrapper* h)
	{
		Module1.ump((ATL.NativeChar*)h);
	}

	internal unsafe static ushort* GetStringBufferData(NativeLayouts.Blob24AF* h)
	{
		// Reads the pointer-sized slot that xma locates and returns it as the start of a ushort
		// buffer. No copy is made.
		return Module1.PassThroughUshortPtr((ushort*)(*(long*)Module1.xma((NativeLayouts.NativeLayout24_95*)h)));
	}

	internal unsafe static ulong GetStringBufferSize(NativeLayouts.Blob24AF* h)
	{
		// Element count from two pointer slots: the value read through rka minus the value read
		// through rkb, shifted right by one to divide by the two-byte ushort size. For example,
		// slots 40 bytes apart give 20 elements.
		return (ulong)(*(long*)Module1.rka((NativeLayouts.NativeLayout24_95*)h) - *(long*)Module1.rkb((NativeLayouts.NativeLayout24_95*)h) >> 1);
	}

	internal unsafe static void ReserveStringBuffer(NativeLayouts.Blob24AF* h, ulong _Count)
	{
		// Nothing happens unless rkl's value is below _Count. rkf runs only when _Count also
		// exceeds rkk's value, and rki then receives _Count. Example: with rkl = 10, rkk = 100 and
		// _Count = 50, only rki is called.
		if (Module1.rkl(h) < _Count)
		{
			if (Module1.rkk(h) < _Count)
			{
				Module1.rkf(h);
			}
			Module1.rki(h, _Count);
		}
	}

	internal unsafe static void ClearStringBuffer(NativeLayouts.Blob24AF* h)
	{
		Module1.rkg(h);
	}

	internal unsafe static NativeLayouts.Blob24AF* AssignStringBuffer(NativeLayouts.Blob24AF* h)
	{
		Module1.rkd((NativeLayouts.NativeLayout24_95*)h);
		return h;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareRefHandles(NativeLayouts.NativeLayout08_109* h, NativeLayouts.NativeLayout08_109* _Right)
	{
		// Returns the negation of rln, so it yields the opposite answer to rln for the same pair.
		return !Module1.rln(h, _Right);
	}

	internal unsafe static NativeLayouts.NativeLayout08_121* AssignRefHandle(NativeLayouts.NativeLayout08_121* h)
	{
		Module1.rlo((NativeLayouts.NativeLayout08_109*)h);
		return h;
	}

	internal unsafe static NativeLayouts.EntryKey* GetRefTarget(NativeLayouts.NativeLayout08_121* h)
	{
		return Module1.rlp((NativeLayouts.NativeLayout08_109*)h);
	}

	internal unsafe static void ClearBlockVector(NativeLayouts.Blob24T* h)
	{
		// rmk runs first. Then rmq receives the current values of the xmm and xml slots, and only
		// after that is xml's slot overwritten with xmm's value. This order matters because rmq
		// must see the old end value; once the write is done, the two slots hold the same address.
		Module1.rmk((NativeLayouts.NativeLayout24_83*)h);
		Module1.rmq(h, *(long*)Module1.xmm((NativeLayouts.NativeLayout24_83*)h), *(long*)Module1.xml((NativeLayouts.NativeLayout24_83*)h));
		*(long*)Module1.xml((NativeLayouts.NativeLayout24_83*)h) = *(long*)Module1.xmm((NativeLayouts.NativeLayout24_83*)h);
	}

	internal unsafe static BrabeLia* GetBlockVectorItem(NativeLayouts.Blob24T* h, ulong _Pos)
	{
		// No bounds check is made. The item address is the start pointer plus _Pos times the
		// 96-byte element size, so _Pos = 3 gives start + 288.
		return (BrabeLia*)(*(long*)Module1.xmm((NativeLayouts.NativeLayout24_83*)h) + (long)(_Pos * 96UL));
	}

	internal unsafe static ulong GetBlockVectorCount(NativeLayouts.Blob24T* h)
	{
		// Byte distance between the rmh and rmi slots divided by 96. For example, a 480-byte span
		// gives 5 items.
		return (ulong)((*(long*)Module1.rmh((NativeLayouts.NativeLayout24_83*)h) - *(long*)Module1.rmi((NativeLayouts.NativeLayout24_83*)h)) / 96L);
	}

	internal unsafe static void ReleaseBlockVector(NativeLayouts.Blob24T* h)
	{
		Module1.rmn(h);
	}

	internal unsafe static NativeLayouts.Blob24T* AssignBlockVector(NativeLayouts.Blob24T* h)
	{
		Module1.rml((NativeLayouts.NativeLayout24_83*)h);
		return h;
	}

	internal unsafe static NativeLayouts.IterTarget* GetIterTarget(NativeLayouts.IterHandle* h)
	{
		// Two-step lookup: rmr turns the iterator handle into an intermediate pointer, and rjy
		// maps that pointer to the target.
		return Module1.rjy(Module1.rmr(h));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareHandles(NativeLayouts.HandleCompare* h, NativeLayouts.HandleCompare* _Right)
	{
		return !Module1.rmt(h, _Right);
	}

	internal unsafe static void ClearBlockDeque(NativeLayouts.BlockDeque* h)
	{
		// rne is given the current value at rnb before any slot changes. Then rnb, rnd and rnc are
		// all reset to the base value read through rmv, and the slot at rmu is set to zero.
		// Writing the slots before the call would hide the old value from rne.
		Module1.rne(h, *(long*)Module1.rnb(h));
		*(long*)Module1.rnb(h) = *(long*)Module1.rmv((NativeLayouts.BlockDequeBase*)h);
		*(long*)Module1.rnd(h) = *(long*)Module1.rmv((NativeLayouts.BlockDequeBase*)h);
		*(long*)Module1.rnc(h) = *(long*)Module1.rmv((NativeLayouts.BlockDequeBase*)h);
		*(long*)Module1.rmu((NativeLayouts.BlockDequeBase*)h) = 0L;
	}

	internal unsafe static NativeLayouts.IterHandle* GetBlockDequeIter(NativeLayouts.BlockDeque* h, NativeLayouts.IterHandle* n)
	{
		// Fills caller storage n from the base slot value and the rmw pointer, then returns n.
		Module1.rms(n, *(long*)Module1.rmv((NativeLayouts.BlockDequeBase*)h), Module1.rmw((NativeLayouts.BlockDequeBase*)h));
		return n;
	}

	internal unsafe static void ClearBlockList(NativeLayouts.Blob24B* h)
	{
		Module1.rno((NativeLayouts.NativeLayout24_65*)h);
		Module1.rnv(h, *(long*)Module1.xmt((NativeLayouts.NativeLayout24_65*)h), *(long*)Module1.xms((NativeLayouts.NativeLayout24_65*)h));
		*(long*)Module1.xms((NativeLayouts.NativeLayout24_65*)h) = *(long*)Module1.xmt((NativeLayouts.NativeLayout24_65*)h);
	}

	internal unsafe static void PopBlockList(NativeLayouts.Blob24B* h)
	{
		// The last element sits 72 bytes below the end slot, and its address goes to EraseBlockPtr
		// before the end slot moves. The list must hold at least one item, because no count is
		// checked here; an empty list would make the address fall before the start.
		Module1.EraseBlockPtr(Module1.xmu((NativeLayouts.NativeLayout24_65*)h), Module1.PassThroughBlockPtr((BlockInfo*)(*(long*)Module1.xms((NativeLayouts.NativeLayout24_65*)h) - 72L)));
		long* ptr = (long*)Module1.xms((NativeLayouts.NativeLayout24_65*)h);
		*ptr -= 72L;
	}

	internal unsafe static BlockInfo* GetBlockListItem(NativeLayouts.Blob24B* h, ulong _Pos)
	{
		// Unchecked access with a 72-byte stride, so _Pos = 2 gives start + 144.
		return (BlockInfo*)(*(long*)Module1.xmt((NativeLayouts.NativeLayout24_65*)h) + (long)(_Pos * 72UL));
	}

	internal unsafe static BlockInfo* GetBlockListItemChecked(NativeLayouts.Blob24B* h, ulong _Pos)
	{
		// When _Pos is at or past the count, rnr is called first. The address is then computed the
		// same way as in GetBlockListItem.
		if (Module1.GetBlockListCount(h) <= _Pos)
		{
			Module1.rnr(h);
		}
		return (BlockInfo*)(*(long*)Module1.xmt((NativeLayouts.NativeLayout24_65*)h) + (long)(_Pos * 72UL));
	}

	internal unsafe static ulong GetBlockListCount(NativeLayouts.Blob24B* h)
	{
		// Byte span between the rnl and rnm slots divided by 72. A 216-byte span gives 3 items.
		return (ulong)((*(long*)Module1.rnl((NativeLayouts.NativeLayout24_65*)h) - *(long*)Module1.rnm((NativeLayouts.NativeLayout24_65*)h)) / 72L);
	}

	internal unsafe static void ReleaseBlockList(NativeLayouts.Blob24B* h)
	{
		// Delegates the whole release to rns.
		Module1.rns(h);
	}

	internal unsafe static NativeLayouts.Blob24B* AssignBlockList(NativeLayouts.Blob24B* h)
	{
		Module1.rnp((NativeLayouts.NativeLayout24_65*)h);
		return h;
	}

	internal unsafe static NativeLayouts.ListIterTarget* GetListIterTarget(NativeLayouts.ListIterHandle* h)
	{
		return Module1.rjx(Module1.roc(h));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareListIters(NativeLayouts.ListIterCompare* h, NativeLayouts.ListIterCompare* _Right)
	{
		// Returns the opposite of roe for the same pair of handles.
		return !Module1.roe(h, _Right);
	}

	internal unsafe static void ClearListHandle(NativeLayouts.ListHandle2* h)
	{
		// Same order as ClearBlockDeque: rop receives the old rom value, then rom, roo and ron
		// take the rog base value, and rof is zeroed.
		Module1.rop(h, *(long*)Module1.rom(h));
		*(long*)Module1.rom(h) = *(long*)Module1.rog((NativeLayouts.ListBase2*)h);
		*(long*)Module1.roo(h) = *(long*)Module1.rog((NativeLayouts.ListBase2*)h);
		*(long*)Module1.ron(h) = *(long*)Module1.rog((NativeLayouts.ListBase2*)h);
		*(long*)Module1.rof((NativeLayouts.ListBase2*)h) = 0L;
	}

	internal unsafe static NativeLayouts.ListIterHandle* GetListIterHandle(NativeLayouts.ListHandle2* h, NativeLayouts.ListIterHandle* n)
	{
		// Fills n from the rog base value and the roh pointer, then returns n.
		Module1.rod(n, *(long*)Module1.rog((NativeLayouts.ListBase2*)h), Module1.roh((NativeLayouts.ListBase2*)h));
		return n;
	}

	internal unsafe static NativeLayouts.ListIterTarget2* GetListIterTarget2(NativeLayouts.ListIterHandle2* h)
	{
		return Module1.rjw(Module1.ros(h));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareIterHandles(NativeLayouts.IterCompare* h, NativeLayouts.IterCompare* _Right)
	{
		// Defined through EqualIterHandles, so the two methods always give opposite answers for
		// the same pair.
		return !Module1.EqualIterHandles(h, _Right);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool EqualIterHandles(NativeLayouts.IterCompare* h, NativeLayouts.IterCompare* _Right)
	{
		// Equality uses only the first eight bytes of each handle, read as a long. Two handles
		// match exactly when they store the same address, and any later bytes are ignored.
		return *(long*)h == *(long*)_Right;
	}

	internal unsafe static void ClearSetHandle(NativeLayouts.SetHandle* h)
	{
		// rpe receives the old rpb value first. Then rpb, rpd and rpc take the rov base value, and
		// the xmy slot is zeroed.
		Module1.rpe(h, *(long*)Module1.rpb(h));
		*(long*)Module1.rpb(h) = *(long*)Module1.rov((NativeLayouts.SetBase*)h);
		*(long*)Module1.rpd(h) = *(long*)Module1.rov((NativeLayouts.SetBase*)h);
		*(long*)Module1.rpc(h) = *(long*)Module1.rov((NativeLayouts.SetBase*)h);
		*(long*)Module1.xmy((NativeLayouts.SetBase*)h) = 0L;
	}

	internal unsafe static ulong GetSetSize(NativeLayouts.SetHandle* h)
	{
		// The size is read from a stored slot, not computed from two pointers, and the signed
		// value is converted to ulong.
		return (ulong)(*(long*)Module1.rou((NativeLayouts.SetBase*)h));
	}

	internal unsafe static NativeLayouts.ListIterHandle2* GetSetIterHandle(NativeLayouts.SetHandle* h, NativeLayouts.ListIterHandle2* n)
	{
		Module1.rot(n, *(long*)Module1.rov((NativeLayouts.SetBase*)h), Module1.row((NativeLayouts.SetBase*)h));
		return n;
	}

	internal unsafe static NativeLayouts.SetIterTarget* GetSetIterTarget(NativeLayouts.SetIterHandle* h)
	{
		return Module1.rjv(Module1.rph(h));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareSetHandles(NativeLayouts.SetCompare* h, NativeLayouts.SetCompare* _Right)
	{
		// Defined as the negation of EqualSetHandles.
		return !Module1.EqualSetHandles(h, _Right);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool EqualSetHandles(NativeLayouts.SetCompare* h, NativeLayouts.SetCompare* _Right)
	{
		return *(long*)h == *(long*)_Right;
	}

	internal unsafe static void ClearMapHandle(NativeLayouts.MapHandle2* h)
	{
		// Same clear sequence as the other handles: rpt sees the old rpq value, then rpq, rps and
		// rpr take the rpk base value, and xnc is zeroed.
		Module1.rpt(h, *(long*)Module1.rpq(h));
		*(long*)Module1.rpq(h) = *(long*)Module1.rpk((NativeLayouts.MapBase2*)h);
		*(long*)Module1.rps(h) = *(long*)Module1.rpk((NativeLayouts.MapBase2*)h);
		*(long*)Module1.rpr(h) = *(long*)Module1.rpk((NativeLayouts.MapBase2*)h);
		*(long*)Module1.xnc((NativeLayouts.MapBase2*)h) = 0L;
	}

	internal unsafe static ulong GetMapSize(NativeLayouts.MapHandle2* h)
	{
		// Returns the stored slot value as the size, converted from long.
		return (ulong)(*(long*)Module1.rpj((NativeLayouts.MapBase2*)h));
	}

	internal unsafe static NativeLayouts.SetIterHandle* GetMapIterHandle(NativeLayouts.MapHandle2* h, NativeLayouts.SetIterHandle* n)
	{
		Module1.rpi(n, *(long*)Module1.rpk((NativeLayouts.MapBase2*)h), Module1.rpl((NativeLayouts.MapBase2*)h));
		return n;
	}

	internal unsafe static NativeLayouts.MapIterTarget* GetMapIterTarget(NativeLayouts.MapIterHandle* h)
	{
		return Module1.rju(Module1.rqf(h));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool EqualMapHandles(NativeLayouts.MapCompare* h, NativeLayouts.MapCompare* _Right)
	{
		// Compares only the leading eight bytes of each handle.
		return *(long*)h == *(long*)_Right;
	}

	internal unsafe static void ClearTreeHandle(NativeLayouts.TreeHandle* h)
	{
		// rqr receives the old rqo value. Then rqo, rqq and rqp are reset to the rqi base value,
		// and the xng slot is zeroed.
		Module1.rqr(h, *(long*)Module1.rqo(h));
		*(long*)Module1.rqo(h) = *(long*)Module1.rqi((NativeLayouts.TreeBase*)h);
		*(long*)Module1.rqq(h) = *(long*)Module1.rqi((NativeLayouts.TreeBase*)h);
		*(long*)Module1.rqp(h) = *(long*)Module1.rqi((NativeLayouts.TreeBase*)h);
		*(long*)Module1.xng((NativeLayouts.TreeBase*)h) = 0L;
	}

	internal unsafe static ulong GetTreeSize(NativeLayouts.TreeHandle* h)
	{
		// The size comes straight from the rqh slot.
		return (ulong)(*(long*)Module1.rqh((NativeLayouts.TreeBase*)h));
	}

	internal unsafe static NativeLayouts.MapIterHandle* GetTreeIterHandle(NativeLayouts.TreeHandle* h, NativeLayouts.MapIterHandle* n)
	{
		Module1.rqg(n, *(long*)Module1.rqi((NativeLayouts.TreeBase*)h), Module1.rqj((NativeLayouts.TreeBase*)h));
		return n;
	}

	internal unsafe static NativeLayouts.TreeIterTarget* GetTreeIterTarget(NativeLayouts.TreeIterHandle* h)
	{
		return Module1.rjt(Module1.rqu(h));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareTreeHandles(NativeLayouts.TreeCompare* h, NativeLayouts.TreeCompare* _Right)
	{
		// Returns the opposite of rqw.
		return !Module1.rqw(h, _Right);
	}

	internal unsafe static void ClearListHandle3(NativeLayouts.ListHandle3* h)
	{
		// rrf gets the old rrc value before rrc, rre and rrd are set to the rqy base value and xnk
		// is zeroed.
		Module1.rrf(h, *(long*)Module1.rrc(h));
		*(long*)Module1.rrc(h) = *(long*)Module1.rqy((NativeLayouts.ListBase3*)h);
		*(long*)Module1.rre(h) = *(long*)Module1.rqy((NativeLayouts.ListBase3*)h);
		*(long*)Module1.rrd(h) = *(long*)Module1.rqy((NativeLayouts.ListBase3*)h);
		*(long*)Module1.xnk((NativeLayouts.ListBase3*)h) = 0L;
	}

	internal unsafe static ulong GetListSize3(NativeLayouts.ListHandle3* h)
	{
		return (ulong)(*(long*)Module1.rqx((NativeLayouts.ListBase3*)h));
	}

	internal unsafe static NativeLayouts.TreeIterHandle* GetListIterHandle3(NativeLayouts.ListHandle3* h, NativeLayouts.TreeIterHandle* n)
	{
		// Starts the iterator at the rqy base value.
		Module1.rqv(n, *(long*)Module1.rqy((NativeLayouts.ListBase3*)h), Module1.rqz((NativeLayouts.ListBase3*)h));
		return n;
	}

	internal unsafe static NativeLayouts.TreeIterHandle* GetListIterHandleBegin3(NativeLayouts.ListHandle3* h, NativeLayouts.TreeIterHandle* n)
	{
		// Differs from GetListIterHandle3 only in its start value: here it is the rre slot instead
		// of the rqy base, and both pass the same rqz pointer.
		Module1.rqv(n, *(long*)Module1.rre(h), Module1.rqz((NativeLayouts.ListBase3*)h));
		return n;
	}

	internal unsafe static void SetSharedPtr(NativeLayouts.Blob8D* h, LanbeTorHIMPackage* _Ptr)
	{
		// The previous pointer is captured before the slot is overwritten. Without this read
		// first, the old value would be lost and could not be passed to rrl afterwards.
		LanbeTorHIMPackage* ptr = Module1.GetSharedPtrValue(h);
		*(long*)Module1.xnn((NativeLayouts.NativeLayout08_63*)h) = (long)_Ptr;
		// A null previous value skips rrl, so the first assignment into an empty slot makes no
		// release call.
		if (ptr != null)
		{
			Module1.rrl(Module1.rri((NativeLayouts.NativeLayout08_63*)h), ptr);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasSharedPtr(NativeLayouts.Blob8D* h)
	{
		// True when the stored pointer is non-null.
		return Module1.GetSharedPtrValue(h) != null;
	}

	internal unsafe static LanbeTorHIMPackage* GetSharedPtrValue(NativeLayouts.Blob8D* h)
	{
		return (LanbeTorHIMPackage*)(*(long*)Module1.rrh((NativeLayouts.NativeLayout08_63*)h));
	}

	internal unsafe static LanbeTorHIMPackage* GetSharedPtrTarget(NativeLayouts.Blob8D* h)
	{
		// rrk yields an intermediate value, and rjs maps it to the target.
		return Module1.rjs(Module1.rrk(h));
	}

	internal unsafe static void ReleaseSharedPtrTarget(NativeLayouts.Blob8D* h)
	{
		// A null stored pointer skips the call entirely. Otherwise the pointer is read again and
		// passed to rrl together with rri's result.
		if (Module1.GetSharedPtrValue(h) != null)
		{
			Module1.rrl(Module1.rri((NativeLayouts.NativeLayout08_63*)h), Module1.GetSharedPtrValue(h));
		}
	}

	internal unsafe static NativeLayouts.Blob8D* AssignSharedPtr(NativeLayouts.Blob8D* h, NativeLayouts.Blob8D* _Right)
	{
		// Compares addresses so that assigning a handle to itself does nothing and leaves its
		// stored pointer as it was.
		if ((IntPtr)h != (IntPtr)_Right)
		{
			Module1.SetSharedPtr(h, Module1.rrj(_Right));
			Module1.PassThroughYsPtr(Module1.rri((NativeLayouts.NativeLayout08_63*)_Right));
			Module1.rri((NativeLayouts.NativeLayout08_63*)h);
		}
		return h;
	}

	internal unsafe static NativeLayouts.Blob8D* ResetSharedPtr(NativeLayouts.Blob8D* h)
	{
		// Passes zero to sqf for this handle and returns h so the call can be chained.
		Module1.sqf((NativeLayouts.NativeLayout08_63*)h, 0L);
		return h;
	}

	internal unsafe static NativeLayouts.WeakIterTarget* GetWeakIterTarget(NativeLayouts.WeakIterHandle* h)
	{
		return Module1.rjr(Module1.rrm(h));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareWeakHandles(NativeLayouts.WeakCompare* h, NativeLayouts.WeakCompare* _Right)
	{
		return !Module1.EqualWeakHandles(h, _Right);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool EqualWeakHandles(NativeLayouts.WeakCompare* h, NativeLayouts.WeakCompare* _Right)
	{
		// Compares only the first eight bytes of each handle.
		return *(long*)h == *(long*)_Right;
	}

	internal unsafe static void ClearDequeHandle(NativeLayouts.DequeHandle* h)
	{
		// rry receives the old rrv value. Then rrv, rrx and rrw take the rrp base value, and rro
		// is zeroed.
		Module1.rry(h, *(long*)Module1.rrv(h));
		*(long*)Module1.rrv(h) = *(long*)Module1.rrp((NativeLayouts.DequeBase2*)h);
		*(long*)Module1.rrx(h) = *(long*)Module1.rrp((NativeLayouts.DequeBase2*)h);
		*(long*)Module1.rrw(h) = *(long*)Module1.rrp((NativeLayouts.DequeBase2*)h);
		*(long*)Module1.rro((NativeLayouts.DequeBase2*)h) = 0L;
	}

	internal unsafe static NativeLayouts.WeakIterHandle* GetDequeIterHandle(NativeLayouts.DequeHandle* h, NativeLayouts.WeakIterHandle* n)
	{
		// Fills n from the rrp base value and the rrq pointer.
		Module1.rrn(n, *(long*)Module1.rrp((NativeLayouts.DequeBase2*)h), Module1.rrq((NativeLayouts.DequeBase2*)h));
		return n;
	}

	internal unsafe static NativeLayouts.DequeIterTarget* GetDequeIterTarget(NativeLayouts.DequeIterHandle* h)
	{
		return Module1.rjq(Module1.rsb(h));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareDequeHandles(NativeLayouts.DequeCompare* h, NativeLayouts.DequeCompare* _Right)
	{
		// Defined through EqualDequeHandles, so the two always give opposite answers for the same
		// pair.
		return !Module1.EqualDequeHandles(h, _Right);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool EqualDequeHandles(NativeLayouts.DequeCompare* h, NativeLayouts.DequeCompare* _Right)
	{
		return *(long*)h == *(long*)_Right;
	}

	internal unsafe static NativeLayouts.DequeIterTarget* GetDequeIterTarget2(NativeLayouts.DequeCompare* h)
	{
		return Module1.rjp(Module1.rsd(h));
	}

	internal unsafe static void ClearDequeHandle2(NativeLayouts.DequeHandle2* h)
	{
		// rsp sees the old rsm value first. Then rsm, rso and rsn are set to the xns base value,
		// and rsf is zeroed.
		Module1.rsp(h, *(long*)Module1.rsm(h));
		*(long*)Module1.rsm(h) = *(long*)Module1.xns((NativeLayouts.DequeBase22*)h);
		*(long*)Module1.rso(h) = *(long*)Module1.xns((NativeLayouts.DequeBase22*)h);
		*(long*)Module1.rsn(h) = *(long*)Module1.xns((NativeLayouts.DequeBase22*)h);
		*(long*)Module1.rsf((NativeLayouts.DequeBase22*)h) = 0L;
	}

	/// <summary>
	/// This overload starts from the rsg slot with the rsh pointer. The DequeIterHandle overload
	/// below starts from xns with xnt.
	/// </summary>
	internal unsafe static NativeLayouts.DequeCompare* GetDequeBeginHandle(NativeLayouts.DequeHandle2* h, NativeLayouts.DequeCompare* n)
	{
		Module1.rse(n, *(long*)Module1.rsg((NativeLayouts.DequeBase22*)h), Module1.rsh((NativeLayouts.DequeBase22*)h));
		return n;
	}

	internal unsafe static NativeLayouts.DequeIterHandle* GetDequeBeginHandle(NativeLayouts.DequeHandle2* h, NativeLayouts.DequeIterHandle* n)
	{
		Module1.rsc(n, *(long*)Module1.xns((NativeLayouts.DequeBase22*)h), Module1.xnt((NativeLayouts.DequeBase22*)h));
		return n;
	}

	internal unsafe static NativeLayouts.DequeIterHandle* GetDequeIterHandleLast(NativeLayouts.DequeHandle2* h, NativeLayouts.DequeIterHandle* n)
	{
		// Identical to the DequeIterHandle overload of GetDequeBeginHandle except that the start
		// value comes from the rso slot instead of xns.
		Module1.rsc(n, *(long*)Module1.rso(h), Module1.xnt((NativeLayouts.DequeBase22*)h));
		return n;
	}

	internal unsafe static ObraRel.CRvtExporterPackage.DataAttribute* GetDataAttributeAt(NativeLayouts.Blob24I* h, ulong _Pos)
	{
		// Unchecked access with a 32-byte stride, so _Pos = 4 gives start + 128.
		return (ObraRel.CRvtExporterPackage.DataAttribute*)(*(long*)Module1.njy((NativeLayouts.NativeLayout24_72*)h) + (long)(_Pos * 32UL));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareIntVectors(NativeLayouts.NativeLayout08_107* h, NativeLayouts.NativeLayout08_107* _Right)
	{
		return !Module1.rss(h, _Right);
	}

	internal unsafe static NativeLayouts.NativeLayout08_119* AssignIntVector(NativeLayouts.NativeLayout08_119* h)
	{
		Module1.rst((NativeLayouts.NativeLayout08_107*)h);
		return h;
	}

	internal unsafe static int* GetIntVectorData(NativeLayouts.NativeLayout08_119* h)
	{
		return Module1.rsu((NativeLayouts.NativeLayout08_107*)h);
	}

	internal unsafe static int* GetIntDequeItem(NativeLayouts.Blob24X* h, ulong _Pos)
	{
		// When _Pos is at or past nit's value, rsx is called first. The address is then the start
		// read via nub plus four bytes per int.
		if (Module1.nit(h) <= _Pos)
		{
			Module1.rsx(h);
		}
		return (int*)(*(long*)Module1.nub((NativeLayouts.NativeLayout24_87*)h) + (long)(_Pos * 4UL));
	}

	internal unsafe static NativeLayouts.NativeLayout08_119* GetIntDequeBegin(NativeLayouts.Blob24X* h, NativeLayouts.NativeLayout08_119* n)
	{
		// Begin and End pass the same container pointer from xia. They differ only in the slot
		// read for the position: xfv here, xfw for the end.
		Module1.rsw(n, *(long*)Module1.xfv((NativeLayouts.NativeLayout24_87*)h), (NativeLayouts._Container_base0*)Module1.xia((NativeLayouts.NativeLayout24_87*)h));
		return n;
	}

	internal unsafe static NativeLayouts.NativeLayout08_119* GetIntDequeEnd(NativeLayouts.Blob24X* h, NativeLayouts.NativeLayout08_119* n)
	{
		Module1.rsw(n, *(long*)Module1.xfw((NativeLayouts.NativeLayout24_87*)h), (NativeLayouts._Container_base0*)Module1.xia((NativeLayouts.NativeLayout24_87*)h));
		return n;
	}

	internal unsafe static double* GetDoubleDequeItem(NativeLayouts.Blob24V* h, ulong _Pos)
	{
		// Unchecked: the start read via nus plus eight bytes per double, so _Pos = 5 gives start +
		// 40.
		return (double*)(*(long*)Module1.nus((NativeLayouts.NativeLayout24_85*)h) + (long)(_Pos * 8UL));
	}

	internal unsafe static double* GetDoubleDequeItemChecked(NativeLayouts.Blob24V* h, ulong _Pos)
	{
		// Same address as GetDoubleDequeItem, but rta runs first when _Pos is not below nja's
		// value.
		if (Module1.nja(h) <= _Pos)
		{
			Module1.rta(h);
		}
		return (double*)(*(long*)Module1.nus((NativeLayouts.NativeLayout24_85*)h) + (long)(_Pos * 8UL));
	}

	internal unsafe static void ClearGuidVector(NativeLayouts.Blob24F* h)
	{
		Module1.rme((NativeLayouts.NativeLayout24_69*)h);
		// Follows the same order as ClearBlockVector: rme, then rtf with the old xmi and xmh
		// values, and only then xmh is set equal to xmi.
		Module1.rtf(h, *(long*)Module1.xmi((NativeLayouts.NativeLayout24_69*)h), *(long*)Module1.xmh((NativeLayouts.NativeLayout24_69*)h));
		*(long*)Module1.xmh((NativeLayouts.NativeLayout24_69*)h) = *(long*)Module1.xmi((NativeLayouts.NativeLayout24_69*)h);
	}

	internal unsafe static GuidInfo* GetGuidVectorItem(NativeLayouts.Blob24F* h, ulong _Pos)
	{
		// Each GuidInfo takes 16 bytes, so _Pos = 3 gives start + 48. No bounds check is made.
		return (GuidInfo*)(*(long*)Module1.xmi((NativeLayouts.NativeLayout24_69*)h) + (long)(_Pos * 16UL));
	}

	internal unsafe static ulong GetGuidVectorCount(NativeLayouts.Blob24F* h)
	{
		// The byte span is shifted right by four to divide by 16. For example, 64 bytes give 4
		// items.
		return (ulong)(*(long*)Module1.rmb((NativeLayouts.NativeLayout24_69*)h) - *(long*)Module1.rmc((NativeLayouts.NativeLayout24_69*)h) >> 4);
	}

	internal unsafe static void ReleaseGuidVector(NativeLayouts.Blob24F* h)
	{
		Module1.rtc(h);
	}

	internal unsafe static NativeLayouts.Blob24F* AssignGuidVector(NativeLayouts.Blob24F* h)
	{
		Module1.rmf((NativeLayouts.NativeLayout24_69*)h);
		return h;
	}

	internal unsafe static ATL.NativeChar* GetNativeCharListItem(NativeLayouts.Blob24A* h, ulong _Pos)
	{
		// The eight-byte stride matches the declared Size of NativeChar, so each item is one whole
		// struct. _Pos = 2 gives base + 16.
		return (ATL.NativeChar*)(*(long*)Module1.xku((NativeLayouts.NativeLayout24_64*)h) + (long)(_Pos * 8UL));
	}

	internal unsafe static ATL.NativeChar* GetNativeCharListItemAlt(NativeLayouts.Blob24A* h, ulong _Pos)
	{
		// Same stride as GetNativeCharListItem, but the base comes from the qqm slot instead of
		// xku.
		return (ATL.NativeChar*)(*(long*)Module1.qqm((NativeLayouts.NativeLayout24_64*)h) + (long)(_Pos * 8UL));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareFloatVectors(NativeLayouts.NativeLayout08_113* h, NativeLayouts.NativeLayout08_113* _Right)
	{
		// Returns the opposite of rti.
		return !Module1.rti(h, _Right);
	}

	internal unsafe static NativeLayouts.NativeLayout08_123* AssignFloatVector(NativeLayouts.NativeLayout08_123* h)
	{
		Module1.rtj((NativeLayouts.NativeLayout08_113*)h);
		return h;
	}

	internal unsafe static uint* GetFloatVectorData(NativeLayouts.NativeLayout08_123* h)
	{
		return Module1.rtk((NativeLayouts.NativeLayout08_113*)h);
	}

	internal unsafe static float* GetFloatDequeData(NativeLayouts.Blob24W* h)
	{
		// Returns the pointer stored in the xid slot, typed as float, without copying the data.
		return Module1.ReturnFloatPointer((float*)(*(long*)Module1.xid((NativeLayouts.NativeLayout24_86*)h)));
	}

	internal unsafe static float* GetFloatDequeItem(NativeLayouts.Blob24W* h, ulong _Pos)
	{
		// Unchecked access with a four-byte stride from the ofu slot, so _Pos = 3 gives start +
		// 12.
		return (float*)(*(long*)Module1.ofu((NativeLayouts.NativeLayout24_86*)h) + (long)(_Pos * 4UL));
	}

	internal unsafe static NativeLayouts.NativeLayout08_106* GetFloatDequeBegin(NativeLayouts.Blob24W* h, NativeLayouts.NativeLayout08_106* n)
	{
		// This overload and GetFloatDequeEnd share the GetPrefixHead container pointer and differ
		// only in the position slot: ofu here, ofv for the end.
		Module1.rsy(n, *(long*)Module1.ofu((NativeLayouts.NativeLayout24_86*)h), (NativeLayouts._Container_base0*)Module1.GetPrefixHead((NativeLayouts.NativeLayout24_86*)h));
		return n;
	}

	internal unsafe static NativeLayouts.NativeLayout08_118* GetFloatDequeBegin(NativeLayouts.Blob24W* h, NativeLayouts.NativeLayout08_118* n)
	{
		// This overload reads its position from xic and its container pointer from xjm instead.
		Module1.rsz(n, *(long*)Module1.xic((NativeLayouts.NativeLayout24_86*)h), (NativeLayouts._Container_base0*)Module1.xjm((NativeLayouts.NativeLayout24_86*)h));
		return n;
	}

	internal unsafe static NativeLayouts.NativeLayout08_106* GetFloatDequeEnd(NativeLayouts.Blob24W* h, NativeLayouts.NativeLayout08_106* n)
	{
		Module1.rsy(n, *(long*)Module1.ofv((NativeLayouts.NativeLayout24_86*)h), (NativeLayouts._Container_base0*)Module1.GetPrefixHead((NativeLayouts.NativeLayout24_86*)h));
		return n;
	}

	internal unsafe static NativeLayouts.NativeLayout08_121* GetUintMapBegin(NativeLayouts.Blob24Z* h, NativeLayouts.NativeLayout08_121* n)
	{
		// Begin and End both pass nzf's container pointer. The position comes from nna here and
		// from GetEntryStart in GetUintMapEnd.
		Module1.rlq(n, *(long*)Module1.nna((NativeLayouts.NativeLayout24_89*)h), (NativeLayouts._Container_base0*)Module1.nzf((NativeLayouts.NativeLayout24_89*)h));
		return n;
	}

	internal unsafe static NativeLayouts.NativeLayout08_121* GetUintMapEnd(NativeLayouts.Blob24Z* h, NativeLayouts.NativeLayout08_121* n)
	{
		Module1.rlq(n, *(long*)Module1.GetEntryStart((NativeLayouts.NativeLayout24_89*)h), (NativeLayouts._Container_base0*)Module1.nzf((NativeLayouts.NativeLayout24_89*)h));
		return n;
	}

	internal unsafe static ulong GetBlockCount(NativeLayouts.Blob24H* h)
	{
		// Byte span between the rkr and rks slots divided by 48. A 144-byte span gives 3 blocks.
		return (ulong)((*(long*)Module1.rkr((NativeLayouts.NativeLayout24_71*)h) - *(long*)Module1.rks((NativeLayouts.NativeLayout24_71*)h)) / 48L);
	}

	internal unsafe static HIMAttributes* GetCHIMNodeListItem(NativeLayouts.CHIMNodeList* h)
	{
		return Module1.rlb((NativeLayouts.CHIMNodeListBase*)h);
	}

	internal unsafe static void ReleaseCHIMNodeList(NativeLayouts.CHIMNodeList* h)
	{
		Module1.rla((NativeLayouts.CHIMNodeListBase*)h);
	}

	[SpecialName]
	internal unsafe static NativeLayouts.CHIMNodeList* AssignCHIMNodeList(NativeLayouts.CHIMNodeList* h, NativeLayouts.CHIMNodeList* _Other)
	{
		// rlc runs on the target before sqo receives both the target and _Other. The same two-step
		// order appears in AssignHIMPropList, AssignCHIMNodeSet and AssignCHIMScene.
		Module1.rlc((NativeLayouts.CHIMNodeListBase*)h);
		Module1.sqo((NativeLayouts.CHIMNodeListBase*)h, (NativeLayouts.CHIMNodeListBase*)_Other);
		return h;
	}

	internal unsafe static CHCString* GetCHCStringItem(NativeLayouts.Blob24D* h, ulong _Pos)
	{
		// rtv is called first when _Pos is at or past rty's value. The address uses an eight-byte
		// stride from the xpu slot.
		if (Module1.rty(h) <= _Pos)
		{
			Module1.rtv(h);
		}
		return (CHCString*)(*(long*)Module1.xpu((NativeLayouts.NativeLayout24_67*)h) + (long)(_Pos * 8UL));
	}

	internal unsafe static HIMPropFields* GetHIMPropListItem(NativeLayouts.HIMPropList* h)
	{
		return Module1.rle((NativeLayouts.HIMPropListBase*)h);
	}

	internal unsafe static void ReleaseHIMPropList(NativeLayouts.HIMPropList* h)
	{
		Module1.rld((NativeLayouts.HIMPropListBase*)h);
	}

	[SpecialName]
	internal unsafe static NativeLayouts.HIMPropList* AssignHIMPropList(NativeLayouts.HIMPropList* h, NativeLayouts.HIMPropList* _Other)
	{
		Module1.rlf((NativeLayouts.HIMPropListBase*)h);
		Module1.sqw((NativeLayouts.HIMPropListBase*)h, (NativeLayouts.HIMPropListBase*)_Other);
		return h;
	}

	internal unsafe static uint* GetUintVector2Data(NativeLayouts.Blob24AE* h)
	{
		return Module1.ForwardUintPtr((uint*)(*(long*)Module1.xnx((NativeLayouts.NativeLayout24_94*)h)));
	}

	internal unsafe static uint* GetUintVector2Item(NativeLayouts.Blob24AE* h, ulong _Pos)
	{
		// The bounds test uses GetUintVector2Count. When _Pos is out of range, rub is called
		// before the address is computed.
		if (Module1.GetUintVector2Count(h) <= _Pos)
		{
			Module1.rub(h);
		}
		return (uint*)(*(long*)Module1.xnx((NativeLayouts.NativeLayout24_94*)h) + (long)(_Pos * 4UL));
	}

	internal unsafe static ulong GetUintVector2Count(NativeLayouts.Blob24AE* h)
	{
		// The byte span is shifted right by two to divide by the four-byte uint size. For example,
		// 32 bytes give 8 items.
		return (ulong)(*(long*)Module1.rtp((NativeLayouts.NativeLayout24_94*)h) - *(long*)Module1.rtq((NativeLayouts.NativeLayout24_94*)h) >> 2);
	}

	internal unsafe static NativeLayouts.NativeLayout08_113* GetUintVector2End(NativeLayouts.Blob24AE* h, NativeLayouts.NativeLayout08_113* n)
	{
		// The NativeLayout08_113 overloads take their positions from rtp for the end and rtq for
		// the begin, with rtr's container pointer. The NativeLayout08_123 overloads use xnw, xnx
		// and xny instead.
		Module1.rtl(n, *(long*)Module1.rtp((NativeLayouts.NativeLayout24_94*)h), (NativeLayouts._Container_base0*)Module1.rtr((NativeLayouts.NativeLayout24_94*)h));
		return n;
	}

	internal unsafe static NativeLayouts.NativeLayout08_123* GetUintVector2End(NativeLayouts.Blob24AE* h, NativeLayouts.NativeLayout08_123* n)
	{
		Module1.rtm(n, *(long*)Module1.xnw((NativeLayouts.NativeLayout24_94*)h), (NativeLayouts._Container_base0*)Module1.xny((NativeLayouts.NativeLayout24_94*)h));
		return n;
	}

	internal unsafe static NativeLayouts.NativeLayout08_113* GetUintVector2Begin(NativeLayouts.Blob24AE* h, NativeLayouts.NativeLayout08_113* n)
	{
		Module1.rtl(n, *(long*)Module1.rtq((NativeLayouts.NativeLayout24_94*)h), (NativeLayouts._Container_base0*)Module1.rtr((NativeLayouts.NativeLayout24_94*)h));
		return n;
	}

	internal unsafe static NativeLayouts.NativeLayout08_123* GetUintVector2Begin(NativeLayouts.Blob24AE* h, NativeLayouts.NativeLayout08_123* n)
	{
		Module1.rtm(n, *(long*)Module1.xnx((NativeLayouts.NativeLayout24_94*)h), (NativeLayouts._Container_base0*)Module1.xny((NativeLayouts.NativeLayout24_94*)h));
		return n;
	}

	internal unsafe static void ReleaseUintVector2(NativeLayouts.Blob24AE* h)
	{
		Module1.ruc(h);
	}

	internal unsafe static NativeLayouts.Blob24AE* AssignUintVector2(NativeLayouts.Blob24AE* h)
	{
		Module1.rtt((NativeLayouts.NativeLayout24_94*)h);
		return h;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasCHIMNode(NativeLayouts.CHIMNodeSet* h)
	{
		// True when rkp returns a non-null node pointer.
		return Module1.rkp((NativeLayouts.CHIMNodeSetBase*)h) != null;
	}

	internal unsafe static CHIMNode* GetCHIMNode(NativeLayouts.CHIMNodeSet* h)
	{
		return Module1.rkp((NativeLayouts.CHIMNodeSetBase*)h);
	}

	/// <summary>
	/// Performs the same rkp call as GetCHIMNode.
	/// </summary>
	internal unsafe static CHIMNode* GetCHIMNodeAlt(NativeLayouts.CHIMNodeSet* h)
	{
		return Module1.rkp((NativeLayouts.CHIMNodeSetBase*)h);
	}

	internal unsafe static void ReleaseCHIMNodeSet(NativeLayouts.CHIMNodeSet* h)
	{
		Module1.rko((NativeLayouts.CHIMNodeSetBase*)h);
	}

	[SpecialName]
	internal unsafe static NativeLayouts.CHIMNodeSet* AssignCHIMNodeSet(NativeLayouts.CHIMNodeSet* h, NativeLayouts.CHIMNodeSet* _Other)
	{
		Module1.rkq((NativeLayouts.CHIMNodeSetBase*)h);
		Module1.srh((NativeLayouts.CHIMNodeSetBase*)h, (NativeLayouts.CHIMNodeSetBase*)_Other);
		return h;
	}

	internal unsafe static CHIMScene* GetCHIMScene(NativeLayouts.CHIMSceneList* h)
	{
		return Module1.rll((NativeLayouts.CHIMSceneListBase*)h);
	}

	internal unsafe static void ReleaseCHIMScene(NativeLayouts.CHIMSceneList* h)
	{
		Module1.rlk((NativeLayouts.CHIMSceneListBase*)h);
	}

	[SpecialName]
	internal unsafe static NativeLayouts.CHIMSceneList* AssignCHIMScene(NativeLayouts.CHIMSceneList* h, NativeLayouts.CHIMSceneList* _Other)
	{
		// rlm runs on the target before sri receives both lists.
		Module1.rlm((NativeLayouts.CHIMSceneListBase*)h);
		Module1.sri((NativeLayouts.CHIMSceneListBase*)h, (NativeLayouts.CHIMSceneListBase*)_Other);
		return h;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasScenePointer(NativeLayouts.ScenePointerCheck* h)
	{
		// True when rli returns non-null.
		return Module1.rli((NativeLayouts.ScenePointerBase*)h) != null;
	}
}
