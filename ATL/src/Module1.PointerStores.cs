/*
 * Thin unsafe helpers over native memory layouts. They store pointers into caller-owned slots and
 * return the slot, retype pointers without changing the address, and forward destroy, compare and
 * copy requests to routines defined elsewhere in the class. Three lower-bound searches walk node,
 * entry and item trees, each remembering the last node whose key comparison came out false.
 * Dispose methods run a teardown routine first and free the object only when their flag is odd;
 * the Destroy...Head callers pass 0, so those calls never free. AllocateVectorStorage fills a
 * three-pointer header for 48-byte elements. No method keeps state of its own, so every effect
 * lands in memory the caller supplies.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using NativeLayouts;

internal partial class Module1
{
	/// <summary>
	/// Writes _Src into the slot _Dest points at and returns _Dest itself, not the stored pointer.
	/// _Dest must address writable room for one pointer, and a null _Dest faults on the write. The
	/// same store-then-return-the-slot shape repeats below for segments, GuanLang axes and models,
	/// pipes, meshes, attributes and entry keys.
	/// </summary>
	internal unsafe static RvtExporterFormat.CMainImp.DataRoadAxis** StoreRoadAxisPointer(RvtExporterFormat.CMainImp.DataRoadAxis** _Dest, RvtExporterFormat.CMainImp.DataRoadAxis* _Src)
	{
		*(RvtExporterFormat.CMainImp.DataRoadAxis**)_Dest = _Src;
		// The slot address goes through void* and back to the same type, so the returned value is
		// exactly the address that was received.
		void* result = _Dest;
		return (RvtExporterFormat.CMainImp.DataRoadAxis**)result;
	}

	/// <summary>
	/// Returns _Src unchanged, and a null input comes back null. The void* round trip changes only
	/// the static type, never the address, and every PassThrough method in this class has this
	/// shape.
	/// </summary>
	internal unsafe static RvtExporterFormat.CMainImp.DataRoadAxisSegment* PassThroughSegment(RvtExporterFormat.CMainImp.DataRoadAxisSegment* _Src)
	{
		void* result = _Src;
		return (RvtExporterFormat.CMainImp.DataRoadAxisSegment*)result;
	}

	/// <summary>
	/// Segment-slot store: after the call *_Dest equals _Src and the return value equals _Dest.
	/// </summary>
	internal unsafe static RvtExporterFormat.CMainImp.DataRoadAxisSegment** StoreSegmentPointer(RvtExporterFormat.CMainImp.DataRoadAxisSegment** _Dest, RvtExporterFormat.CMainImp.DataRoadAxisSegment* _Src)
	{
		*(RvtExporterFormat.CMainImp.DataRoadAxisSegment**)_Dest = _Src;
		void* result = _Dest;
		return (RvtExporterFormat.CMainImp.DataRoadAxisSegment**)result;
	}

	/// <summary>
	/// Only forwards. It reinterprets the allocator reference as an AllocatorBase and passes the
	/// segment to DestroySegment, which passes it on to DestroyRoadAxisSegmentNode. Whatever that
	/// final routine does is the whole effect of this call.
	/// </summary>
	internal unsafe static void AppendSegment(NativeLayouts.AllocatorRef* _Al, RvtExporterFormat.CMainImp.DataRoadAxisSegment* _Ptr)
	{
		// The cast does not convert anything: the same address is read under another layout, so
		// _Al must really have the layout DestroySegment expects.
		DestroySegment((NativeLayouts.AllocatorBase*)_Al, _Ptr);
	}

	/// <summary>
	/// Identity retype for a GuanLang axis pointer; the address is returned untouched.
	/// </summary>
	internal unsafe static RvtExporterFormat.CMainImp.DataGuanLangAxis* PassThroughGuanLangAxis(RvtExporterFormat.CMainImp.DataGuanLangAxis* _Src)
	{
		void* result = _Src;
		return (RvtExporterFormat.CMainImp.DataGuanLangAxis*)result;
	}

	/// <summary>
	/// After the call *_Dest holds _Src and the caller gets back _Dest, so the stored axis must be
	/// read through the returned slot.
	/// </summary>
	internal unsafe static RvtExporterFormat.CMainImp.DataGuanLangAxis** StoreGuanLangAxisPointer(RvtExporterFormat.CMainImp.DataGuanLangAxis** _Dest, RvtExporterFormat.CMainImp.DataGuanLangAxis* _Src)
	{
		*(RvtExporterFormat.CMainImp.DataGuanLangAxis**)_Dest = _Src;
		void* result = _Dest;
		return (RvtExporterFormat.CMainImp.DataGuanLangAxis**)result;
	}

	/// <summary>
	/// Reinterprets the handle as a GuanLangAxisAllocator and forwards to DestroyGuanLangAxis,
	/// which forwards again to DestroyGuanLangAxisNode; the effect is entirely that node routine's.
	/// </summary>
	internal unsafe static void AppendGuanLangAxis(NativeLayouts.GuanLangAxisHandle* _Al, RvtExporterFormat.CMainImp.DataGuanLangAxis* _Ptr)
	{
		DestroyGuanLangAxis((NativeLayouts.GuanLangAxisAllocator*)_Al, _Ptr);
	}

	internal unsafe static RvtExporterFormat.CMainImp.DataGuanLangModel* PassThroughGuanLangModel(RvtExporterFormat.CMainImp.DataGuanLangModel* _Src)
	{
		void* result = _Src;
		return (RvtExporterFormat.CMainImp.DataGuanLangModel*)result;
	}

	/// <summary>
	/// Model-slot store with the same rule: the slot is written, and the slot address, not the
	/// model, is returned.
	/// </summary>
	internal unsafe static RvtExporterFormat.CMainImp.DataGuanLangModel** StoreGuanLangModelPointer(RvtExporterFormat.CMainImp.DataGuanLangModel** _Dest, RvtExporterFormat.CMainImp.DataGuanLangModel* _Src)
	{
		*(RvtExporterFormat.CMainImp.DataGuanLangModel**)_Dest = _Src;
		void* result = _Dest;
		return (RvtExporterFormat.CMainImp.DataGuanLangModel**)result;
	}

	/// <summary>
	/// Same forwarding chain for models, first DestroyGuanLangModel and then
	/// DestroyGuanLangModelNode. The handle is reinterpreted, not converted.
	/// </summary>
	internal unsafe static void AppendGuanLangModel(NativeLayouts.GuanLangModelHandle* _Al, RvtExporterFormat.CMainImp.DataGuanLangModel* _Ptr)
	{
		DestroyGuanLangModel((NativeLayouts.GuanLangModelAllocator*)_Al, _Ptr);
	}

	internal unsafe static RvtExporterFormat.CMainImp.DataPipe* PassThroughPipe(RvtExporterFormat.CMainImp.DataPipe* _Src)
	{
		void* result = _Src;
		return (RvtExporterFormat.CMainImp.DataPipe*)result;
	}

	/// <summary>
	/// Pipe-slot store; a null _Src is written as null, which leaves the slot empty rather than
	/// failing.
	/// </summary>
	internal unsafe static RvtExporterFormat.CMainImp.DataPipe** StorePipePointer(RvtExporterFormat.CMainImp.DataPipe** _Dest, RvtExporterFormat.CMainImp.DataPipe* _Src)
	{
		*(RvtExporterFormat.CMainImp.DataPipe**)_Dest = _Src;
		void* result = _Dest;
		return (RvtExporterFormat.CMainImp.DataPipe**)result;
	}

	internal unsafe static RvtExporterFormat.CMainImp.BentleyMesh* PassThroughMesh(RvtExporterFormat.CMainImp.BentleyMesh* _Src)
	{
		void* result = _Src;
		return (RvtExporterFormat.CMainImp.BentleyMesh*)result;
	}

	/// <summary>
	/// Mesh-slot store; the return value is _Dest, so callers that need the mesh must read *result.
	/// </summary>
	internal unsafe static RvtExporterFormat.CMainImp.BentleyMesh** StoreMeshPointer(RvtExporterFormat.CMainImp.BentleyMesh** _Dest, RvtExporterFormat.CMainImp.BentleyMesh* _Src)
	{
		*(RvtExporterFormat.CMainImp.BentleyMesh**)_Dest = _Src;
		void* result = _Dest;
		return (RvtExporterFormat.CMainImp.BentleyMesh**)result;
	}

	/// <summary>
	/// Forwards a value node through DestroyValueNode to DestroyAllocationNode. The list allocator
	/// is read as a value-node allocator at the same address on the way.
	/// </summary>
	internal unsafe static void AppendValueNode(NativeLayouts.ValueListAllocator* _Al, NativeLayouts.ValueNode* _Ptr)
	{
		DestroyValueNode((NativeLayouts.ValueNodeAllocator*)_Al, _Ptr);
	}

	internal unsafe static ObraRel.CRvtExporterPackage.DataAttribute* PassThroughAttribute(ObraRel.CRvtExporterPackage.DataAttribute* _Src)
	{
		void* result = _Src;
		return (ObraRel.CRvtExporterPackage.DataAttribute*)result;
	}

	/// <summary>
	/// Attribute-slot store, same write-then-return-slot rule as the others.
	/// </summary>
	internal unsafe static ObraRel.CRvtExporterPackage.DataAttribute** StoreAttributePointer(ObraRel.CRvtExporterPackage.DataAttribute** _Dest, ObraRel.CRvtExporterPackage.DataAttribute* _Src)
	{
		*(ObraRel.CRvtExporterPackage.DataAttribute**)_Dest = _Src;
		void* result = _Dest;
		return (ObraRel.CRvtExporterPackage.DataAttribute**)result;
	}

	internal unsafe static NativeLayouts.EntryKey* PassThroughEntryKey(NativeLayouts.EntryKey* _Src)
	{
		void* result = _Src;
		return (NativeLayouts.EntryKey*)result;
	}

	/// <summary>
	/// Stores an EntryKey pointer. EntryKey is also the key type compared by CompareEntryKeys and
	/// CompareItemKeys further down.
	/// </summary>
	internal unsafe static NativeLayouts.EntryKey** StoreEntryKeyPointer(NativeLayouts.EntryKey** _Dest, NativeLayouts.EntryKey* _Src)
	{
		*(NativeLayouts.EntryKey**)_Dest = _Src;
		void* result = _Dest;
		return (NativeLayouts.EntryKey**)result;
	}

	/// <summary>
	/// Forwards to DestroyEntryKey and then to DestroyCountNode, with _Al read as a NodeAllocator
	/// at the same address.
	/// </summary>
	internal unsafe static void AppendEntryKey(NativeLayouts.NodeHandle* _Al, NativeLayouts.EntryKey* _Ptr)
	{
		DestroyEntryKey((NativeLayouts.NodeAllocator*)_Al, _Ptr);
	}

	/// <summary>
	/// Receives an allocator and a ulong slot and touches neither, so calling it has no effect on
	/// memory.
	/// </summary>
	internal unsafe static void NoOpReset(NativeLayouts.AllocatorTraits* _Al, ulong* _Ptr)
	{
	}

	/// <summary>
	/// Tears down the head by calling DisposeNodeHead with flag 0. Because 0 % 2 is 0, the delete
	/// branch is skipped: the storage stays allocated and remains the caller's to release.
	/// </summary>
	internal unsafe static void DestroyNodeHead(NativeLayouts.NodeHeadAllocator* _Al, NativeLayouts.Blob56A* _Ptr)
	{
		DisposeNodeHead(_Ptr, 0u);
	}

	/// <summary>
	/// Entry-head counterpart: DisposeEntryHead runs pyl on the object and, with flag 0, does not
	/// free it.
	/// </summary>
	internal unsafe static void DestroyEntryHead(NativeLayouts.EntryHeadAllocator* _Al, NativeLayouts.Blob64B* _Ptr)
	{
		DisposeEntryHead(_Ptr, 0u);
	}

	/// <summary>
	/// Root-head counterpart: DisposeRootHead runs pym and leaves the object allocated, again
	/// because the flag is 0.
	/// </summary>
	internal unsafe static void DestroyRootHead(NativeLayouts.RootHeadAllocator* _Al, NativeLayouts.Blob56B* _Ptr)
	{
		DisposeRootHead(_Ptr, 0u);
	}

	internal unsafe static void ConstructNodeRefCopy(NativeLayouts.AllocatorTraits* __this, NativeLayouts.NativeLayout40_20** _Ptr, NativeLayouts.NativeLayout40_20** _Val)
	{
		// 8 is the byte count requested for the single pointer that is written below.
		NativeLayouts.NativeLayout40_20** ptr = (NativeLayouts.NativeLayout40_20**)@new(8uL, (void*)_Ptr);
		// If @new returns null, nothing is written and the method returns without constructing
		// anything or reporting it.
		if (ptr != null)
		{
			*(NativeLayouts.NativeLayout40_20**)ptr = *(NativeLayouts.NativeLayout40_20**)pod(_Val);
		}
	}

	/// <summary>
	/// Tree-node variant of the same flow, with pof supplying the pointer copied into the new slot.
	/// </summary>
	internal unsafe static void ConstructTreeNodeCopy(NativeLayouts.NodeHeadAllocator* __this, NativeLayouts.NativeLayout88_15** _Ptr, NativeLayouts.NativeLayout88_15** _Val)
	{
		NativeLayouts.NativeLayout88_15** ptr = (NativeLayouts.NativeLayout88_15**)@new(8uL, (void*)_Ptr);
		if (ptr != null)
		{
			*(NativeLayouts.NativeLayout88_15**)ptr = *(NativeLayouts.NativeLayout88_15**)pof(_Val);
		}
	}

	/// <summary>
	/// Entry-node variant; poh supplies the stored pointer.
	/// </summary>
	internal unsafe static void ConstructEntryNodeCopy(NativeLayouts.EntryHeadAllocator* __this, NativeLayouts.NativeLayout96_17** _Ptr, NativeLayouts.NativeLayout96_17** _Val)
	{
		NativeLayouts.NativeLayout96_17** ptr = (NativeLayouts.NativeLayout96_17**)@new(8uL, (void*)_Ptr);
		if (ptr != null)
		{
			*(NativeLayouts.NativeLayout96_17**)ptr = *(NativeLayouts.NativeLayout96_17**)poh(_Val);
		}
	}

	/// <summary>
	/// Pair-node variant; poj supplies the stored pointer.
	/// </summary>
	internal unsafe static void ConstructPairNodeCopy(NativeLayouts.PairAllocator* __this, NativeLayouts.NativeLayout80_16** _Ptr, NativeLayouts.NativeLayout80_16** _Val)
	{
		NativeLayouts.NativeLayout80_16** ptr = (NativeLayouts.NativeLayout80_16**)@new(8uL, (void*)_Ptr);
		if (ptr != null)
		{
			*(NativeLayouts.NativeLayout80_16**)ptr = *(NativeLayouts.NativeLayout80_16**)poj(_Val);
		}
	}

	/// <summary>
	/// Item-node variant; pol supplies the stored pointer.
	/// </summary>
	internal unsafe static void ConstructItemNodeCopy(NativeLayouts.RootHeadAllocator* __this, NativeLayouts.NativeLayout88_18** _Ptr, NativeLayouts.NativeLayout88_18** _Val)
	{
		NativeLayouts.NativeLayout88_18** ptr = (NativeLayouts.NativeLayout88_18**)@new(8uL, (void*)_Ptr);
		if (ptr != null)
		{
			*(NativeLayouts.NativeLayout88_18**)ptr = *(NativeLayouts.NativeLayout88_18**)pol(_Val);
		}
	}

	/// <summary>
	/// Slot-node variant; pon supplies the stored pointer.
	/// </summary>
	internal unsafe static void ConstructSlotNodeCopy(NativeLayouts.SlotAllocator* __this, NativeLayouts.NativeLayout48_19** _Ptr, NativeLayouts.NativeLayout48_19** _Val)
	{
		NativeLayouts.NativeLayout48_19** ptr = (NativeLayouts.NativeLayout48_19**)@new(8uL, (void*)_Ptr);
		if (ptr != null)
		{
			*(NativeLayouts.NativeLayout48_19**)ptr = *(NativeLayouts.NativeLayout48_19**)pon(_Val);
		}
	}

	/// <summary>
	/// Descends from the node read through GetSetLeftmostSlot. A true CompareNodeKeys(node key,
	/// _Keyval) moves to the child read through oia; a false result records the node in ptr and
	/// moves through oic. The walk stops at the first node whose nil byte is nonzero. If no node
	/// compares false, the value first read through GetSetRootSlot is returned. Example: the first
	/// node compares true, its oia child compares false, and that child's oic child is nil, so the
	/// oia child is returned.
	/// </summary>
	internal unsafe static NativeLayouts.NativeLayout88_15* FindLowerBoundNode(NativeLayouts.NodeTree* _Tset, NativeLayouts.NodeKey* _Keyval)
	{
		NativeLayouts.NativeLayout88_15* result = *(NativeLayouts.NativeLayout88_15**)GetSetLeftmostSlot(_Tset);
		NativeLayouts.NativeLayout88_15* ptr = *(NativeLayouts.NativeLayout88_15**)GetSetRootSlot((NativeLayouts.TreeRoot*)_Tset);
		// GetSetNodeIsNil yields a byte address, and any nonzero byte there ends the descent. The
		// starting node must therefore be a real node or the nil marker, never a null pointer.
		while (*(byte*)GetSetNodeIsNil(result) == 0)
		{
			// ppa extracts the current node's key. The argument order is (node key, search key),
			// and swapping it would change which branch records candidates.
			if (CompareNodeKeys(_Tset, ppa(_Tset, result), _Keyval))
			{
				result = *(NativeLayouts.NativeLayout88_15**)oia(result);
			}
			else
			{
				// Recording happens only on this branch, so ptr ends as either its initial value
				// or a node visited here.
				ptr = result;
				result = *(NativeLayouts.NativeLayout88_15**)oic(result);
			}
		}
		void* result2 = ptr;
		return (NativeLayouts.NativeLayout88_15*)result2;
	}

	/// <summary>
	/// Same descent over the entry layout. It starts from the node read through GetMapLeftmostSlot
	/// and falls back to the value from GetMapRootSlot. A true CompareEntryKeys result moves
	/// through oix; a false one records the node and moves through oiz.
	/// </summary>
	internal unsafe static NativeLayouts.NativeLayout96_17* FindLowerBoundEntry(NativeLayouts.EntryTree* _Tset, NativeLayouts.EntryKey* _Keyval)
	{
		NativeLayouts.NativeLayout96_17* result = *(NativeLayouts.NativeLayout96_17**)GetMapLeftmostSlot(_Tset);
		NativeLayouts.NativeLayout96_17* ptr = *(NativeLayouts.NativeLayout96_17**)GetMapRootSlot((NativeLayouts.EntryTreeRoot*)_Tset);
		// The loop exits on the first nonzero nil byte read through GetMapIsNil.
		while (*(byte*)GetMapIsNil(result) == 0)
		{
			if (CompareEntryKeys(_Tset, ppe(_Tset, result), _Keyval))
			{
				result = *(NativeLayouts.NativeLayout96_17**)oix(result);
			}
			else
			{
				ptr = result;
				result = *(NativeLayouts.NativeLayout96_17**)oiz(result);
			}
		}
		void* result2 = ptr;
		return (NativeLayouts.NativeLayout96_17*)result2;
	}

	/// <summary>
	/// Item-tree version: it starts from GetTreeHeadRootSlot and falls back to GetSortedRootSlot. A
	/// true CompareItemKeys result moves through okb; a false one records the node and moves
	/// through okd.
	/// </summary>
	internal unsafe static NativeLayouts.NativeLayout88_18* FindLowerBoundItem(NativeLayouts.ItemTree* _Tset, NativeLayouts.EntryKey* _Keyval)
	{
		NativeLayouts.NativeLayout88_18* result = *(NativeLayouts.NativeLayout88_18**)GetTreeHeadRootSlot(_Tset);
		NativeLayouts.NativeLayout88_18* ptr = *(NativeLayouts.NativeLayout88_18**)GetSortedRootSlot((NativeLayouts.ItemRoot*)_Tset);
		// Termination rests on GetSortedIsNil reporting nonzero at the leaves reached through okb
		// and okd.
		while (*(byte*)GetSortedIsNil(result) == 0)
		{
			if (CompareItemKeys(_Tset, ppl(_Tset, result), _Keyval))
			{
				result = *(NativeLayouts.NativeLayout88_18**)okb(result);
			}
			else
			{
				ptr = result;
				result = *(NativeLayouts.NativeLayout88_18**)okd(result);
			}
		}
		void* result2 = ptr;
		return (NativeLayouts.NativeLayout88_18*)result2;
	}

	/// <summary>
	/// Returns the iterator pointer as received; this and the PassThrough methods that follow only
	/// retype a pointer.
	/// </summary>
	internal unsafe static NativeLayouts.ContainerIterator* PassThroughIterator(NativeLayouts.ContainerIterator* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.ContainerIterator*)result;
	}

	internal unsafe static NativeLayouts.ContainerView* PassThroughContainerView(NativeLayouts.ContainerView* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.ContainerView*)result;
	}

	/// <summary>
	/// Identity retype of a value-list allocator pointer.
	/// </summary>
	internal unsafe static NativeLayouts.ValueListAllocator* PassThroughValueList(NativeLayouts.ValueListAllocator* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.ValueListAllocator*)result;
	}

	internal unsafe static NativeLayouts.RangeTag* PassThroughRangeTag(NativeLayouts.RangeTag* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.RangeTag*)result;
	}

	internal unsafe static NativeLayouts.RangeView* PassThroughRangeView(NativeLayouts.RangeView* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.RangeView*)result;
	}

	internal unsafe static NativeLayouts.IntRangeTag* PassThroughIntRangeTag(NativeLayouts.IntRangeTag* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.IntRangeTag*)result;
	}

	/// <summary>
	/// Reads the blob as a NodeKey at the same address, so the key is taken to start at offset 0 of
	/// the blob.
	/// </summary>
	internal unsafe static NativeLayouts.NodeKey* CastToPairNode(NativeLayouts.Blob56A* _Val)
	{
		void* result = _Val;
		return (NativeLayouts.NodeKey*)result;
	}

	/// <summary>
	/// Reads the entry blob as an EntryKey, again at offset 0.
	/// </summary>
	internal unsafe static NativeLayouts.EntryKey* CastToEntryNode(NativeLayouts.Blob64B* _Val)
	{
		void* result = _Val;
		return (NativeLayouts.EntryKey*)result;
	}

	/// <summary>
	/// The root blob is read as an EntryKey too, not as a NodeKey.
	/// </summary>
	internal unsafe static NativeLayouts.EntryKey* CastToRootNode(NativeLayouts.Blob56B* _Val)
	{
		void* result = _Val;
		return (NativeLayouts.EntryKey*)result;
	}

	/// <summary>
	/// Runs DestroyNodeValue on the object and then frees it with delete only when A_0 is odd,
	/// returning the same address either way. Example: A_0 = 1 gives 1 % 2 = 1, so 48 bytes are
	/// deleted; A_0 = 0 or 2 leaves the memory in place. After a delete the returned pointer is
	/// dangling and must not be dereferenced.
	/// </summary>
	internal unsafe static void* DisposeNode(NativeLayouts.Blob48A* __this, uint A_0)
	{
		DestroyNodeValue(__this);
		// The cast makes the test signed. A_0 = 0xFFFFFFFF becomes -1, and -1 % 2 is -1, which is
		// still nonzero, so only the low bit decides.
		if ((int)A_0 % 2 != 0)
		{
			// The size passed to delete is the layout size: 48 here, and 56 or 64 in the sibling
			// Dispose methods.
			delete(__this, 48uL);
		}
		void* result = __this;
		return result;
	}

	/// <summary>
	/// Head counterpart: pyk tears the object down, then the odd-flag rule decides whether 56 bytes
	/// are deleted. Teardown runs before the optional delete, so it never sees freed memory.
	/// </summary>
	internal unsafe static void* DisposeNodeHead(NativeLayouts.Blob56A* __this, uint A_0)
	{
		pyk(__this);
		if ((int)A_0 % 2 != 0)
		{
			delete(__this, 56uL);
		}
		void* result = __this;
		return result;
	}

	/// <summary>
	/// Entry-head version: pyl runs first, and an odd flag then deletes 64 bytes.
	/// </summary>
	internal unsafe static void* DisposeEntryHead(NativeLayouts.Blob64B* __this, uint A_0)
	{
		pyl(__this);
		if ((int)A_0 % 2 != 0)
		{
			delete(__this, 64uL);
		}
		void* result = __this;
		return result;
	}

	/// <summary>
	/// Root-head version: pym runs first, and an odd flag then deletes 56 bytes.
	/// </summary>
	internal unsafe static void* DisposeRootHead(NativeLayouts.Blob56B* __this, uint A_0)
	{
		pym(__this);
		if ((int)A_0 % 2 != 0)
		{
			delete(__this, 56uL);
		}
		void* result = __this;
		return result;
	}

	/// <summary>
	/// Reads the object as an EntryKey and hands it to nar; this is the teardown DisposeNode
	/// performs before its optional delete.
	/// </summary>
	internal unsafe static void DestroyNodeValue(NativeLayouts.Blob48A* __this)
	{
		nar((NativeLayouts.EntryKey*)__this);
	}

	/// <summary>
	/// The count returned never depends on _Tset's contents. GetHeaderOf only retypes the pointer,
	/// ComputeMaxSize forwards to GetMaxAllocationSize, that forwards to GetMaxAllocationCount, and
	/// the last returns a fixed constant.
	/// </summary>
	internal unsafe static ulong GetElementCount(NativeLayouts.NodeCounter* _Tset)
	{
		ulong result;
		NativeLayouts._Nil nil;
		result = ComputeMaxSize(GetHeaderOf((NativeLayouts.NodeHeaderBase*)_Tset), nil);
		return result;
	}

	/// <summary>
	/// Returns nte's verdict on the two keys, called with _Tset reinterpreted by GetNodeRoot, so
	/// nte receives the same address under another type. FindLowerBoundNode keeps descending
	/// through oia while this returns true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareNodeKeys(NativeLayouts.NodeTree* _Tset, NativeLayouts.NodeKey* _Left, NativeLayouts.NodeKey* _Right)
	{
		bool result = nte(GetNodeRoot((NativeLayouts.TreeRoot*)_Tset), _Left, _Right);
		return result;
	}

	/// <summary>
	/// Copies nothing. AssignEntryHead returns its left argument untouched, so the only work is the
	/// ReturnMnValue call on _Right, and _Tset comes back as it was.
	/// </summary>
	internal unsafe static NativeLayouts.ContainerSlot* AssignContainerSlot(NativeLayouts.ContainerSlot* _Tset, NativeLayouts.ContainerSlot* _Right)
	{
		AssignEntryHead((NativeLayouts.EntryHeadAllocator*)_Tset, (NativeLayouts.EntryHeadAllocator*)ReturnMnValue(_Right));
		return _Tset;
	}

	/// <summary>
	/// Passes the entry tree through oiu and compares the keys with ntf. CompareItemKeys calls the
	/// same ntf, so entry and item trees share one key comparison.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareEntryKeys(NativeLayouts.EntryTree* _Tset, NativeLayouts.EntryKey* _Left, NativeLayouts.EntryKey* _Right)
	{
		bool result = ntf(oiu((NativeLayouts.EntryTreeRoot*)_Tset), _Left, _Right);
		return result;
	}

	/// <summary>
	/// The header comes from reinterpretation (GetItemRootHeader, then CastToTreeHeader), so ntf
	/// receives _Tset's own address.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareItemKeys(NativeLayouts.ItemTree* _Tset, NativeLayouts.EntryKey* _Left, NativeLayouts.EntryKey* _Right)
	{
		bool result = ntf(GetItemRootHeader((NativeLayouts.ItemRoot*)_Tset), _Left, _Right);
		return result;
	}

	/// <summary>
	/// Reads the first 8 bytes of the layout as a pointer and returns it, and a stored null comes
	/// back null. The Get...Value methods below do the same single dereference for segments, value
	/// nodes, ulongs, points and ints.
	/// </summary>
	internal unsafe static RvtExporterFormat.CMainImp.DataRoadExamineMark* GetRoadExamineMark(NativeLayouts.NativeLayout08_103* __this)
	{
		void* result = *(RvtExporterFormat.CMainImp.DataRoadExamineMark**)__this;
		return (RvtExporterFormat.CMainImp.DataRoadExamineMark*)result;
	}

	internal unsafe static RvtExporterFormat.CMainImp.DataSegment* GetSegmentValue(NativeLayouts.NativeLayout08_104* __this)
	{
		void* result = *(RvtExporterFormat.CMainImp.DataSegment**)__this;
		return (RvtExporterFormat.CMainImp.DataSegment*)result;
	}

	internal unsafe static NativeLayouts.ValueNode* GetNodeValue(NativeLayouts.NativeLayout08_110* __this)
	{
		void* result = *(NativeLayouts.ValueNode**)__this;
		return (NativeLayouts.ValueNode*)result;
	}

	internal unsafe static ulong* GetUlongValue(NativeLayouts.NativeLayout08_111* __this)
	{
		void* result = *(ulong**)__this;
		return (ulong*)result;
	}

	internal unsafe static RvtExporterFormat.CMainImp.DPoint3d* GetPoint3dValue(NativeLayouts.NativeLayout08_101* __this)
	{
		void* result = *(RvtExporterFormat.CMainImp.DPoint3d**)__this;
		return (RvtExporterFormat.CMainImp.DPoint3d*)result;
	}

	internal unsafe static int* GetIntValue(NativeLayouts.NativeLayout08_107* __this)
	{
		void* result = *(int**)__this;
		return (int*)result;
	}

	/// <summary>
	/// The result comes only from GetMaxAllocationSize, which returns the fixed constant from
	/// GetMaxAllocationCount.
	/// </summary>
	internal unsafe static ulong ComputeMaxSize(NativeLayouts.NodeSizer* __this, NativeLayouts._Nil __unnamed000)
	{
		ulong result = GetMaxAllocationSize((NativeLayouts.AllocatorTraits*)__this);
		return result;
	}

	/// <summary>
	/// Two-step retype: ConvertMhToMi yields a MutexGuard pointer, and CastToHeader re-labels it as
	/// a NodeSizer without moving the address.
	/// </summary>
	internal unsafe static NativeLayouts.NodeSizer* GetHeaderOf(NativeLayouts.NodeHeaderBase* __this)
	{
		NativeLayouts.NodeSizer* result = CastToHeader(ConvertMhToMi((NativeLayouts.HeaderSource*)__this));
		return result;
	}

	internal unsafe static NativeLayouts.TreeHeaderBase* GetNodeRoot(NativeLayouts.TreeRoot* __this)
	{
		NativeLayouts.TreeHeaderBase* result = CastToNodeRoot((NativeLayouts.NodeRootBase*)__this);
		return result;
	}

	/// <summary>
	/// Operator-style member whose body returns _Left and writes nothing, so assigning one
	/// entry-head allocator to another leaves both unchanged.
	/// </summary>
	[SpecialName]
	internal unsafe static NativeLayouts.EntryHeadAllocator* AssignEntryHead(NativeLayouts.EntryHeadAllocator* _Left, NativeLayouts.EntryHeadAllocator* _Right)
	{
		return _Left;
	}

	internal unsafe static NativeLayouts.TreeHeader* GetItemRootHeader(NativeLayouts.ItemRoot* __this)
	{
		NativeLayouts.TreeHeader* result = CastToTreeHeader((NativeLayouts.TreeHeaderBase2*)__this);
		return result;
	}

	/// <summary>
	/// Clears all three pointer slots of the header, then sizes it for _Capacity elements of 48
	/// bytes. If obp reports less than _Capacity, obl is called instead. Otherwise
	/// AllocateRoadAxisSegments provides the start, the second slot is set to the start, and the
	/// third to start + _Capacity * 48 bytes. Example: _Capacity 4 gives start, start and start +
	/// 192.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AllocateVectorStorage(NativeLayouts.Blob24Q* _Tset, ulong _Capacity)
	{
		*(byte**)GetRoadAxisSegmentStartRaw((NativeLayouts.NativeLayout24_80*)_Tset) = null;
		*(byte**)xew((NativeLayouts.NativeLayout24_80*)_Tset) = null;
		*(byte**)npm((NativeLayouts.NativeLayout24_80*)_Tset) = null;
		bool result;
		// Because of the null writes above, the zero-capacity return leaves all three slots null
		// rather than holding earlier values.
		if (_Capacity == 0)
		{
			result = false;
		}
		else
		{
			// Example: obp returning 10 with _Capacity 11 takes the obl branch, and this method
			// writes no slot on that path.
			if (obp(_Tset) < _Capacity)
			{
				obl(_Tset);
			}
			else
			{
				*(byte**)GetRoadAxisSegmentStartRaw((NativeLayouts.NativeLayout24_80*)_Tset) = (byte*)AllocateRoadAxisSegments(GetRoadAxisSegmentAllocator((NativeLayouts.NativeLayout24_80*)_Tset), _Capacity);
				*(byte**)xew((NativeLayouts.NativeLayout24_80*)_Tset) = *(byte**)GetRoadAxisSegmentStartRaw((NativeLayouts.NativeLayout24_80*)_Tset);
				*(byte**)npm((NativeLayouts.NativeLayout24_80*)_Tset) = *(byte**)GetRoadAxisSegmentStartRaw((NativeLayouts.NativeLayout24_80*)_Tset) + _Capacity * 48;
			}
			// true covers both the obl branch and the allocating branch.
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Builds an iterator in _Ret from the segment pointer read through npn and the container
	/// pointer from obj, then returns _Ret. EndVectorIterator differs only in reading its pointer
	/// through GetRoadAxisSegmentStart.
	/// </summary>
	internal unsafe static NativeLayouts.NativeLayout08_102* BeginVectorIterator(NativeLayouts.Blob24Q* __this, NativeLayouts.NativeLayout08_102* _Ret)
	{
		InitVectorIterator(_Ret, *(RvtExporterFormat.CMainImp.DataRoadAxisSegment**)npn((NativeLayouts.NativeLayout24_80*)__this), (NativeLayouts._Container_base0*)obj((NativeLayouts.NativeLayout24_80*)__this));
		void* result = _Ret;
		return (NativeLayouts.NativeLayout08_102*)result;
	}

	internal unsafe static NativeLayouts.NativeLayout08_102* EndVectorIterator(NativeLayouts.Blob24Q* __this, NativeLayouts.NativeLayout08_102* _Ret)
	{
		InitVectorIterator(_Ret, *(RvtExporterFormat.CMainImp.DataRoadAxisSegment**)GetRoadAxisSegmentStart((NativeLayouts.NativeLayout24_80*)__this), (NativeLayouts._Container_base0*)obj((NativeLayouts.NativeLayout24_80*)__this));
		void* result = _Ret;
		return (NativeLayouts.NativeLayout08_102*)result;
	}

	internal unsafe static NativeLayouts.NodeSizer* CastToHeader(NativeLayouts.MutexGuard* __this)
	{
		void* result = __this;
		return (NativeLayouts.NodeSizer*)result;
	}

	internal unsafe static ulong GetMaxAllocationSize(NativeLayouts.AllocatorTraits* _Al)
	{
		ulong result = GetMaxAllocationCount(_Al);
		return result;
	}

	internal unsafe static NativeLayouts.TreeHeaderBase* CastToNodeRoot(NativeLayouts.NodeRootBase* __this)
	{
		void* result = __this;
		return (NativeLayouts.TreeHeaderBase*)result;
	}

	internal unsafe static NativeLayouts.TreeHeader* CastToTreeHeader(NativeLayouts.TreeHeaderBase2* __this)
	{
		void* result = __this;
		return (NativeLayouts.TreeHeader*)result;
	}

	/// <summary>
	/// Stores _Parg in the iterator's first 8 bytes, then calls moj with the container pointer, and
	/// returns _This.
	/// </summary>
	internal unsafe static NativeLayouts.NativeLayout08_102* InitVectorIterator(NativeLayouts.NativeLayout08_102* _This, RvtExporterFormat.CMainImp.DataRoadAxisSegment* _Parg, NativeLayouts._Container_base0* _Pvector)
	{
		*(RvtExporterFormat.CMainImp.DataRoadAxisSegment**)_This = _Parg;
		moj((NativeLayouts._Iterator_base0*)_This, _Pvector);
		return _This;
	}

	/// <summary>
	/// Calls AssignAllocator, which copies nothing, so neither allocator changes; only _This is
	/// returned.
	/// </summary>
	internal unsafe static NativeLayouts.AllocatorBase* CopyAllocatorFrom(NativeLayouts.AllocatorBase* _This, NativeLayouts.AllocatorBase* _Al)
	{
		AssignAllocator(_This, _Al);
		return _This;
	}

	/// <summary>
	/// Returns the same constant for every argument, a null pointer included, since __this is never
	/// dereferenced.
	/// </summary>
	internal unsafe static ulong GetMaxAllocationCount(NativeLayouts.AllocatorTraits* __this)
	{
		return 461168601842738790uL;
	}

	[SpecialName]
	internal unsafe static NativeLayouts.AllocatorBase* AssignAllocator(NativeLayouts.AllocatorBase* _Left, NativeLayouts.AllocatorBase* _Right)
	{
		return _Left;
	}

	/// <summary>
	/// Hands qfk the header view of _Tset together with the value CopyULongPointerAlt derives from
	/// _Val, and returns the node qfk produces.
	/// </summary>
	internal unsafe static NativeLayouts.NativeLayout40_20* MakeNodeFromValue(NativeLayouts.NodeCounter* _Tset, NativeLayouts._Nil __unnamed000, ulong* _Val)
	{
		NativeLayouts.NativeLayout40_20* result = qfk((NativeLayouts.NodeHeaderBase*)_Tset, CopyULongPointerAlt(_Val));
		return result;
	}

	internal unsafe static NativeLayouts.HandleState* PassThroughHandleState(NativeLayouts.HandleState* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.HandleState*)result;
	}

	internal unsafe static NativeLayouts.HandleState* PassThroughHandleStateCopy(NativeLayouts.HandleState* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.HandleState*)result;
	}

	internal unsafe static NativeLayouts.TagState* PassThroughTagState(NativeLayouts.TagState* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.TagState*)result;
	}

	internal unsafe static NativeLayouts.JkState* PassThroughJkState(NativeLayouts.JkState* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.JkState*)result;
	}

	internal unsafe static NativeLayouts.JkState* PassThroughJkStateCopy(NativeLayouts.JkState* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.JkState*)result;
	}

	internal unsafe static NativeLayouts.RuState* PassThroughRuState(NativeLayouts.RuState* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.RuState*)result;
	}

	internal unsafe static NativeLayouts.NativeLayout08_03* PassThroughHpState(NativeLayouts.NativeLayout08_03* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.NativeLayout08_03*)result;
	}

	internal unsafe static NativeLayouts.NativeLayout08_03* PassThroughHpStateCopy(NativeLayouts.NativeLayout08_03* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.NativeLayout08_03*)result;
	}

	/// <summary>
	/// Identity retype of the tag pointer; the two segment-pointer arguments do not affect the
	/// result.
	/// </summary>
	internal unsafe static NativeLayouts._Trivially_copyable_ptr_iterator_tag* PassThroughSegmentIteratorTag(NativeLayouts._Trivially_copyable_ptr_iterator_tag* __this, RvtExporterFormat.CMainImp.DataSegment** __unnamed000, RvtExporterFormat.CMainImp.DataSegment** __unnamed001)
	{
		void* result = __this;
		return (NativeLayouts._Trivially_copyable_ptr_iterator_tag*)result;
	}

	internal unsafe static NativeLayouts._Trivially_copyable_ptr_iterator_tag* PassThroughPoint3dIteratorTag(NativeLayouts._Trivially_copyable_ptr_iterator_tag* __this, RvtExporterFormat.CMainImp.DPoint3d** __unnamed000, RvtExporterFormat.CMainImp.DPoint3d** __unnamed001)
	{
		void* result = __this;
		return (NativeLayouts._Trivially_copyable_ptr_iterator_tag*)result;
	}

	/// <summary>
	/// Forwards _First, _Last and _Dest to psy and returns its result, and the tag parameters do
	/// not affect the call. CopyUlongRangeAlt forwards to the same psy, while CopyUlongRangeFast
	/// goes to qfv.
	/// </summary>
	internal unsafe static ulong* CopyUlongRange(ulong* _First, ulong* _Last, ulong* _Dest, NativeLayouts.RangeTag* __unnamed003, NativeLayouts._Really_trivial_ptr_iterator_tag __unnamed004, NativeLayouts.CopyTag __unnamed005)
	{
		ulong* result = psy(_First, _Last, _Dest);
		return result;
	}

	internal unsafe static NativeLayouts._Really_trivial_ptr_iterator_tag* PassThroughUlongIteratorTag(NativeLayouts._Really_trivial_ptr_iterator_tag* __this, ulong** __unnamed000, ulong** __unnamed001)
	{
		void* result = __this;
		return (NativeLayouts._Really_trivial_ptr_iterator_tag*)result;
	}

	internal unsafe static ulong* CopyUlongRangeFast(ulong* _First, ulong* _Last, ulong* _Dest, NativeLayouts.RangeTag* __unnamed003, NativeLayouts._Really_trivial_ptr_iterator_tag __unnamed004, NativeLayouts.CopyTag __unnamed005)
	{
		ulong* result = qfv(_First, _Last, _Dest);
		return result;
	}

	internal unsafe static NativeLayouts.Blob8B* PassThroughRv(NativeLayouts.Blob8B* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.Blob8B*)result;
	}

	internal unsafe static NativeLayouts.MapResult* PassThroughHy(NativeLayouts.MapResult* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.MapResult*)result;
	}

	internal unsafe static NativeLayouts.MapResult* PassThroughHyCopy(NativeLayouts.MapResult* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.MapResult*)result;
	}

	/// <summary>
	/// Assigns into _This, read as a ValueArg, from what CopyLj derives from _Val1, then calls qvw
	/// on _This. Because the assignment comes first, qvw operates on the already-assigned object.
	/// </summary>
	internal unsafe static NativeLayouts.SharedControl* ConstructPairFromValue(NativeLayouts.SharedControl* _This, NativeLayouts._One_then_variadic_args_t __unnamed000, NativeLayouts.ValueArg* _Val1)
	{
		AssignListFrom((NativeLayouts.ValueArg*)_This, CopyLj(_Val1));
		qvw((NativeLayouts.NativeLayout16_48*)_This);
		return _This;
	}

	internal unsafe static NativeLayouts.Blob8C* PassThroughRwState(NativeLayouts.Blob8C* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.Blob8C*)result;
	}

	internal unsafe static NativeLayouts.NativeLayout08_01* PassThroughJrState(NativeLayouts.NativeLayout08_01* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.NativeLayout08_01*)result;
	}

	internal unsafe static NativeLayouts.NativeLayout08_01* PassThroughJrStateCopy(NativeLayouts.NativeLayout08_01* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.NativeLayout08_01*)result;
	}

	internal unsafe static NativeLayouts.RxState* PassThroughRxState(NativeLayouts.RxState* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.RxState*)result;
	}

	internal unsafe static NativeLayouts.NativeLayout08_02* PassThroughKfState(NativeLayouts.NativeLayout08_02* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.NativeLayout08_02*)result;
	}

	internal unsafe static NativeLayouts.NativeLayout08_02* PassThroughKfStateCopy(NativeLayouts.NativeLayout08_02* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.NativeLayout08_02*)result;
	}

	/// <summary>
	/// Int counterpart: CopyIntRange and CopyIntRangeAlt both forward to pue, and CopyIntRangeFast
	/// forwards to qgo.
	/// </summary>
	internal unsafe static int* CopyIntRange(int* _First, int* _Last, int* _Dest, NativeLayouts.IntRangeTag* __unnamed003, NativeLayouts._Really_trivial_ptr_iterator_tag __unnamed004, NativeLayouts.CopyTag __unnamed005)
	{
		int* result = pue(_First, _Last, _Dest);
		return result;
	}

	internal unsafe static NativeLayouts._Really_trivial_ptr_iterator_tag* PassThroughIntIteratorTag(NativeLayouts._Really_trivial_ptr_iterator_tag* __this, int** __unnamed000, int** __unnamed001)
	{
		void* result = __this;
		return (NativeLayouts._Really_trivial_ptr_iterator_tag*)result;
	}

	internal unsafe static int* CopyIntRangeFast(int* _First, int* _Last, int* _Dest, NativeLayouts.IntRangeTag* __unnamed003, NativeLayouts._Really_trivial_ptr_iterator_tag __unnamed004, NativeLayouts.CopyTag __unnamed005)
	{
		int* result = qgo(_First, _Last, _Dest);
		return result;
	}

	internal unsafe static NativeLayouts.Blob8A* PassThroughRyState(NativeLayouts.Blob8A* _Arg)
	{
		void* result = _Arg;
		return (NativeLayouts.Blob8A*)result;
	}

	/// <summary>
	/// DestroyExamineMark, DestroyGroup, DestroyRoadAxis and DestroyPipe each pass their allocator
	/// and object unchanged to the matching ...Node routine.
	/// </summary>
	internal unsafe static void DestroyExamineMark(NativeLayouts.ExamineMarkAllocator* _Al, RvtExporterFormat.CMainImp.DataRoadExamineMark* _Ptr)
	{
		DestroyExamineMarkNode(_Al, _Ptr);
	}

	internal unsafe static void DestroyGroup(NativeLayouts.GroupAllocator* _Al, RvtExporterFormat.CMainImp.DataGroup* _Ptr)
	{
		DestroyGroupNode(_Al, _Ptr);
	}

	internal unsafe static void DestroyRoadAxis(NativeLayouts.RoadAxisAllocator* _Al, RvtExporterFormat.CMainImp.DataRoadAxis* _Ptr)
	{
		DestroyRoadAxisNode(_Al, _Ptr);
	}

	internal unsafe static void DestroyPipe(NativeLayouts.PipeAllocator* _Al, RvtExporterFormat.CMainImp.DataPipe* _Ptr)
	{
		DestroyPipeNode(_Al, _Ptr);
	}

	internal unsafe static NativeLayouts._Trivially_copyable_ptr_iterator_tag* PassThroughPoint3dIteratorTagCopy(NativeLayouts._Trivially_copyable_ptr_iterator_tag* __this, RvtExporterFormat.CMainImp.DPoint3d** __unnamed000, RvtExporterFormat.CMainImp.DPoint3d** __unnamed001)
	{
		void* result = __this;
		return (NativeLayouts._Trivially_copyable_ptr_iterator_tag*)result;
	}

	/// <summary>
	/// Forwards the allocator and the blob unchanged to DestroyBlockNode.
	/// </summary>
	internal unsafe static void DestroyGqRef(NativeLayouts.GqAllocator* _Al, NativeLayouts.Blob40A* _Ptr)
	{
		DestroyBlockNode(_Al, _Ptr);
	}

	internal unsafe static void DestroyAttribute(NativeLayouts.AttributeAllocator* _Al, ObraRel.CRvtExporterPackage.DataAttribute* _Ptr)
	{
		DestroyAttributeNode(_Al, _Ptr);
	}

	internal unsafe static NativeLayouts._Really_trivial_ptr_iterator_tag* PassThroughIntPtrIteratorTag(NativeLayouts._Really_trivial_ptr_iterator_tag* __this, int** __unnamed000, int** __unnamed001)
	{
		void* result = __this;
		return (NativeLayouts._Really_trivial_ptr_iterator_tag*)result;
	}

	internal unsafe static int* CopyIntRangeAlt(int* _First, int* _Last, int* _Dest, NativeLayouts.IntRangeTag* __unnamed003, NativeLayouts._Really_trivial_ptr_iterator_tag __unnamed004, NativeLayouts.CopyTag __unnamed005)
	{
		int* result = pue(_First, _Last, _Dest);
		return result;
	}

	/// <summary>
	/// Double ranges go to puk; the result is whatever puk returns.
	/// </summary>
	internal unsafe static double* CopyDoubleRange(double* _First, double* _Last, double* _Dest, NativeLayouts.DoubleTag* __unnamed003, NativeLayouts._Really_trivial_ptr_iterator_tag __unnamed004, NativeLayouts.CopyTag __unnamed005)
	{
		double* result = puk(_First, _Last, _Dest);
		return result;
	}

	internal unsafe static NativeLayouts._Really_trivial_ptr_iterator_tag* PassThroughFloatIteratorTag(NativeLayouts._Really_trivial_ptr_iterator_tag* __this, float** __unnamed000, float** __unnamed001)
	{
		void* result = __this;
		return (NativeLayouts._Really_trivial_ptr_iterator_tag*)result;
	}

	/// <summary>
	/// Float ranges go to qgz.
	/// </summary>
	internal unsafe static float* CopyFloatRange(float* _First, float* _Last, float* _Dest, NativeLayouts.FloatTag* __unnamed003, NativeLayouts._Really_trivial_ptr_iterator_tag __unnamed004, NativeLayouts.CopyTag __unnamed005)
	{
		float* result = qgz(_First, _Last, _Dest);
		return result;
	}

	internal unsafe static NativeLayouts._Really_trivial_ptr_iterator_tag* PassThroughJsonValueIteratorTag(NativeLayouts._Really_trivial_ptr_iterator_tag* __this, CMyJsonValue*** __unnamed000, CMyJsonValue*** __unnamed001)
	{
		void* result = __this;
		return (NativeLayouts._Really_trivial_ptr_iterator_tag*)result;
	}

	/// <summary>
	/// Ranges of JSON value pointers go to qha; only the pointers are passed, not the values they
	/// reference.
	/// </summary>
	internal unsafe static CMyJsonValue** CopyJsonValueRange(CMyJsonValue** _First, CMyJsonValue** _Last, CMyJsonValue** _Dest, NativeLayouts.JsonValueTag* __unnamed003, NativeLayouts._Really_trivial_ptr_iterator_tag __unnamed004, NativeLayouts.CopyTag __unnamed005)
	{
		CMyJsonValue** result = qha(_First, _Last, _Dest);
		return result;
	}

	internal unsafe static NativeLayouts._Really_trivial_ptr_iterator_tag* PassThroughSbyteIteratorTag(NativeLayouts._Really_trivial_ptr_iterator_tag* __this, sbyte** __unnamed000, sbyte** __unnamed001)
	{
		void* result = __this;
		return (NativeLayouts._Really_trivial_ptr_iterator_tag*)result;
	}

	/// <summary>
	/// Sbyte ranges go to qhb.
	/// </summary>
	internal unsafe static sbyte* CopySbyteRange(sbyte* _First, sbyte* _Last, sbyte* _Dest, NativeLayouts.SbyteTag* __unnamed003, NativeLayouts._Really_trivial_ptr_iterator_tag __unnamed004, NativeLayouts.CopyTag __unnamed005)
	{
		sbyte* result = qhb(_First, _Last, _Dest);
		return result;
	}

	internal unsafe static void DestroySegment(NativeLayouts.AllocatorBase* _Al, RvtExporterFormat.CMainImp.DataRoadAxisSegment* _Ptr)
	{
		DestroyRoadAxisSegmentNode(_Al, _Ptr);
	}

	internal unsafe static void DestroyGuanLangAxis(NativeLayouts.GuanLangAxisAllocator* _Al, RvtExporterFormat.CMainImp.DataGuanLangAxis* _Ptr)
	{
		DestroyGuanLangAxisNode(_Al, _Ptr);
	}

	internal unsafe static NativeLayouts._Trivially_copyable_ptr_iterator_tag* PassThroughSegmentIteratorTagCopy(NativeLayouts._Trivially_copyable_ptr_iterator_tag* __this, RvtExporterFormat.CMainImp.DataSegment** __unnamed000, RvtExporterFormat.CMainImp.DataSegment** __unnamed001)
	{
		void* result = __this;
		return (NativeLayouts._Trivially_copyable_ptr_iterator_tag*)result;
	}

	internal unsafe static void DestroyGuanLangModel(NativeLayouts.GuanLangModelAllocator* _Al, RvtExporterFormat.CMainImp.DataGuanLangModel* _Ptr)
	{
		DestroyGuanLangModelNode(_Al, _Ptr);
	}

	internal unsafe static void DestroyValueNode(NativeLayouts.ValueNodeAllocator* _Al, NativeLayouts.ValueNode* _Ptr)
	{
		DestroyAllocationNode(_Al, _Ptr);
	}

	internal unsafe static NativeLayouts._Really_trivial_ptr_iterator_tag* PassThroughUlongPtrIteratorTag(NativeLayouts._Really_trivial_ptr_iterator_tag* __this, ulong** __unnamed000, ulong** __unnamed001)
	{
		void* result = __this;
		return (NativeLayouts._Really_trivial_ptr_iterator_tag*)result;
	}

	internal unsafe static ulong* CopyUlongRangeAlt(ulong* _First, ulong* _Last, ulong* _Dest, NativeLayouts.RangeTag* __unnamed003, NativeLayouts._Really_trivial_ptr_iterator_tag __unnamed004, NativeLayouts.CopyTag __unnamed005)
	{
		ulong* result = psy(_First, _Last, _Dest);
		return result;
	}

	internal unsafe static void DestroyEntryKey(NativeLayouts.NodeAllocator* _Al, NativeLayouts.EntryKey* _Ptr)
	{
		DestroyCountNode(_Al, _Ptr);
	}

	/// <summary>
	/// Builds the vector header by reading _This as a LocaleImpl and running ConstructPairFromValue
	/// with the allocator passed through PassThroughPair, then returns _This.
	/// </summary>
	internal unsafe static NativeLayouts.NativeLayout24_80* InitVectorFromAllocator(NativeLayouts.NativeLayout24_80* _This, NativeLayouts.AllocatorRef* _Al)
	{
		NativeLayouts._One_then_variadic_args_t one_then_variadic_args_t;
		ConstructPairFromValue((NativeLayouts.LocaleImpl*)_This, one_then_variadic_args_t, PassThroughPair(_Al));
		return _This;
	}

	/// <summary>
	/// Copies the segments between the two iterators into storage at _Ptr through qhu, using the
	/// segment allocator taken from __this. The iterators are passed by value, so the caller's
	/// copies are not advanced.
	/// </summary>
	internal unsafe static RvtExporterFormat.CMainImp.DataRoadAxisSegment* UninitCopySegments(NativeLayouts.Blob24Q* __this, NativeLayouts.NativeLayout08_102 _First, NativeLayouts.NativeLayout08_102 _Last, RvtExporterFormat.CMainImp.DataRoadAxisSegment* _Ptr)
	{
		RvtExporterFormat.CMainImp.DataRoadAxisSegment* result = qhu(_First, _Last, _Ptr, GetRoadAxisSegmentAllocator((NativeLayouts.NativeLayout24_80*)__this));
		return (RvtExporterFormat.CMainImp.DataRoadAxisSegment*)result;
	}

	/// <summary>
	/// Passes _Right through PassThroughSegmentNode into AssignAllocator, which leaves _This
	/// unchanged, and returns _This.
	/// </summary>
	internal unsafe static NativeLayouts.AllocatorRef* AssignAllocatorPair(NativeLayouts.AllocatorRef* _This, NativeLayouts.AllocatorBase* _Right)
	{
		AssignAllocator((NativeLayouts.AllocatorBase*)_This, PassThroughSegmentNode(_Right));
		return _This;
	}

	/// <summary>
	/// Calls AdvanceSetIterator on the state and returns it; ClearIteratorStateAlt calls
	/// ResetSetIterator instead. The map, alloc and list pairs below split the same way.
	/// </summary>
	internal unsafe static NativeLayouts.IteratorState* ClearIteratorState(NativeLayouts.IteratorState* _This)
	{
		AdvanceSetIterator((NativeLayouts.NativeLayout08_32*)_This);
		void* result = _This;
		return (NativeLayouts.IteratorState*)result;
	}

	internal unsafe static NativeLayouts.IteratorState* ClearIteratorStateAlt(NativeLayouts.IteratorState* _This)
	{
		ResetSetIterator((NativeLayouts.NativeLayout08_32*)_This);
		return _This;
	}

	/// <summary>
	/// Runs each of the node's three link fields, read through oic, oib and oia, through
	/// DestroyMjPointer against the allocator from ohy. It then passes the node itself to ohw with
	/// count 1. The fields are read out of _Pnode, so they are handled before _Pnode is handed to
	/// ohw.
	/// </summary>
	internal unsafe static void RemoveNodeChildren(NativeLayouts.TreeRoot* __this, NativeLayouts.NativeLayout88_15* _Pnode)
	{
		DestroyMjPointer(ohy(__this), ReturnMjPointerRef(oic(_Pnode)));
		DestroyMjPointer(ohy(__this), ReturnMjPointerRef(oib(_Pnode)));
		DestroyMjPointer(ohy(__this), ReturnMjPointerRef(oia(_Pnode)));
		ohw(ohy(__this), _Pnode, 1uL);
	}

	/// <summary>
	/// Stores the node's value through StoreJlPointer, then hands the node to ohw with count 1, the
	/// same final call RemoveNodeChildren makes.
	/// </summary>
	internal unsafe static void InsertNodeAtHead(NativeLayouts.NodeTree* _Tree, NativeLayouts.NativeLayout88_15* _Newnode)
	{
		StoreJlPointer(ohy((NativeLayouts.TreeRoot*)_Tree), ReturnJlValue(GetSetNodeValue(_Newnode)));
		ohw(ohy((NativeLayouts.TreeRoot*)_Tree), _Newnode, 1uL);
	}

	/// <summary>
	/// Reads a signed 64-bit count at the address xjt returns and reinterprets it as unsigned, so a
	/// stored -1 reads back as 18446744073709551615.
	/// </summary>
	internal unsafe static ulong GetNodeTreeSize(NativeLayouts.NodeTree* __this)
	{
		ulong result = (ulong)(*(long*)xjt((NativeLayouts.TreeRoot*)__this));
		return result;
	}

	internal unsafe static NativeLayouts.PairBufferState* ClearPairBuffer(NativeLayouts.PairBufferState* _This)
	{
		AdvanceMapIterator((NativeLayouts.NativeLayout08_34*)_This);
		void* result = _This;
		return (NativeLayouts.PairBufferState*)result;
	}

	internal unsafe static NativeLayouts.PairBufferState* ClearPairBufferAlt(NativeLayouts.PairBufferState* _This)
	{
		ResetMapIterator((NativeLayouts.NativeLayout08_34*)_This);
		return _This;
	}

	/// <summary>
	/// Entry-tree version: the oiz, oiy and oix fields go through DestroyMmPointer, then oir
	/// receives the node with count 1.
	/// </summary>
	internal unsafe static void RemoveEntryChildren(NativeLayouts.EntryTreeRoot* __this, NativeLayouts.NativeLayout96_17* _Pnode)
	{
		DestroyMmPointer(nxy(__this), ReturnMmPointerRef(oiz(_Pnode)));
		DestroyMmPointer(nxy(__this), ReturnMmPointerRef(oiy(_Pnode)));
		DestroyMmPointer(nxy(__this), ReturnMmPointerRef(oix(_Pnode)));
		oir(nxy(__this), _Pnode, 1uL);
	}

	/// <summary>
	/// Stores the entry's value through StoreJsPointer, then passes the node to oir with count 1.
	/// </summary>
	internal unsafe static void InsertEntryAtHead(NativeLayouts.EntryTree* _Tree, NativeLayouts.NativeLayout96_17* _Newnode)
	{
		StoreJsPointer(nxy((NativeLayouts.EntryTreeRoot*)_Tree), ReturnJsValue(GetMapEntry(_Newnode)));
		oir(nxy((NativeLayouts.EntryTreeRoot*)_Tree), _Newnode, 1uL);
	}

	internal unsafe static ulong GetEntryCount(NativeLayouts.EntryTree* __this)
	{
		ulong result = (ulong)(*(long*)xiq((NativeLayouts.EntryTreeRoot*)__this));
		return result;
	}

	internal unsafe static NativeLayouts.GkState* ClearGkState(NativeLayouts.GkState* _This)
	{
		AdvanceAllocIteratorForward((NativeLayouts.NativeLayout08_35*)_This);
		void* result = _This;
		return (NativeLayouts.GkState*)result;
	}

	internal unsafe static NativeLayouts.GkState* ClearGkStateAlt(NativeLayouts.GkState* _This)
	{
		ResetAllocIterator((NativeLayouts.NativeLayout08_35*)_This);
		return _This;
	}

	/// <summary>
	/// Item-tree version: the okd, okc and okb fields go through DestroyMvPointer before ojx
	/// receives the node.
	/// </summary>
	internal unsafe static void RemoveItemChildren(NativeLayouts.ItemRoot* __this, NativeLayouts.NativeLayout88_18* _Pnode)
	{
		DestroyMvPointer(ojz(__this), ReturnMvPointerRef(okd(_Pnode)));
		DestroyMvPointer(ojz(__this), ReturnMvPointerRef(okc(_Pnode)));
		DestroyMvPointer(ojz(__this), ReturnMvPointerRef(okb(_Pnode)));
		ojx(ojz(__this), _Pnode, 1uL);
	}

	/// <summary>
	/// Stores the item's value through StoreKgPointer, then passes the node to ojx with count 1.
	/// </summary>
	internal unsafe static void InsertItemAtHead(NativeLayouts.ItemTree* _Tree, NativeLayouts.NativeLayout88_18* _Newnode)
	{
		StoreKgPointer(ojz((NativeLayouts.ItemRoot*)_Tree), ReturnKgValue(GetSortedEntry(_Newnode)));
		ojx(ojz((NativeLayouts.ItemRoot*)_Tree), _Newnode, 1uL);
	}

	internal unsafe static ulong GetItemCount(NativeLayouts.ItemTree* __this)
	{
		ulong result = (ulong)(*(long*)xjz((NativeLayouts.ItemRoot*)__this));
		return result;
	}

	internal unsafe static NativeLayouts.GlState* ClearGlState(NativeLayouts.GlState* _This)
	{
		AdvanceListIterator((NativeLayouts.NativeLayout08_36*)_This);
		void* result = _This;
		return (NativeLayouts.GlState*)result;
	}

	internal unsafe static NativeLayouts.GlState* ClearGlStateAlt(NativeLayouts.GlState* _This)
	{
		ResetListIterator((NativeLayouts.NativeLayout08_36*)_This);
		return _This;
	}

	/// <summary>
	/// Slot-tree version: the oae, oad and oac fields go through DestroyIuPointer before nzx
	/// receives the node.
	/// </summary>
	internal unsafe static void RemoveSlotChildren(NativeLayouts.SlotTree* __this, NativeLayouts.NativeLayout48_19* _Pnode)
	{
		DestroyIuPointer(nzy(__this), ReturnIuPointerRef(oae(_Pnode)));
		DestroyIuPointer(nzy(__this), ReturnIuPointerRef(oad(_Pnode)));
		DestroyIuPointer(nzy(__this), ReturnIuPointerRef(oac(_Pnode)));
		nzx(nzy(__this), _Pnode, 1uL);
	}

	/// <summary>
	/// Calls DestroyHnNode on the value read through oab, then passes the node to nzx with count 1.
	/// </summary>
	internal unsafe static void InsertSlotAtHead(NativeLayouts.SlotTreeRoot* _Tree, NativeLayouts.NativeLayout48_19* _Newnode)
	{
		DestroyHnNode(nzy((NativeLayouts.SlotTree*)_Tree), ReturnHnPointer(oab(_Newnode)));
		nzx(nzy((NativeLayouts.SlotTree*)_Tree), _Newnode, 1uL);
	}

	/// <summary>
	/// Same signed-to-unsigned read as GetNodeTreeSize, here at the address xej returns.
	/// </summary>
	internal unsafe static ulong GetSlotCount(NativeLayouts.SlotTreeRoot* __this)
	{
		ulong result = (ulong)(*(long*)xej((NativeLayouts.SlotTree*)__this));
		return result;
	}
}
