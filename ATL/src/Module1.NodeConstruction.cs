internal partial class Module1 {
    /// <summary>
    /// Returns the pointer it receives unchanged, so callers can pass a value on without copying
    /// it. Every Unwrap* helper below has this same shape.
    /// </summary>
    internal static unsafe RvtExporterFormat.CMainImp.DataSegment* UnwrapDataSegment(RvtExporterFormat.CMainImp.DataSegment* _Arg) {
        RvtExporterFormat.CMainImp.DataSegment* result = _Arg;
        return result;
    }
    /// <summary>
    /// Forwards to AllocateDataSegmentNode, which builds a copy of *_Val in the slot _Ptr. The
    /// allocator pointer is passed through untouched.
    /// </summary>
    internal static unsafe void ConstructDataSegment(NativeLayouts.DataSegmentAllocator* _Al, RvtExporterFormat.CMainImp.DataSegment* _Ptr, RvtExporterFormat.CMainImp.DataSegment* _Val) {
        AllocateDataSegmentNode(_Al, _Ptr, UnwrapDataSegment(_Val));
    }
    internal static unsafe RvtExporterFormat.CMainImp.DataGuanLangModel* UnwrapGuanLangModel(RvtExporterFormat.CMainImp.DataGuanLangModel* _Arg) {
        RvtExporterFormat.CMainImp.DataGuanLangModel* result = _Arg;
        return result;
    }
    /// <summary>
    /// Same forwarding pattern for the model type. The real work is in AllocateGuanLangModelNode
    /// further down, which reserves 64 bytes at _Ptr.
    /// </summary>
    internal static unsafe void ConstructGuanLangModel(NativeLayouts.GuanLangModelAllocator* _Al, RvtExporterFormat.CMainImp.DataGuanLangModel* _Ptr, RvtExporterFormat.CMainImp.DataGuanLangModel* _Val) {
        AllocateGuanLangModelNode(_Al, _Ptr, UnwrapGuanLangModel(_Val));
    }
    internal static unsafe RvtExporterFormat.CMainImp.DataPipe* UnwrapDataPipe(RvtExporterFormat.CMainImp.DataPipe* _Arg) {
        RvtExporterFormat.CMainImp.DataPipe* result = _Arg;
        return result;
    }
    /// <summary>
    /// Forwards to AllocateDataPipeNode, with the value pointer routed through the identity
    /// UnwrapDataPipe.
    /// </summary>
    internal static unsafe void ConstructDataPipe(NativeLayouts.PipeAllocator* _Al, RvtExporterFormat.CMainImp.DataPipe* _Ptr, RvtExporterFormat.CMainImp.DataPipe* _Val) {
        AllocateDataPipeNode(_Al, _Ptr, UnwrapDataPipe(_Val));
    }
    internal static unsafe RvtExporterFormat.CMainImp.BentleyMesh* UnwrapBentleyMesh(RvtExporterFormat.CMainImp.BentleyMesh* _Arg) {
        RvtExporterFormat.CMainImp.BentleyMesh* result = _Arg;
        return result;
    }
    /// <summary>
    /// Forwards to AllocateBentleyMeshNode, which places a 104-byte mesh value at _Ptr.
    /// </summary>
    internal static unsafe void ConstructBentleyMesh(NativeLayouts.MeshAllocator* _Al, RvtExporterFormat.CMainImp.BentleyMesh* _Ptr, RvtExporterFormat.CMainImp.BentleyMesh* _Val) {
        AllocateBentleyMeshNode(_Al, _Ptr, UnwrapBentleyMesh(_Val));
    }
    internal static unsafe NativeLayouts.TreeHandle2* UnwrapGu(NativeLayouts.TreeHandle2* _Arg) {
        NativeLayouts.TreeHandle2* result = _Arg;
        return result;
    }
    /// <summary>
    /// Forwards to AllocateGuNode so that a tree handle value is built at _Ptr from *_Val.
    /// </summary>
    internal static unsafe void ConstructGu(NativeLayouts.ValueNodeAllocator* _Al, NativeLayouts.TreeHandle2* _Ptr, NativeLayouts.TreeHandle2* _Val) {
        AllocateGuNode(_Al, _Ptr, UnwrapGu(_Val));
    }
    internal static unsafe ObraRel.CRvtExporterPackage.DataAttribute* UnwrapDataAttribute(ObraRel.CRvtExporterPackage.DataAttribute* _Arg) {
        ObraRel.CRvtExporterPackage.DataAttribute* result = _Arg;
        return result;
    }
    /// <summary>
    /// Forwards to AllocateDataAttributeNode, passing the attribute pointer through unchanged.
    /// </summary>
    internal static unsafe void ConstructDataAttribute(NativeLayouts.AttributeAllocator* _Al, ObraRel.CRvtExporterPackage.DataAttribute* _Ptr, ObraRel.CRvtExporterPackage.DataAttribute* _Val) {
        AllocateDataAttributeNode(_Al, _Ptr, UnwrapDataAttribute(_Val));
    }
    internal static unsafe NativeLayouts.AllocatorRef* UnwrapKu(NativeLayouts.AllocatorRef* _Arg) {
        NativeLayouts.AllocatorRef* result = _Arg;
        return result;
    }
    /// <summary>
    /// Reads the first pointer-sized word of self and returns it as a segment pointer. No null
    /// check is made, so self must point at a layout whose first field holds that pointer.
    /// </summary>
    internal static unsafe RvtExporterFormat.CMainImp.DataRoadAxisSegment* LoadDataRoadAxisSegment(NativeLayouts.NativeLayout08_102* self) {
        RvtExporterFormat.CMainImp.DataRoadAxisSegment* result = *(RvtExporterFormat.CMainImp.DataRoadAxisSegment**)self;
        return result;
    }
    /// <summary>
    /// Reinterprets the map element storage as its base type and routes through ConstructDnNode.
    /// Keys stored in map elements are therefore built on the same path as any other key node.
    /// </summary>
    internal static unsafe void EmplaceDnNode(NativeLayouts.MapElementStorage* self, NativeLayouts.NodeKey* _Ptr, NativeLayouts.NodeKey* _Val) {
        ConstructDnNode((NativeLayouts.MapElementBase*)self, _Ptr, UnwrapDnNode(_Val));
    }
    /// <summary>
    /// Assigns one key to another via AssignDnValue and then CopyAssignDn. The self-assignment
    /// guard and the allocator check both live in CopyAssignDn.
    /// </summary>
    internal static unsafe void AssignDnNode(NativeLayouts.NodeKey* _Left, NativeLayouts.NodeKey* _Right) {
        AssignDnValue(_Left, _Right);
    }
    /// <summary>
    /// Builds a ulong at _Ptr through AllocateAndCopyUInt64. The source pointer is first passed
    /// through CopyULongPointerAlt.
    /// </summary>
    internal static unsafe void ConstructUInt64Node(NativeLayouts.AllocatorTraits* _Al, ulong* _Ptr, ulong* _Val) {
        AllocateAndCopyUInt64(_Al, _Ptr, CopyULongPointerAlt(_Val));
    }
    internal static unsafe void AllocateGuanLangModelNode(NativeLayouts.GuanLangModelAllocator* self, RvtExporterFormat.CMainImp.DataGuanLangModel* _Ptr, RvtExporterFormat.CMainImp.DataGuanLangModel* _Val) {
        RvtExporterFormat.CMainImp.DataGuanLangModel* memory = (RvtExporterFormat.CMainImp.DataGuanLangModel*)@new(64ul, (void*)_Ptr);
        RvtExporterFormat.CMainImp.DataGuanLangModel* constructed;
        if (memory != null) {
            constructed = CopyConstructGuanLangModel(memory, UnwrapGuanLangModel(_Val));
        } else {
            constructed = null;
        }
    }
    /// <summary>
    /// Same scheme as the 64-byte model node, but at 104 bytes for the mesh type.
    /// CopyConstructBentleyMesh runs only on a non-null address.
    /// </summary>
    internal static unsafe void AllocateBentleyMeshNode(NativeLayouts.MeshAllocator* self, RvtExporterFormat.CMainImp.BentleyMesh* _Ptr, RvtExporterFormat.CMainImp.BentleyMesh* _Val) {
        RvtExporterFormat.CMainImp.BentleyMesh* memory = (RvtExporterFormat.CMainImp.BentleyMesh*)@new(104ul, (void*)_Ptr);
        RvtExporterFormat.CMainImp.BentleyMesh* constructed;
        if (memory != null) {
            constructed = CopyConstructBentleyMesh(memory, UnwrapBentleyMesh(_Val));
        } else {
            constructed = null;
        }
    }
    /// <summary>
    /// Move-assigns the container in two steps. First, InitVectorFromAllocator sets up self with
    /// the allocator taken from _Right. Then TransferHtContents takes over _Right's begin, last and
    /// end pointers. Returns self so assignments can chain.
    /// </summary>
    internal static unsafe NativeLayouts.Blob24Q* MoveAssignHtContainer(NativeLayouts.Blob24Q* self, NativeLayouts.Blob24Q* _Right) {
        InitVectorFromAllocator((NativeLayouts.NativeLayout24_80*)self, UnwrapKu(GetRoadAxisSegmentAllocator((NativeLayouts.NativeLayout24_80*)_Right)));
        // The default CopyTag only selects the transfer overload; its value is never read.
        NativeLayouts.CopyTag tag = default(NativeLayouts.CopyTag);
        TransferHtContents(self, UnwrapHtContainer(_Right), tag);
        return self;
    }
    /// <summary>
    /// Same two-step move as MoveAssignHtContainer for the segment container. Allocator setup comes
    /// from _Right, then the three pointers are handed over by TransferHvContents.
    /// </summary>
    internal static unsafe NativeLayouts.Blob24S* MoveAssignHvContainer(NativeLayouts.Blob24S* self, NativeLayouts.Blob24S* _Right) {
        ConstructSegmentContainer((NativeLayouts.NativeLayout24_82*)self, PassThroughContainerView(GetDataSegmentAllocatorRaw((NativeLayouts.NativeLayout24_82*)_Right)));
        NativeLayouts.CopyTag tag = default(NativeLayouts.CopyTag);
        TransferHvContents(self, UnwrapHvContainer(_Right), tag);
        return self;
    }
    /// <summary>
    /// Same two-step move for the point container. ConstructPoint3dContainer gets _Right's storage
    /// view before TransferIbContents empties _Right.
    /// </summary>
    internal static unsafe NativeLayouts.Blob24K* MoveAssignIbContainer(NativeLayouts.Blob24K* self, NativeLayouts.Blob24K* _Right) {
        ConstructPoint3dContainer((NativeLayouts.NativeLayout24_74*)self, PassThroughRangeView(ToPointStorageFromList((NativeLayouts.NativeLayout24_74*)_Right)));
        NativeLayouts.CopyTag tag = default(NativeLayouts.CopyTag);
        TransferIbContents(self, UnwrapIbContainer(_Right), tag);
        return self;
    }
    /// <summary>
    /// Same two-step move for the model container, with setup through ConstructGuContainer and the
    /// handoff through TransferGwContents.
    /// </summary>
    internal static unsafe NativeLayouts.Blob24AA* MoveAssignGwContainer(NativeLayouts.Blob24AA* self, NativeLayouts.Blob24AA* _Right) {
        ConstructGuContainer((NativeLayouts.NativeLayout24_90*)self, PassThroughValueList(GetModelAllocatorRaw((NativeLayouts.NativeLayout24_90*)_Right)));
        NativeLayouts.CopyTag tag = default(NativeLayouts.CopyTag);
        TransferGwContents(self, UnwrapGwContainer(_Right), tag);
        return self;
    }
    /// <summary>
    /// Same two-step move for the ulong container, with setup through InitializeWithAllocator and
    /// the handoff through TransferGvContents.
    /// </summary>
    internal static unsafe NativeLayouts.Blob24AC* MoveAssignGvContainer(NativeLayouts.Blob24AC* self, NativeLayouts.Blob24AC* _Right) {
        InitializeWithAllocator((NativeLayouts.NativeLayout24_92*)self, PassThroughRangeTag(GetLfStorageFromLi((NativeLayouts.NativeLayout24_92*)_Right)));
        NativeLayouts.CopyTag tag = default(NativeLayouts.CopyTag);
        TransferGvContents(self, UnwrapGvContainer(_Right), tag);
        return self;
    }
    /// <summary>
    /// Reinterprets both handles as MapHandle and lets InitTreeMap set up self from _Right. Returns
    /// self.
    /// </summary>
    internal static unsafe NativeLayouts.TreeHandle2* AssignGu(NativeLayouts.TreeHandle2* self, NativeLayouts.TreeHandle2* _Right) {
        InitTreeMap((NativeLayouts.MapHandle*)self, (NativeLayouts.MapHandle*)PassThroughAllocation(_Right));
        return self;
    }
    /// <summary>
    /// Same two-step move for the int container, with setup through InitializeIntWithAllocator and
    /// the handoff through TransferIeContents.
    /// </summary>
    internal static unsafe NativeLayouts.Blob24X* MoveAssignIeContainer(NativeLayouts.Blob24X* self, NativeLayouts.Blob24X* _Right) {
        InitializeIntWithAllocator((NativeLayouts.NativeLayout24_87*)self, PassThroughIntRangeTag(ToIntStorageFromList((NativeLayouts.NativeLayout24_87*)_Right)));
        NativeLayouts.CopyTag tag = default(NativeLayouts.CopyTag);
        TransferIeContents(self, UnwrapIeContainer(_Right), tag);
        return self;
    }
    /// <summary>
    /// Takes over _Right's buffer. After the empty base copy, the begin, last and end words are
    /// copied into self and then zeroed in _Right. All reads come before the zeroing; swapping the
    /// two groups would leave both sides empty. Example: _Right holding 0x1000, 0x1018, 0x1040 ends
    /// as 0, 0, 0, while self holds those three values. _Tag is not read.
    /// </summary>
    internal static unsafe void TransferHtContents(NativeLayouts.Blob24Q* self, NativeLayouts.Blob24Q* _Right, NativeLayouts.CopyTag _Tag) {
        CopyHtBase((NativeLayouts.NativeLayout24_80*)self, (NativeLayouts.NativeLayout24_80*)_Right);
        *(long*)GetRoadAxisSegmentStartRaw((NativeLayouts.NativeLayout24_80*)self) = *(long*)GetRoadAxisSegmentStartRaw((NativeLayouts.NativeLayout24_80*)_Right);
        *(long*)GetRoadAxisSegmentLastRaw((NativeLayouts.NativeLayout24_80*)self) = *(long*)GetRoadAxisSegmentLastRaw((NativeLayouts.NativeLayout24_80*)_Right);
        *(long*)GetRoadAxisSegmentEndRaw((NativeLayouts.NativeLayout24_80*)self) = *(long*)GetRoadAxisSegmentEndRaw((NativeLayouts.NativeLayout24_80*)_Right);
        *(long*)GetRoadAxisSegmentStartRaw((NativeLayouts.NativeLayout24_80*)_Right) = 0L;
        *(long*)GetRoadAxisSegmentLastRaw((NativeLayouts.NativeLayout24_80*)_Right) = 0L;
        *(long*)GetRoadAxisSegmentEndRaw((NativeLayouts.NativeLayout24_80*)_Right) = 0L;
    }
    /// <summary>
    /// Same three-word handoff for the segment container. _Right is left with zero begin, last and
    /// end, so it no longer refers to the buffer self now holds.
    /// </summary>
    internal static unsafe void TransferHvContents(NativeLayouts.Blob24S* self, NativeLayouts.Blob24S* _Right, NativeLayouts.CopyTag _Tag) {
        CopyHvBase((NativeLayouts.NativeLayout24_82*)self, (NativeLayouts.NativeLayout24_82*)_Right);
        *(long*)GetDataSegmentStartRaw((NativeLayouts.NativeLayout24_82*)self) = *(long*)GetDataSegmentStartRaw((NativeLayouts.NativeLayout24_82*)_Right);
        *(long*)GetDataSegmentLastRaw((NativeLayouts.NativeLayout24_82*)self) = *(long*)GetDataSegmentLastRaw((NativeLayouts.NativeLayout24_82*)_Right);
        *(long*)GetDataSegmentEndRaw((NativeLayouts.NativeLayout24_82*)self) = *(long*)GetDataSegmentEndRaw((NativeLayouts.NativeLayout24_82*)_Right);
        *(long*)GetDataSegmentStartRaw((NativeLayouts.NativeLayout24_82*)_Right) = 0L;
        *(long*)GetDataSegmentLastRaw((NativeLayouts.NativeLayout24_82*)_Right) = 0L;
        *(long*)GetDataSegmentEndRaw((NativeLayouts.NativeLayout24_82*)_Right) = 0L;
    }
    /// <summary>
    /// Same three-word handoff for the point container. Each word is copied as a 64-bit long, so
    /// the pointer bits move unchanged.
    /// </summary>
    internal static unsafe void TransferIbContents(NativeLayouts.Blob24K* self, NativeLayouts.Blob24K* _Right, NativeLayouts.CopyTag _Tag) {
        CopyIbBase((NativeLayouts.NativeLayout24_74*)self, (NativeLayouts.NativeLayout24_74*)_Right);
        *(long*)GetPoint3dFirstPtr((NativeLayouts.NativeLayout24_74*)self) = *(long*)GetPoint3dFirstPtr((NativeLayouts.NativeLayout24_74*)_Right);
        *(long*)GetPoint3dLastPtr((NativeLayouts.NativeLayout24_74*)self) = *(long*)GetPoint3dLastPtr((NativeLayouts.NativeLayout24_74*)_Right);
        *(long*)GetPoint3dEndPtr((NativeLayouts.NativeLayout24_74*)self) = *(long*)GetPoint3dEndPtr((NativeLayouts.NativeLayout24_74*)_Right);
        *(long*)GetPoint3dFirstPtr((NativeLayouts.NativeLayout24_74*)_Right) = 0L;
        *(long*)GetPoint3dLastPtr((NativeLayouts.NativeLayout24_74*)_Right) = 0L;
        *(long*)GetPoint3dEndPtr((NativeLayouts.NativeLayout24_74*)_Right) = 0L;
    }
    /// <summary>
    /// Same three-word handoff for the model container. Self's own earlier pointers are
    /// overwritten, not released, by this step.
    /// </summary>
    internal static unsafe void TransferGwContents(NativeLayouts.Blob24AA* self, NativeLayouts.Blob24AA* _Right, NativeLayouts.CopyTag _Tag) {
        CopyGwBase((NativeLayouts.NativeLayout24_90*)self, (NativeLayouts.NativeLayout24_90*)_Right);
        *(long*)GetModelStartRaw((NativeLayouts.NativeLayout24_90*)self) = *(long*)GetModelStartRaw((NativeLayouts.NativeLayout24_90*)_Right);
        *(long*)GetModelLastRaw((NativeLayouts.NativeLayout24_90*)self) = *(long*)GetModelLastRaw((NativeLayouts.NativeLayout24_90*)_Right);
        *(long*)GetModelEndRaw((NativeLayouts.NativeLayout24_90*)self) = *(long*)GetModelEndRaw((NativeLayouts.NativeLayout24_90*)_Right);
        *(long*)GetModelStartRaw((NativeLayouts.NativeLayout24_90*)_Right) = 0L;
        *(long*)GetModelLastRaw((NativeLayouts.NativeLayout24_90*)_Right) = 0L;
        *(long*)GetModelEndRaw((NativeLayouts.NativeLayout24_90*)_Right) = 0L;
    }
    /// <summary>
    /// Same three-word handoff for the ulong container. Reads from _Right happen before any
    /// zeroing.
    /// </summary>
    internal static unsafe void TransferGvContents(NativeLayouts.Blob24AC* self, NativeLayouts.Blob24AC* _Right, NativeLayouts.CopyTag _Tag) {
        CopyGvBase((NativeLayouts.NativeLayout24_92*)self, (NativeLayouts.NativeLayout24_92*)_Right);
        *(long*)GetUlongFirstPtr((NativeLayouts.NativeLayout24_92*)self) = *(long*)GetUlongFirstPtr((NativeLayouts.NativeLayout24_92*)_Right);
        *(long*)GetUlongLastPtr((NativeLayouts.NativeLayout24_92*)self) = *(long*)GetUlongLastPtr((NativeLayouts.NativeLayout24_92*)_Right);
        *(long*)GetUlongEndPtr((NativeLayouts.NativeLayout24_92*)self) = *(long*)GetUlongEndPtr((NativeLayouts.NativeLayout24_92*)_Right);
        *(long*)GetUlongFirstPtr((NativeLayouts.NativeLayout24_92*)_Right) = 0L;
        *(long*)GetUlongLastPtr((NativeLayouts.NativeLayout24_92*)_Right) = 0L;
        *(long*)GetUlongEndPtr((NativeLayouts.NativeLayout24_92*)_Right) = 0L;
    }
    /// <summary>
    /// Same three-word handoff for the int container, finishing with _Right's begin, last and end
    /// all set to zero.
    /// </summary>
    internal static unsafe void TransferIeContents(NativeLayouts.Blob24X* self, NativeLayouts.Blob24X* _Right, NativeLayouts.CopyTag _Tag) {
        CopyIeBase((NativeLayouts.NativeLayout24_87*)self, (NativeLayouts.NativeLayout24_87*)_Right);
        *(long*)GetIntFirstPtr((NativeLayouts.NativeLayout24_87*)self) = *(long*)GetIntFirstPtr((NativeLayouts.NativeLayout24_87*)_Right);
        *(long*)GetIntLastPtr((NativeLayouts.NativeLayout24_87*)self) = *(long*)GetIntLastPtr((NativeLayouts.NativeLayout24_87*)_Right);
        *(long*)GetIntEndPtr((NativeLayouts.NativeLayout24_87*)self) = *(long*)GetIntEndPtr((NativeLayouts.NativeLayout24_87*)_Right);
        *(long*)GetIntFirstPtr((NativeLayouts.NativeLayout24_87*)_Right) = 0L;
        *(long*)GetIntLastPtr((NativeLayouts.NativeLayout24_87*)_Right) = 0L;
        *(long*)GetIntEndPtr((NativeLayouts.NativeLayout24_87*)_Right) = 0L;
    }
    /// <summary>
    /// Passes both base subobjects to NoOpContainerBase, which does nothing. The other Copy*Base
    /// helpers below follow the same pattern, so none of them copy any data.
    /// </summary>
    internal static unsafe void CopyHtBase(NativeLayouts.NativeLayout24_80* self, NativeLayouts.NativeLayout24_80* _Right) {
        NoOpContainerBase((NativeLayouts._Container_base0*)GetNiFromKtInner(self), (NativeLayouts._Container_base0*)GetNiFromKtInner(_Right));
    }
    internal static unsafe void CopyHvBase(NativeLayouts.NativeLayout24_82* self, NativeLayouts.NativeLayout24_82* _Right) {
        NoOpContainerBase((NativeLayouts._Container_base0*)GetNmFromKyInner(self), (NativeLayouts._Container_base0*)GetNmFromKyInner(_Right));
    }
    internal static unsafe void CopyGwBase(NativeLayouts.NativeLayout24_90* self, NativeLayouts.NativeLayout24_90* _Right) {
        NoOpContainerBase((NativeLayouts._Container_base0*)GetNqFromLbInner(self), (NativeLayouts._Container_base0*)GetNqFromLbInner(_Right));
    }
    internal static unsafe void CopyGvBase(NativeLayouts.NativeLayout24_92* self, NativeLayouts.NativeLayout24_92* _Right) {
        NoOpContainerBase((NativeLayouts._Container_base0*)ToNwBaseFromLi(self), (NativeLayouts._Container_base0*)ToNwBaseFromLi(_Right));
    }
    /// <summary>
    /// Copies map bookkeeping field by field: the base (which does nothing), the tree header, the
    /// head sentinel pointer, and the element count. Only pointers and the count are copied, so
    /// both handles afterwards refer to the same nodes. _Tag is unused.
    /// </summary>
    internal static unsafe void CopyGmState(NativeLayouts.MapHandle* self, NativeLayouts.MapHandle* _Right, NativeLayouts.CopyTag _Tag) {
        CopyGmBase((NativeLayouts.ListHandle*)self, (NativeLayouts.ListHandle*)_Right);
        AssignJn(GetTreeHeader((NativeLayouts.ListHandle*)self), GetTreeHeader((NativeLayouts.ListHandle*)_Right));
        AssignLlPointer(GetHeadSentinelPtr((NativeLayouts.ListHandle*)self), GetHeadSentinelPtr((NativeLayouts.ListHandle*)_Right));
        AssignUInt64(GetElementCountPtr((NativeLayouts.ListHandle*)self), GetElementCountPtr((NativeLayouts.ListHandle*)_Right));
    }
    internal static unsafe void CopyIbBase(NativeLayouts.NativeLayout24_74* self, NativeLayouts.NativeLayout24_74* _Right) {
        NoOpContainerBase((NativeLayouts._Container_base0*)ToLongPtrStorageFromList(self), (NativeLayouts._Container_base0*)ToLongPtrStorageFromList(_Right));
    }
    internal static unsafe void CopyIeBase(NativeLayouts.NativeLayout24_87* self, NativeLayouts.NativeLayout24_87* _Right) {
        NoOpContainerBase((NativeLayouts._Container_base0*)ToContainerBaseFromList(self), (NativeLayouts._Container_base0*)ToContainerBaseFromList(_Right));
    }
    internal static unsafe void CopyGmBase(NativeLayouts.ListHandle* self, NativeLayouts.ListHandle* _Right) {
        NoOpContainerBase((NativeLayouts._Container_base0*)GetHeadNode(self), (NativeLayouts._Container_base0*)GetHeadNode(_Right));
    }
    /// <summary>
    /// Identity pass-through, used by EmplaceDnNode and ConstructDnNode.
    /// </summary>
    internal static unsafe NativeLayouts.NodeKey* UnwrapDnNode(NativeLayouts.NodeKey* _Arg) {
        NativeLayouts.NodeKey* result = _Arg;
        return result;
    }
    /// <summary>
    /// Forwards to AllocateDnNode with the key pointer passed through unchanged.
    /// </summary>
    internal static unsafe void ConstructDnNode(NativeLayouts.MapElementBase* _Al, NativeLayouts.NodeKey* _Ptr, NativeLayouts.NodeKey* _Val) {
        AllocateDnNode(_Al, _Ptr, UnwrapDnNode(_Val));
    }
    /// <summary>
    /// Forwards to CopyAssignDn, where the real copy happens.
    /// </summary>
    internal static unsafe void AssignDnValue(NativeLayouts.NodeKey* _Left, NativeLayouts.NodeKey* _Right) {
        CopyAssignDn(_Left, _Right);
    }
    internal static unsafe void AllocateAndCopyUInt64(NativeLayouts.AllocatorTraits* self, ulong* _Ptr, ulong* _Val) {
        ulong* memory = (ulong*)@new(8ul, (void*)_Ptr);
        ulong* constructed;
        if (memory != null) {
            *(long*)memory = *(long*)CopyULongPointerAlt(_Val);
            constructed = memory;
        } else {
            constructed = null;
        }
    }
    /// <summary>
    /// Creates empty index-sequence tags for both argument tuples and lets ConstructJlFromTuples
    /// build self from _Val1 and _Val2. The piecewise tag only selects this overload. Every
    /// Piecewise* method below follows these same steps with its own target builder.
    /// </summary>
    internal static unsafe NativeLayouts.Blob56A* PiecewiseConstructJl(NativeLayouts.Blob56A* self, NativeLayouts.piecewise_construct_t _Tag, NativeLayouts.TagState* _Val1, NativeLayouts.ArgTupleSecond* _Val2) {
        NativeLayouts.IndexSequenceSecond secondIndexes = default(NativeLayouts.IndexSequenceSecond);
        NativeLayouts.IndexSequenceFirst firstIndexes = default(NativeLayouts.IndexSequenceFirst);
        ConstructJlFromTuples(self, _Val1, _Val2, firstIndexes, secondIndexes);
        return self;
    }
    /// <summary>
    /// Same piecewise steps. ConstructHnFromTuples builds the 16-byte target from the first tuple
    /// and the second tuple.
    /// </summary>
    internal static unsafe NativeLayouts.Blob16G* PiecewiseConstructHn(NativeLayouts.Blob16G* self, NativeLayouts.piecewise_construct_t _Tag, NativeLayouts.RuState* _Val1, NativeLayouts.ArgTupleSecond* _Val2) {
        NativeLayouts.IndexSequenceSecond secondIndexes = default(NativeLayouts.IndexSequenceSecond);
        NativeLayouts.IndexSequenceFirst firstIndexes = default(NativeLayouts.IndexSequenceFirst);
        ConstructHnFromTuples(self, _Val1, _Val2, firstIndexes, secondIndexes);
        return self;
    }
    /// <summary>
    /// Same piecewise steps, using the first-tuple form handled by ConstructHzFromRvTuples.
    /// </summary>
    internal static unsafe NativeLayouts.Blob64A* PiecewiseConstructHzRv(NativeLayouts.Blob64A* self, NativeLayouts.piecewise_construct_t _Tag, NativeLayouts.Blob8B* _Val1, NativeLayouts.ArgTupleSecond* _Val2) {
        NativeLayouts.IndexSequenceSecond secondIndexes = default(NativeLayouts.IndexSequenceSecond);
        NativeLayouts.IndexSequenceFirst firstIndexes = default(NativeLayouts.IndexSequenceFirst);
        ConstructHzFromRvTuples(self, _Val1, _Val2, firstIndexes, secondIndexes);
        return self;
    }
    /// <summary>
    /// Same target type as PiecewiseConstructHzRv, but the first tuple is a TagState handled by
    /// ConstructHzFromRtTuples.
    /// </summary>
    internal static unsafe NativeLayouts.Blob64A* PiecewiseConstructHzRt(NativeLayouts.Blob64A* self, NativeLayouts.piecewise_construct_t _Tag, NativeLayouts.TagState* _Val1, NativeLayouts.ArgTupleSecond* _Val2) {
        NativeLayouts.IndexSequenceSecond secondIndexes = default(NativeLayouts.IndexSequenceSecond);
        NativeLayouts.IndexSequenceFirst firstIndexes = default(NativeLayouts.IndexSequenceFirst);
        ConstructHzFromRtTuples(self, _Val1, _Val2, firstIndexes, secondIndexes);
        return self;
    }
    /// <summary>
    /// Same piecewise steps, with the first tuple handled by ConstructJsFromRwTuples.
    /// </summary>
    internal static unsafe NativeLayouts.Blob64B* PiecewiseConstructJsRw(NativeLayouts.Blob64B* self, NativeLayouts.piecewise_construct_t _Tag, NativeLayouts.Blob8C* _Val1, NativeLayouts.ArgTupleSecond* _Val2) {
        NativeLayouts.IndexSequenceSecond secondIndexes = default(NativeLayouts.IndexSequenceSecond);
        NativeLayouts.IndexSequenceFirst firstIndexes = default(NativeLayouts.IndexSequenceFirst);
        ConstructJsFromRwTuples(self, _Val1, _Val2, firstIndexes, secondIndexes);
        return self;
    }
    /// <summary>
    /// Same target type as PiecewiseConstructJsRw, but the first tuple is handled by
    /// ConstructJsFromRxTuples.
    /// </summary>
    internal static unsafe NativeLayouts.Blob64B* PiecewiseConstructJsRx(NativeLayouts.Blob64B* self, NativeLayouts.piecewise_construct_t _Tag, NativeLayouts.RxState* _Val1, NativeLayouts.ArgTupleSecond* _Val2) {
        NativeLayouts.IndexSequenceSecond secondIndexes = default(NativeLayouts.IndexSequenceSecond);
        NativeLayouts.IndexSequenceFirst firstIndexes = default(NativeLayouts.IndexSequenceFirst);
        ConstructJsFromRxTuples(self, _Val1, _Val2, firstIndexes, secondIndexes);
        return self;
    }
    /// <summary>
    /// Same piecewise steps, with ConstructKgFromTuples building the 56-byte target.
    /// </summary>
    internal static unsafe NativeLayouts.Blob56B* PiecewiseConstructKg(NativeLayouts.Blob56B* self, NativeLayouts.piecewise_construct_t _Tag, NativeLayouts.Blob8C* _Val1, NativeLayouts.ArgTupleSecond* _Val2) {
        NativeLayouts.IndexSequenceSecond secondIndexes = default(NativeLayouts.IndexSequenceSecond);
        NativeLayouts.IndexSequenceFirst firstIndexes = default(NativeLayouts.IndexSequenceFirst);
        ConstructKgFromTuples(self, _Val1, _Val2, firstIndexes, secondIndexes);
        return self;
    }
    /// <summary>
    /// Same piecewise steps, with ConstructCjFromTuples building the map value.
    /// </summary>
    internal static unsafe NativeLayouts.MapValue* PiecewiseConstructCj(NativeLayouts.MapValue* self, NativeLayouts.piecewise_construct_t _Tag, NativeLayouts.Blob8A* _Val1, NativeLayouts.ArgTupleSecond* _Val2) {
        NativeLayouts.IndexSequenceSecond secondIndexes = default(NativeLayouts.IndexSequenceSecond);
        NativeLayouts.IndexSequenceFirst firstIndexes = default(NativeLayouts.IndexSequenceFirst);
        ConstructCjFromTuples(self, _Val1, _Val2, firstIndexes, secondIndexes);
        return self;
    }
    /// <summary>
    /// Identity pass-through; MoveAssignHtContainer uses it to hand _Right to the transfer step.
    /// </summary>
    internal static unsafe NativeLayouts.Blob24Q* UnwrapHtContainer(NativeLayouts.Blob24Q* _Arg) {
        NativeLayouts.Blob24Q* result = _Arg;
        return result;
    }
    internal static unsafe NativeLayouts.Blob24S* UnwrapHvContainer(NativeLayouts.Blob24S* _Arg) {
        NativeLayouts.Blob24S* result = _Arg;
        return result;
    }
    internal static unsafe NativeLayouts.Blob24K* UnwrapIbContainer(NativeLayouts.Blob24K* _Arg) {
        NativeLayouts.Blob24K* result = _Arg;
        return result;
    }
    internal static unsafe NativeLayouts.Blob24AA* UnwrapGwContainer(NativeLayouts.Blob24AA* _Arg) {
        NativeLayouts.Blob24AA* result = _Arg;
        return result;
    }
    internal static unsafe NativeLayouts.Blob24AC* UnwrapGvContainer(NativeLayouts.Blob24AC* _Arg) {
        NativeLayouts.Blob24AC* result = _Arg;
        return result;
    }
    internal static unsafe NativeLayouts.Blob24X* UnwrapIeContainer(NativeLayouts.Blob24X* _Arg) {
        NativeLayouts.Blob24X* result = _Arg;
        return result;
    }
    internal static unsafe NativeLayouts.MapHandle* UnwrapGmContainer(NativeLayouts.MapHandle* _Arg) {
        NativeLayouts.MapHandle* result = _Arg;
        return result;
    }
    /// <summary>
    /// Forwards to AssignTreeHeader; CopyGmState uses this for the tree header field.
    /// </summary>
    internal static unsafe void AssignJn(NativeLayouts.TreeHeaderBase* _Left, NativeLayouts.TreeHeaderBase* _Right) {
        AssignTreeHeader(_Left, _Right);
    }
    /// <summary>
    /// Forwards to AssignLlPointerValue, which assigns the head sentinel pointer field.
    /// </summary>
    internal static unsafe void AssignLlPointer(NativeLayouts.NativeLayout96_14** _Left, NativeLayouts.NativeLayout96_14** _Right) {
        AssignLlPointerValue(_Left, _Right);
    }
    internal static unsafe NativeLayouts.TreeHeaderBase* UnwrapJn(NativeLayouts.TreeHeaderBase* _Arg) {
        NativeLayouts.TreeHeaderBase* result = _Arg;
        return result;
    }
    internal static unsafe NativeLayouts.NativeLayout96_14** UnwrapLlPointer(NativeLayouts.NativeLayout96_14** _Arg) {
        NativeLayouts.NativeLayout96_14** result = _Arg;
        return result;
    }
    internal static unsafe NativeLayouts.TagState* UnwrapRt(NativeLayouts.TagState* _Arg) {
        NativeLayouts.TagState* result = _Arg;
        return result;
    }
    /// <summary>
    /// Reads the pointer stored in the tuple's first word and returns it through UnwrapNodeKeyRef.
    /// The tuple must hold a key pointer at offset 0; nothing is checked.
    /// </summary>
    internal static unsafe NativeLayouts.NodeKey* ExtractFirstDnFromRt(NativeLayouts.TagState* _Tuple) {
        NativeLayouts.NodeKey* result = UnwrapNodeKeyRef(*(NativeLayouts.NodeKey**)_Tuple);
        return result;
    }
    internal static unsafe NativeLayouts.RuState* UnwrapRu(NativeLayouts.RuState* _Arg) {
        NativeLayouts.RuState* result = _Arg;
        return result;
    }
    /// <summary>
    /// Reads the tuple's first word as a ulong pointer and passes it through CopyULongPointerAlt.
    /// </summary>
    internal static unsafe ulong* ExtractFirstUInt64(NativeLayouts.RuState* _Tuple) {
        ulong* result = CopyULongPointerAlt(*(ulong**)_Tuple);
        return result;
    }
    internal static unsafe NativeLayouts.Blob8B* UnwrapRv(NativeLayouts.Blob8B* _Arg) {
        NativeLayouts.Blob8B* result = _Arg;
        return result;
    }
    /// <summary>
    /// Reads the tuple's first word as a key pointer and passes it through the identity UnwrapDn.
    /// </summary>
    internal static unsafe NativeLayouts.NodeKey* ExtractFirstDnFromRv(NativeLayouts.Blob8B* _Tuple) {
        NativeLayouts.NodeKey* result = UnwrapDn(*(NativeLayouts.NodeKey**)_Tuple);
        return result;
    }
    internal static unsafe NativeLayouts.Blob8C* UnwrapRw(NativeLayouts.Blob8C* _Arg) {
        NativeLayouts.Blob8C* result = _Arg;
        return result;
    }
    /// <summary>
    /// Reads the tuple's first word as an entry key pointer and passes it through the identity
    /// UnwrapDm.
    /// </summary>
    internal static unsafe NativeLayouts.EntryKey* ExtractFirstDmFromRw(NativeLayouts.Blob8C* _Tuple) {
        NativeLayouts.EntryKey* result = UnwrapDm(*(NativeLayouts.EntryKey**)_Tuple);
        return result;
    }
    internal static unsafe NativeLayouts.RxState* UnwrapRx(NativeLayouts.RxState* _Arg) {
        NativeLayouts.RxState* result = _Arg;
        return result;
    }
    /// <summary>
    /// Same as ExtractFirstDmFromRw, but returns through UnwrapEntryKeyRef.
    /// </summary>
    internal static unsafe NativeLayouts.EntryKey* ExtractFirstDmFromRx(NativeLayouts.RxState* _Tuple) {
        NativeLayouts.EntryKey* result = UnwrapEntryKeyRef(*(NativeLayouts.EntryKey**)_Tuple);
        return result;
    }
    internal static unsafe NativeLayouts.Blob8A* UnwrapRy(NativeLayouts.Blob8A* _Arg) {
        NativeLayouts.Blob8A* result = _Arg;
        return result;
    }
    /// <summary>
    /// Reads the tuple's first word as a NativeChar pointer and passes it through UnwrapCg.
    /// </summary>
    internal static unsafe NativeChar* ExtractFirstCgFromRy(NativeLayouts.Blob8A* _Tuple) {
        NativeChar* result = UnwrapCg(*(NativeChar**)_Tuple);
        return result;
    }
    internal static unsafe NativeLayouts.NodeKey* UnwrapDn(NativeLayouts.NodeKey* _Arg) {
        NativeLayouts.NodeKey* result = _Arg;
        return result;
    }
    internal static unsafe NativeLayouts.EntryKey* UnwrapDm(NativeLayouts.EntryKey* _Arg) {
        NativeLayouts.EntryKey* result = _Arg;
        return result;
    }
    internal static unsafe NativeChar* UnwrapCg(NativeChar* _Arg) {
        NativeChar* result = _Arg;
        return result;
    }
    /// <summary>
    /// Calls terminate when CompareNotEquals reports that the two tags differ; equal tags return
    /// normally. The RangeTag2 argument only picks this overload.
    /// </summary>
    internal static unsafe void TerminateIfEqual(NativeLayouts.SbyteTag* _Left, NativeLayouts.SbyteTag* _Right, NativeLayouts.RangeTag2 _Tag) {
        if (CompareNotEquals(_Left, _Right)) {
            terminate();
        }
    }
    /// <summary>
    /// Supplies a default RangeTag2 so callers can check two tags without building one.
    /// </summary>
    internal static unsafe void TerminateIfEqual(NativeLayouts.SbyteTag* _Left, NativeLayouts.SbyteTag* _Right) {
        NativeLayouts.RangeTag2 tag = default(NativeLayouts.RangeTag2);
        TerminateIfEqual(_Left, _Right, tag);
    }
    /// <summary>
    /// Passes both tree bases to the empty NoOpContainerBase, so no data is copied.
    /// </summary>
    internal static unsafe void CopyEtBase(NativeLayouts.TreeBase2* self, NativeLayouts.TreeBase2* _Right) {
        NoOpContainerBase((NativeLayouts._Container_base0*)GetTreeBaseContainer(self), (NativeLayouts._Container_base0*)GetTreeBaseContainer(_Right));
    }
    internal static unsafe sbyte** UnwrapCStringPointer(sbyte** _Arg) {
        sbyte** result = _Arg;
        return result;
    }
    /// <summary>
    /// Forwards to AssignCStringPointerValue.
    /// </summary>
    internal static unsafe void AssignCStringPointer(sbyte** _Left, sbyte** _Right) {
        AssignCStringPointerValue(_Left, _Right);
    }
    /// <summary>
    /// Forwards to AssignCStringValue.
    /// </summary>
    internal static unsafe void AssignCString(sbyte* _Left, sbyte* _Right) {
        AssignCStringValue(_Left, _Right);
    }
    /// <summary>
    /// Copies _Right into self in a fixed order. First the allocator tags are checked, and a
    /// mismatch terminates. Then come the empty base copy, the buffer contents, and finally the
    /// size and reserve words.
    /// </summary>
    internal static unsafe void CopyAssignDn(NativeLayouts.NodeKey* self, NativeLayouts.NodeKey* _Right) {
        // Self-assignment guard: when both pointers are equal, nothing is touched.
        if ((nint)self != (nint)_Right) {
            TerminateIfEqual(GetAllocatorTag((NativeLayouts.TreeBase2*)self), GetAllocatorTag((NativeLayouts.TreeBase2*)_Right));
            CopyEtBase((NativeLayouts.TreeBase2*)self, (NativeLayouts.TreeBase2*)_Right);
            CopyDnBuffer(self, _Right);
            AssignUInt64(GetSizePtr((NativeLayouts.TreeBase2*)self), GetSizePtr((NativeLayouts.TreeBase2*)_Right));
            AssignUInt64(GetReservePtr((NativeLayouts.TreeBase2*)self), GetReservePtr((NativeLayouts.TreeBase2*)_Right));
        }
    }
    /// <summary>
    /// Does nothing with the span range. The two-argument overload and DestroyDwAt both route here.
    /// </summary>
    internal static unsafe void DestroyDw(NativeLayouts.WideStringSpan* _Left, NativeLayouts.WideStringSpan* _Right, NativeLayouts.RangeTag2 _Tag) {
    }
    internal static unsafe void DestroyDw(NativeLayouts.WideStringSpan* _Left, NativeLayouts.WideStringSpan* _Right) {
        NativeLayouts.RangeTag2 tag = default(NativeLayouts.RangeTag2);
        DestroyDw(_Left, _Right, tag);
    }
    /// <summary>
    /// Gets self's wide-string span and passes it with _Al to the empty DestroyDw.
    /// </summary>
    internal static unsafe void DestroyDwAt(NativeLayouts.WideStringViewBase* self, NativeLayouts.WideStringSpan* _Al) {
        DestroyDw(GetWideStringSpan(self), _Al);
    }
    /// <summary>
    /// Copies _Right into self starting at offset 0, passing EntryKeyNoPosition as the length
    /// argument to the four-argument CopyDm.
    /// </summary>
    internal static unsafe NativeLayouts.EntryKey* CopyDm(NativeLayouts.EntryKey* self, NativeLayouts.EntryKey* _Right) {
        NativeLayouts.EntryKey* result = CopyDm(self, _Right, 0ul, EntryKeyNoPosition);
        return result;
    }
    /// <summary>
    /// Skips all work when self and _Right are the same object. Otherwise it calls AllocatorsDiffer
    /// on the two spans, leaving its result unused, then copies through CopyDm. Returns self in
    /// both cases.
    /// </summary>
    internal static unsafe NativeLayouts.EntryKey* AssignDm(NativeLayouts.EntryKey* self, NativeLayouts.EntryKey* _Right) {
        if ((nint)self != (nint)_Right) {
            AllocatorsDiffer(GetWideStringSpan((NativeLayouts.WideStringViewBase*)self), GetConstWideStringSpan((NativeLayouts.WideStringViewBase*)_Right));
            CopyDm(self, _Right);
        }
        NativeLayouts.EntryKey* result = self;
        return result;
    }
    internal static unsafe sbyte* UnwrapCString(sbyte* _Src) {
        sbyte* result = _Src;
        return result;
    }
    /// <summary>
    /// Does nothing with either pointer.
    /// </summary>
    internal static unsafe void NoOpVoidPair(void* _First, void* _Second) {
    }
    /// <summary>
    /// Returns null whatever type _Type names.
    /// </summary>
    internal static unsafe void* GetNullRefCountPointer(NativeLayouts._Ref_count_base* self, type_info* _Type) {
        void* result = null;
        return result;
    }
    /// <summary>
    /// Writes _Value reinterpreted as an int, which keeps all 32 bits. For example, 0xFFFFFFFF is
    /// stored as -1 with the same bit pattern.
    /// </summary>
    internal static unsafe void StoreUInt32(uint* _Counter, uint _Value) {
        *(int*)_Counter = (int)_Value;
    }
    /// <summary>
    /// Compares two keys by their buffer pointers and size words through CompareBuffers. Buffers
    /// are taken up to the stored size, not up to a terminator.
    /// </summary>
    internal static unsafe int CompareDn(NativeLayouts.NodeKey* self, NativeLayouts.NodeKey* _Right) {
        int result = CompareBuffers(GetBufferPtr((NativeLayouts.TreeBase2*)self), (ulong)(*(long*)GetSizeFieldPtr((NativeLayouts.TreeBase2*)self)), GetBufferPtr((NativeLayouts.TreeBase2*)_Right), (ulong)(*(long*)GetSizeFieldPtr((NativeLayouts.TreeBase2*)_Right)));
        return result;
    }
    /// <summary>
    /// Reads the key's size word and returns it as ulong.
    /// </summary>
    internal static unsafe ulong GetDnSize(NativeLayouts.NodeKey* self) {
        ulong result = (ulong)(*(long*)GetDnSizeField((NativeLayouts.TreeBase2*)self));
        return result;
    }
    /// <summary>
    /// Measures _Ptr with CStringLength and assigns that many bytes. _Ptr must therefore be
    /// terminated.
    /// </summary>
    internal static unsafe NativeLayouts.NodeKey* AssignDnFromCString(NativeLayouts.NodeKey* self, sbyte* _Ptr) {
        NativeLayouts.NodeKey* result = AssignDnFromBuffer(self, _Ptr, CStringLength(_Ptr));
        return result;
    }
    /// <summary>
    /// Assigns the whole of _Right from offset 0, passing NodeKeyNoPosition as the length argument.
    /// </summary>
    internal static unsafe NativeLayouts.NodeKey* AssignDnFromDn(NativeLayouts.NodeKey* self, NativeLayouts.NodeKey* _Right) {
        NativeLayouts.NodeKey* result = AssignDnFromDnRange(self, _Right, 0ul, NodeKeyNoPosition);
        return result;
    }
    /// <summary>
    /// Another route to AssignDnFromDn, giving the same result.
    /// </summary>
    internal static unsafe NativeLayouts.NodeKey* AssignDnCopy(NativeLayouts.NodeKey* self, NativeLayouts.NodeKey* _Right) {
        NativeLayouts.NodeKey* result = AssignDnFromDn(self, _Right);
        return result;
    }
    /// <summary>
    /// Compares lexicographically. CompareChars runs over the shorter length; if that prefix is
    /// equal, the shorter buffer sorts first. Example: "abc" (3) against "abcd" (4) compares 3
    /// equal chars, then 3 &lt; 4 gives -1. Equal length and content gives 0. A nonzero
    /// CompareChars value is returned as is, so only its sign should be relied on.
    /// </summary>
    internal static unsafe int CompareBuffers(sbyte* _Left, ulong _Left_size, sbyte* _Right, ulong _Right_size) {
        ulong shorter;
        if (_Left_size < _Right_size) {
            shorter = _Left_size;
        } else {
            shorter = _Right_size;
        }
        int result, compared;
        ulong count = shorter;
        compared = CompareChars(_Left, _Right, count);
        if (compared != 0) {
            result = compared;
        } else if (_Left_size < _Right_size) {
            result = -1;
        } else if (_Left_size > _Right_size) {
            result = 1;
        } else {
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Same comparison as CompareDn, but the right side is a C string whose length comes from
    /// CStringLength.
    /// </summary>
    internal static unsafe int CompareDnToCString(NativeLayouts.NodeKey* self, sbyte* _Ptr) {
        int result = CompareBuffers(GetBufferPtr((NativeLayouts.TreeBase2*)self), (ulong)(*(long*)GetSizeFieldPtr((NativeLayouts.TreeBase2*)self)), _Ptr, CStringLength(_Ptr));
        return result;
    }
    /// <summary>
    /// Stores _Src into *_Dest and returns _Dest so the result can be chained.
    /// </summary>
    internal static unsafe NativeChar** StoreCgPointer(NativeChar** _Dest, NativeChar* _Src) {
        *_Dest = _Src;
        NativeChar** result = _Dest;
        return result;
    }
    internal static unsafe NativeChar* UnwrapCgPointer(NativeChar* _Src) {
        NativeChar* result = _Src;
        return result;
    }
    /// <summary>
    /// Copies [_First, _Last) into uninitialized storage at _Ptr through UninitializedCopyCg, using
    /// self's storage allocator. Returns whatever UninitializedCopyCg returns.
    /// </summary>
    internal static unsafe NativeChar* AllocateCgFromRange(NativeLayouts.Blob24A* self, NativeChar* _First, NativeChar* _Last, NativeChar* _Ptr) {
        NativeChar* result = UninitializedCopyCg(_First, _Last, _Ptr, ToAtlStorageFromList((NativeLayouts.NativeLayout24_64*)self));
        return result;
    }
    /// <summary>
    /// Allocates _Count elements of 8 bytes each through AllocateBytes, passing the flag true on
    /// unchanged.
    /// </summary>
    internal static unsafe NativeChar* AllocateCgArray(NativeLayouts.AtlAllocator* self, ulong _Count) {
        NativeChar* result = (NativeChar*)AllocateBytes(_Count, 8ul, true);
        return result;
    }
    /// <summary>
    /// Reinterprets self as the plain allocator and forwards to AllocateCgArray.
    /// </summary>
    internal static unsafe NativeChar* AllocateCgArrayFromRe(NativeLayouts.AtlStorageAllocator* self, ulong _Count) {
        NativeChar* result = AllocateCgArray((NativeLayouts.AtlAllocator*)self, _Count);
        return result;
    }
    /// <summary>
    /// Intentionally empty; every Copy*Base helper ends here, so base copies move no data.
    /// </summary>
    internal static unsafe void NoOpContainerBase(NativeLayouts._Container_base0* _Left, NativeLayouts._Container_base0* _Right) {
    }
    internal static unsafe ulong* UnwrapUInt64Pointer(ulong* _Arg) {
        ulong* result = _Arg;
        return result;
    }
    /// <summary>
    /// Computes (end - begin) &gt;&gt; 3, the number of 8-byte slots the buffer spans. Example:
    /// begin 0x1000 and end 0x1040 give 64 / 8 = 8.
    /// </summary>
    internal static unsafe ulong GetUsedCount(NativeLayouts.Blob24A* self) {
        ulong result = (ulong)(*(long*)GetEndPointer((NativeLayouts.NativeLayout24_64*)self) - *(long*)GetBeginPointer((NativeLayouts.NativeLayout24_64*)self) >> 3);
        return result;
    }
    /// <summary>
    /// Growth policy. Start from the slot count given by GetUsedCount, and add half when that fits
    /// under GetCapacity, the allocator maximum; otherwise use 0. The result is never below _Count.
    /// Examples: 8 slots with _Count 9 gives 12; 0 slots with _Count 1 gives 0, then 1; at 2^61 - 1
    /// slots the test fails, so the result is _Count.
    /// </summary>
    internal static unsafe ulong GrowCapacity(NativeLayouts.Blob24A* self, ulong _Count) {
        ulong capacity = GetUsedCount(self);
        long grown;
        // Written as max - cap/2 < cap rather than cap + cap/2 > max, so the test itself cannot
        // overflow ulong.
        if (GetCapacity(self) - capacity / 2ul < capacity) {
            grown = 0L;
        } else {
            grown = (long)(capacity + capacity / 2ul);
        }
        capacity = (ulong)grown;
        if (capacity < _Count) {
            capacity = _Count;
        }
        ulong result = capacity;
        return result;
    }
    /// <summary>
    /// Reinterprets the storage address as the address of the begin pointer, its first field.
    /// </summary>
    internal static unsafe NativeChar** GetBeginPointer(NativeLayouts.NativeLayout24_64* self) {
        NativeChar** result = (NativeChar**)GetRawStorage(self);
        return result;
    }
    /// <summary>
    /// Computes (last - begin) &gt;&gt; 3, the count of constructed elements. Example: begin 0x1000
    /// and last 0x1018 give 24 / 8 = 3.
    /// </summary>
    internal static unsafe ulong GetElementCount(NativeLayouts.Blob24A* self) {
        ulong result = (ulong)(*(long*)GetLastPointer((NativeLayouts.NativeLayout24_64*)self) - *(long*)GetBeginPointer((NativeLayouts.NativeLayout24_64*)self) >> 3);
        return result;
    }
    /// <summary>
    /// Returns 2^61 - 1, which is ulong.MaxValue / 8: the largest count whose byte size in 8-byte
    /// elements fits in 64 bits. The result does not depend on self.
    /// </summary>
    internal static unsafe ulong GetMaxSize(NativeLayouts.AtlAllocator* self) {
        ulong result = 2305843009213693951ul;
        return result;
    }
    internal static unsafe ulong GetMaxSizeFromAllocator(NativeLayouts.AtlAllocator* _Al) {
        ulong result = GetMaxSize(_Al);
        return result;
    }
    internal static unsafe ulong GetMaxSizeFromRe(NativeLayouts.AtlStorageAllocator* self, NativeLayouts._Nil _Unused) {
        ulong result = GetMaxSizeFromAllocator((NativeLayouts.AtlAllocator*)self);
        return result;
    }
    /// <summary>
    /// Plain pointer reinterpretation; the same address is returned.
    /// </summary>
    internal static unsafe NativeLayouts.AtlStorageAllocator* CastToRe(NativeLayouts.StreamBuffer* self) {
        NativeLayouts.AtlStorageAllocator* result = (NativeLayouts.AtlStorageAllocator*)self;
        return result;
    }
    internal static unsafe NativeLayouts.AtlStorageAllocator* CastOtToRe(NativeLayouts.NativeLayout24_64* self) {
        NativeLayouts.AtlStorageAllocator* result = CastToRe((NativeLayouts.StreamBuffer*)self);
        return result;
    }
    /// <summary>
    /// Returns the allocator's maximum element count, not anything read from self's pointers. The
    /// _Nil value only picks the overload.
    /// </summary>
    internal static unsafe ulong GetCapacity(NativeLayouts.Blob24A* self) {
        ulong result;
        NativeLayouts._Nil unused = default(NativeLayouts._Nil);
        result = GetMaxSizeFromRe(CastOtToRe((NativeLayouts.NativeLayout24_64*)self), unused);
        return result;
    }
    internal static unsafe NativeLayouts.NativeLayout24_124* CastToSo(NativeLayouts.StreamBuffer* self) {
        NativeLayouts.NativeLayout24_124* result = (NativeLayouts.NativeLayout24_124*)self;
        return result;
    }
    /// <summary>
    /// Reinterprets the layout as its raw storage at the same address.
    /// </summary>
    internal static unsafe NativeLayouts.NativeLayout24_124* GetRawStorage(NativeLayouts.NativeLayout24_64* self) {
        NativeLayouts.NativeLayout24_124* result = CastToSo((NativeLayouts.StreamBuffer*)self);
        return result;
    }
    /// <summary>
    /// Computes (end - last) &gt;&gt; 3, the free slots after the last element. Example: last
    /// 0x1018 and end 0x1040 give 40 / 8 = 5.
    /// </summary>
    internal static unsafe ulong GetCapacityFromEnd(NativeLayouts.Blob24A* self) {
        ulong result = (ulong)(*(long*)GetEndPointer((NativeLayouts.NativeLayout24_64*)self) - *(long*)GetLastPointer((NativeLayouts.NativeLayout24_64*)self) >> 3);
        return result;
    }
    internal static unsafe NativeChar* UnwrapCgPtr(NativeChar* _Arg) {
        NativeChar* result = _Arg;
        return result;
    }
    /// <summary>
    /// Forwards to DestroyCgRange with _Val passed through UnwrapCgPtrAlt.
    /// </summary>
    internal static unsafe void DeallocateCg(NativeLayouts.AtlAllocator* _Al, NativeChar* _Ptr, NativeChar* _Val) {
        DestroyCgRange(_Al, _Ptr, UnwrapCgPtrAlt(_Val));
    }
    internal static unsafe NativeChar* UnwrapCgPtrAlt(NativeChar* _Arg) {
        NativeChar* result = _Arg;
        return result;
    }
    /// <summary>
    /// Reinterprets self as the plain allocator and forwards to DeallocateCg.
    /// </summary>
    internal static unsafe void DeallocateCgFromRe(NativeLayouts.AtlStorageAllocator* self, NativeChar* _Ptr, NativeChar* _Val) {
        DeallocateCg((NativeLayouts.AtlAllocator*)self, _Ptr, UnwrapCgPtrAlt(_Val));
    }
    /// <summary>
    /// Passes _Ptr and the forwarded _Val to ConstructCgCopy.
    /// </summary>
    internal static unsafe void DestroyCgAt(NativeLayouts.AtlAllocator* _Al, NativeChar* _Ptr, NativeChar* _Val) {
        ConstructCgCopy(_Al, _Ptr, ForwardCgPtr(_Val));
    }
    /// <summary>
    /// Reinterprets self as the plain allocator and forwards to DestroyCgAt.
    /// </summary>
    internal static unsafe void DestroyCgFromRe(NativeLayouts.AtlStorageAllocator* self, NativeChar* _Ptr, NativeChar* _Val) {
        DestroyCgAt((NativeLayouts.AtlAllocator*)self, _Ptr, ForwardCgPtr(_Val));
    }
    /// <summary>
    /// Does nothing with the range.
    /// </summary>
    internal static unsafe void NoOpCgPair(NativeLayouts.Blob24A* self, NativeChar* _First, NativeChar* _Last) {
    }
    /// <summary>
    /// Converts a null-terminated wide string into lpa using Win32 WideCharToMultiByte with code
    /// page acp and flags 0. Returns null when either buffer is null or the call reports 0;
    /// otherwise returns lpa. nChars is the byte size of lpa that the API may fill.
    /// </summary>
    internal static unsafe sbyte* AtlW2AHelper(sbyte* lpa, char* lpw, int nChars, uint acp) {
        sbyte* result;
        if (lpa == null || lpw == null) {
            result = null;
        } else {
            *lpa = 0;
            // A length of -1 makes the API read lpw through its terminator, so a successful count
            // includes that terminating byte. The null default-char arguments leave that choice to
            // the API.
            int written = WideCharToMultiByte(acp, 0u, lpw, -1, lpa, nChars, null, null);
            // 0 is the API's failure result, for example when lpa is too small for the converted
            // text.
            if (written == 0) {
                result = null;
            } else {
                result = lpa;
            }
        }
        return result;
    }
    internal static unsafe NativeLayouts.FloatAllocator* UnwrapPu(NativeLayouts.FloatAllocator* self) {
        return self;
    }
    /// <summary>
    /// Calls the identity UnwrapPu and returns self unchanged.
    /// </summary>
    internal static unsafe NativeLayouts.FloatTag* NormalizeOl(NativeLayouts.FloatTag* self) {
        UnwrapPu((NativeLayouts.FloatAllocator*)self);
        return self;
    }
    /// <summary>
    /// Builds the float vector in place at self. NormalizeOl does nothing, then
    /// ConstructFloatVectorStorage sets up storage at the same address. The tag only selects this
    /// overload.
    /// </summary>
    internal static unsafe NativeLayouts.TupleBase* ConstructPr(NativeLayouts.TupleBase* self, NativeLayouts._Zero_then_variadic_args_t _Tag) {
        NormalizeOl((NativeLayouts.FloatTag*)self);
        ConstructFloatVectorStorage((NativeLayouts.FloatVectorStorage*)self);
        return self;
    }
    /// <summary>
    /// Starts the chain ConstructOo, then ConstructPr, using a default tag.
    /// </summary>
    internal static unsafe NativeLayouts.NativeLayout24_86* ConstructOo(NativeLayouts.NativeLayout24_86* self) {
        NativeLayouts._Zero_then_variadic_args_t tag = default(NativeLayouts._Zero_then_variadic_args_t);
        ConstructPr((NativeLayouts.TupleBase*)self, tag);
        return self;
    }
    /// <summary>
    /// Entry point for building the float container; returns self.
    /// </summary>
    internal static unsafe NativeLayouts.Blob24W* ConstructIi(NativeLayouts.Blob24W* self) {
        ConstructOo((NativeLayouts.NativeLayout24_86*)self);
        return self;
    }
    /// <summary>
    /// Orphans all iterators of the storage. ResetIi calls this before the buffer is freed.
    /// </summary>
    internal static unsafe void ClearOo(NativeLayouts.NativeLayout24_86* self) {
        OrphanAllIterators((NativeLayouts._Container_base0*)GetPvFromOo(self));
    }
    internal static unsafe void NoOpFloatRange(float* _First, float* _Last, NativeLayouts.FloatTag* _Al, NativeLayouts.CopyTag _Tag) {
    }
    /// <summary>
    /// Float elements need no per-element destruction; the CopyTag routes to the empty
    /// NoOpFloatRange.
    /// </summary>
    internal static unsafe void DestroyFloatRange(float* _First, float* _Last, NativeLayouts.FloatTag* _Al) {
        NativeLayouts.CopyTag tag = default(NativeLayouts.CopyTag);
        NoOpFloatRange(_First, _Last, _Al, tag);
    }
    /// <summary>
    /// Runs the empty destroy over [_First, _Last) with self's allocator.
    /// </summary>
    internal static unsafe void AssignFloatRange(NativeLayouts.Blob24W* self, float* _First, float* _Last) {
        DestroyFloatRange(_First, _Last, GetOlFromOo((NativeLayouts.NativeLayout24_86*)self));
    }
    /// <summary>
    /// Frees _Count floats, passing an element size of 4 to FreeBytes.
    /// </summary>
    internal static unsafe void DeallocateFloatBuffer(NativeLayouts.FloatAllocator* self, float* _Ptr, ulong _Count) {
        FreeBytes((void*)_Ptr, _Count, 4ul);
    }
    internal static unsafe void DeallocateFloatBufferOl(NativeLayouts.FloatTag* self, float* _Ptr, ulong _Count) {
        DeallocateFloatBuffer((NativeLayouts.FloatAllocator*)self, _Ptr, _Count);
    }
    internal static unsafe NativeLayouts.FloatTag* CastPrToOl(NativeLayouts.TupleBase* self) {
        NativeLayouts.FloatTag* result = (NativeLayouts.FloatTag*)self;
        return result;
    }
    internal static unsafe NativeLayouts.FloatTag* GetOlFromOo(NativeLayouts.NativeLayout24_86* self) {
        NativeLayouts.FloatTag* result = CastPrToOl((NativeLayouts.TupleBase*)self);
        return result;
    }
    /// <summary>
    /// Reads the storage's first field as float**, which is the begin pointer.
    /// </summary>
    internal static unsafe float** GetFloatPointerPointer(NativeLayouts.NativeLayout24_86* self) {
        float** result = (float**)GetPvFromOo(self);
        return result;
    }
    internal static unsafe NativeLayouts.FloatVectorStorage* CastPrToPv(NativeLayouts.TupleBase* self) {
        NativeLayouts.FloatVectorStorage* result = (NativeLayouts.FloatVectorStorage*)self;
        return result;
    }
    internal static unsafe NativeLayouts.FloatVectorStorage* GetPvFromOo(NativeLayouts.NativeLayout24_86* self) {
        NativeLayouts.FloatVectorStorage* result = CastPrToPv((NativeLayouts.TupleBase*)self);
        return result;
    }
    /// <summary>
    /// Releases the float buffer only when begin is non-null. It orphans iterators, destroys the
    /// elements, frees (end - begin) &gt;&gt; 2 floats, then zeroes begin, last and end. The
    /// container then reads as empty, so a second call does nothing. Example: begin 0x2000 and end
    /// 0x2028 give 40 bytes, so 10 floats are freed.
    /// </summary>
    internal static unsafe void ResetIi(NativeLayouts.Blob24W* self) {
        if (*(long*)GetFloatPointerPointer((NativeLayouts.NativeLayout24_86*)self) != 0L) {
            ClearOo((NativeLayouts.NativeLayout24_86*)self);
            AssignFloatRange(self, *GetFloatPointerPointer((NativeLayouts.NativeLayout24_86*)self), *(float**)GetFloatLastPointer((NativeLayouts.NativeLayout24_86*)self));
            // The count is taken from end rather than last, so the whole allocation is freed, not
            // just the used part.
            DeallocateFloatBufferOl(GetOlFromOo((NativeLayouts.NativeLayout24_86*)self), *GetFloatPointerPointer((NativeLayouts.NativeLayout24_86*)self), (ulong)(*(long*)GetFloatEndPointer((NativeLayouts.NativeLayout24_86*)self) - *(long*)GetFloatPointerPointer((NativeLayouts.NativeLayout24_86*)self) >> 2));
            *(long*)GetFloatPointerPointer((NativeLayouts.NativeLayout24_86*)self) = 0L;
            *(long*)GetFloatLastPointer((NativeLayouts.NativeLayout24_86*)self) = 0L;
            *(long*)GetFloatEndPointer((NativeLayouts.NativeLayout24_86*)self) = 0L;
        }
    }
    /// <summary>
    /// Forwards to ResetIi.
    /// </summary>
    internal static unsafe void ClearIi(NativeLayouts.Blob24W* self) {
        ResetIi(self);
    }
    internal static unsafe NativeLayouts.IntBlockAllocator* UnwrapOj(NativeLayouts.IntBlockAllocator* self) {
        return self;
    }
    /// <summary>
    /// Calls the identity UnwrapOj and returns self unchanged.
    /// </summary>
    internal static unsafe NativeLayouts.IntRangeTag* ConstructLr(NativeLayouts.IntRangeTag* self) {
        UnwrapOj((NativeLayouts.IntBlockAllocator*)self);
        return self;
    }
    /// <summary>
    /// Builds the int container in place. ConstructLr does nothing, then
    /// ConstructContainerBaseStorage sets up storage at the same address.
    /// </summary>
    internal static unsafe NativeLayouts.PairBase* ConstructOh(NativeLayouts.PairBase* self, NativeLayouts._Zero_then_variadic_args_t _Tag) {
        ConstructLr((NativeLayouts.IntRangeTag*)self);
        ConstructContainerBaseStorage((NativeLayouts.ContainerBaseStorage*)self);
        return self;
    }
    /// <summary>
    /// Starts ConstructOh with a default tag.
    /// </summary>
    internal static unsafe NativeLayouts.NativeLayout24_87* ConstructLt(NativeLayouts.NativeLayout24_87* self) {
        NativeLayouts._Zero_then_variadic_args_t tag = default(NativeLayouts._Zero_then_variadic_args_t);
        ConstructOh((NativeLayouts.PairBase*)self, tag);
        return self;
    }
    /// <summary>
    /// Entry point for building the int container; returns self.
    /// </summary>
    internal static unsafe NativeLayouts.Blob24X* ConstructIe(NativeLayouts.Blob24X* self) {
        ConstructLt((NativeLayouts.NativeLayout24_87*)self);
        return self;
    }
    internal static unsafe NativeLayouts.MeshAllocator* UnwrapQx(NativeLayouts.MeshAllocator* self) {
        return self;
    }
    /// <summary>
    /// Calls the identity UnwrapQx and returns self unchanged.
    /// </summary>
    internal static unsafe NativeLayouts.MeshStorageAllocator* ConstructPo(NativeLayouts.MeshStorageAllocator* self) {
        UnwrapQx((NativeLayouts.MeshAllocator*)self);
        return self;
    }
    /// <summary>
    /// Builds the mesh container in place. ConstructPo does nothing, then ConstructMeshStorage sets
    /// up storage at the same address.
    /// </summary>
    internal static unsafe NativeLayouts.ErrorCategory* ConstructPn(NativeLayouts.ErrorCategory* self, NativeLayouts._Zero_then_variadic_args_t _Tag) {
        ConstructPo((NativeLayouts.MeshStorageAllocator*)self);
        ConstructMeshStorage((NativeLayouts.NativeLayout24_133*)self);
        return self;
    }
    /// <summary>
    /// Starts ConstructPn with a default tag.
    /// </summary>
    internal static unsafe NativeLayouts.NativeLayout24_73* ConstructLm(NativeLayouts.NativeLayout24_73* self) {
        NativeLayouts._Zero_then_variadic_args_t tag = default(NativeLayouts._Zero_then_variadic_args_t);
        ConstructPn((NativeLayouts.ErrorCategory*)self, tag);
        return self;
    }
    /// <summary>
    /// Entry point for building the mesh container; returns self.
    /// </summary>
    internal static unsafe NativeLayouts.Blob24J* ConstructIa(NativeLayouts.Blob24J* self) {
        ConstructLm((NativeLayouts.NativeLayout24_73*)self);
        return self;
    }
    /// <summary>
    /// Orphans all iterators of the mesh storage.
    /// </summary>
    internal static unsafe void ClearLm(NativeLayouts.NativeLayout24_73* self) {
        OrphanAllIterators((NativeLayouts._Container_base0*)ToMeshBaseFromList(self));
    }
    /// <summary>
    /// Orphans all iterators of the point storage.
    /// </summary>
    internal static unsafe void ClearLq(NativeLayouts.NativeLayout24_74* self) {
        OrphanAllIterators((NativeLayouts._Container_base0*)ToLongPtrStorageFromList(self));
    }
    /// <summary>
    /// Does nothing with the point range.
    /// </summary>
    internal static unsafe void NoOpDPoint3dRange(RvtExporterFormat.CMainImp.DPoint3d* _First, RvtExporterFormat.CMainImp.DPoint3d* _Last, NativeLayouts.RangeView* _Al, NativeLayouts.CopyTag _Tag) {
    }
    /// <summary>
    /// Supplies a default CopyTag so the empty overload is chosen.
    /// </summary>
    internal static unsafe void DestroyDPoint3dRange(RvtExporterFormat.CMainImp.DPoint3d* _First, RvtExporterFormat.CMainImp.DPoint3d* _Last, NativeLayouts.RangeView* _Al) {
        NativeLayouts.CopyTag tag = default(NativeLayouts.CopyTag);
        NoOpDPoint3dRange(_First, _Last, _Al, tag);
    }
}
