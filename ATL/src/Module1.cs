/*
 * Supplies raw-pointer helpers for a string-keyed binary search tree map, two growable element
 * buffers (one of sbyte and one of char), a range of 32-byte entries, and thin wrappers over Win32
 * profile-file and keyboard calls. In the tree, the container's first pointer-sized field is its
 * head node. The head's parent slot holds the root, and its left and right slots hold the smallest
 * and largest nodes. An iterator is a single node pointer: Begin, End and LowerBound fill it, and
 * IncrementIterator and DecrementIterator walk it in key order. Node blocks of 48 bytes come from
 * AllocateNodes and go back through FreeNode or FreeNodeWithValue. The buffer helpers keep first,
 * last and end pointers, set them in BuyBytes or BuyChars, and reset them to null in
 * TidyByteVector or TidyCharVector.
 */
using System.Runtime.InteropServices;

unsafe partial class Module1
{
    /// <summary>
    /// Releases p through the single-argument delete overload, so it should only receive blocks
    /// obtained from OperatorNew.
    /// </summary>
    internal static void OperatorDelete(void* p)
    {
        delete(p);
    }

    internal static void* OperatorNew(ulong nSize)
    {
        void* h;
        h = @new(nSize);

        return h;
    }

    /// <summary>
    /// Only hands h to mjn; this wrapper frees nothing itself.
    /// </summary>
    internal static void DestroyIniFile(CIniFile* h)
    {
        mjn(h);
    }

    /// <summary>
    /// Passes the ini object and the target string array to mjl unchanged.
    /// </summary>
    internal static void ReadIniKeys(CIniFile* h, CStringArray* strarrkey)
    {
        mjl(h, strarrkey);
    }

    /// <summary>
    /// Yields the address of the value an iterator refers to: IteratorDeref finds it, and the two
    /// identity steps after it return the same address.
    /// </summary>
    internal static NativeLayouts.MapValue* IteratorArrow(NativeLayouts.MapPair* h)
    {
        NativeLayouts.MapValue* n = ValuePointerTo(IteratorDeref(h));
        return n;
    }

    internal static NativeLayouts.MapValue* ValuePointerTo(NativeLayouts.MapValue* _Val)
    {
        NativeLayouts.MapValue* h;
        h = AddressOfValue(_Val);
        return h;
    }

    internal static NativeLayouts.MapValue* IteratorDeref(NativeLayouts.MapPair* h)
    {
        // A map iterator begins with the tree iterator fields, so the cast keeps the address and
        // only changes the type.
        NativeLayouts.MapValue* n = ConstIteratorDeref((NativeLayouts.TreeIterator2*)h);
        return n;
    }

    internal static NativeLayouts.MapValue* ConstIteratorDeref(NativeLayouts.TreeIterator2* h)
    {
        // The iterator's first field is its node pointer, and mkg maps that node to its stored
        // value, the same call NodeValue makes.
        NativeLayouts.MapValue* n = mkg(*(NativeLayouts.NativeLayout48_04**)h);
        return n;
    }

    /// <summary>
    /// mkj writes its result into the caller-owned slot n, which is returned so the call can be
    /// used as an expression.
    /// </summary>
    internal static NativeLayouts.TreeNodeSlot* ContainerFind(NativeLayouts.TreeContainer* h, NativeLayouts.TreeNodeSlot* n, ATL.NativeChar* _Keyval)
    {
        mkj(h, n, _Keyval);
        NativeLayouts.TreeNodeSlot* p = n;
        return p;
    }

    internal static NativeLayouts.MapValue* AddressOfValue(NativeLayouts.MapValue* _Val)
    {
        NativeLayouts.MapValue* h;
        h = _Val;
        return h;
    }

    internal static NativeLayouts.NativeLayout48_04* IteratorNode(NativeLayouts.NativeLayout08_21* h)
    {
        NativeLayouts.NativeLayout48_04* n;
        // Reads the node pointer stored at the start of the iterator.
        n = *(NativeLayouts.NativeLayout48_04**)h;
        return n;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IteratorsEqual(NativeLayouts.TreeIterator2* h, NativeLayouts.TreeIterator2* _Right)
    {
        bool n;
        int @as;
        // Iterators are equal only when they hold the same node pointer; the container is not
        // compared, and the End iterators of two maps differ because each holds its own head node.
        if (*(NativeLayouts.NativeLayout48_04**)h == *(NativeLayouts.NativeLayout48_04**)_Right)
        {
            @as = 1;
        }
        else
        {
            @as = 0;
        }

        n = @as != 0;
        return n;
    }

    internal static NativeLayouts.StringKeyComparer* KeyComparer(NativeLayouts.TreeContainerBase* h)
    {
        // The comparer shares the container's own address, so this yields h itself, retyped.
        NativeLayouts.StringKeyComparer* n = PairFirst((NativeLayouts.StreamPosition*)h);
        return n;
    }

    internal static ATL.NativeChar* KeyOfNode(NativeLayouts.ct* h, NativeLayouts.NativeLayout48_04* _Pnode)
    {
        // The key is read by taking the node's value through mkg and reading the start of that
        // value as the key.
        ATL.NativeChar* n = KeyFromValue(h, NodeValue(_Pnode));
        return n;
    }

    /// <summary>
    /// Fills the caller's iterator n with the first node whose key is not less than _Keyval, or
    /// with the head node when every key is less.
    /// </summary>
    internal static NativeLayouts.MapPair* LowerBound(NativeLayouts.ct* h, NativeLayouts.MapPair* n, ATL.NativeChar* _Keyval)
    {
        InitIterator(n, FindLowerBoundNode(h, _Keyval), ContainerData((NativeLayouts.TreeContainerBase*)h));
        NativeLayouts.MapPair* p = n;
        return p;
    }

    internal static NativeLayouts.MapPair* End(NativeLayouts.ct* h, NativeLayouts.MapPair* n)
    {
        // The end iterator holds the head node itself, whose nil flag is set. IncrementIterator
        // therefore leaves it in place, and DecrementIterator steps from it to the largest node.
        InitIterator(n, *ContainerHeadSlot((NativeLayouts.TreeContainerBase*)h), ContainerData((NativeLayouts.TreeContainerBase*)h));
        NativeLayouts.MapPair* p = n;
        return p;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CompareKeys(NativeLayouts.StringKeyComparer* h, ATL.NativeChar* _Left, ATL.NativeChar* _Right)
    {
        bool n;
        // The comparer h is never read; the order comes from StringLess alone, so every tree
        // reached through CompareWithTree sorts by the same rule.
        n = StringLess(_Left, _Right);
        return n;
    }

    internal static NativeLayouts.StringKeyComparer* PairFirst(NativeLayouts.StreamPosition* h)
    {
        NativeLayouts.StringKeyComparer* n;
        n = (NativeLayouts.StringKeyComparer*)h;
        return n;
    }

    internal static NativeLayouts.MapPair* InitIterator(NativeLayouts.MapPair* h, NativeLayouts.NativeLayout48_04* _Pnode, NativeLayouts.NativeLayout16_38* _Plist)
    {
        InitConstIterator((NativeLayouts.TreeIterator2*)h, _Pnode, _Plist);
        return h;
    }

    internal static NativeLayouts.NativeLayout48_04** ContainerHeadSlot(NativeLayouts.TreeContainerBase* h)
    {
        NativeLayouts.NativeLayout48_04** n;
        // ContainerData returns h itself after identity casts, so the head pointer is read from
        // the container's first pointer-sized field.
        n = (NativeLayouts.NativeLayout48_04**)ContainerData(h);
        return n;
    }

    internal static NativeLayouts.NativeLayout16_38* ContainerData(NativeLayouts.TreeContainerBase* h)
    {
        NativeLayouts.NativeLayout16_38* n;
        n = ArrayIteratorData(PairSecond((NativeLayouts.StreamPosition*)h));
        return n;
    }

    internal static NativeLayouts.MapValue* NodeValue(NativeLayouts.NativeLayout48_04* _Pnode)
    {
        NativeLayouts.MapValue* h;
        // Every value lookup from a node in this file goes through mkg.
        h = mkg(_Pnode);
        return h;
    }

    internal static ATL.NativeChar* KeyFromValue(NativeLayouts.ct* h, NativeLayouts.MapValue* _Val)
    {
        // The ct pointer is not read; only the value pointer determines the key.
        ATL.NativeChar* n = ValueKey(_Val);
        return n;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StringLess(ATL.NativeChar* str1, ATL.NativeChar* str2)
    {
        bool n;
        int @as;
        // True exactly when ume, given str1 and the value umn takes from str2, returns a negative
        // number. The tree search uses this as its strict less-than, so it has to stay a strict
        // ordering or lookups go to the wrong branch.
        if (ume(str1, umn((ATL.AtlStringHandle*)str2)) < 0)
        {
            @as = 1;
        }
        else
        {
            @as = 0;
        }

        n = @as != 0;
        return n;
    }

    internal static NativeLayouts.ArrayIterator* PairSecond(NativeLayouts.StreamPosition* h)
    {
        NativeLayouts.ArrayIterator* n;
        n = (NativeLayouts.ArrayIterator*)h;
        return n;
    }

    internal static NativeLayouts.NativeLayout16_38* ArrayIteratorData(NativeLayouts.ArrayIterator* h)
    {
        NativeLayouts.NativeLayout16_38* n;
        n = (NativeLayouts.NativeLayout16_38*)h;
        return n;
    }

    internal static NativeLayouts.TreeIterator2* InitConstIterator(NativeLayouts.TreeIterator2* h, NativeLayouts.NativeLayout48_04* _Pnode, NativeLayouts.NativeLayout16_38* _Plist)
    {
        InitIteratorBase((NativeLayouts.NativeLayout08_21*)h, _Pnode, _Plist);
        return h;
    }

    internal static NativeLayouts.NativeLayout08_21* InitIteratorBase(NativeLayouts.NativeLayout08_21* h, NativeLayouts.NativeLayout48_04* _Pnode, NativeLayouts.NativeLayout16_38* _Plist)
    {
        *(NativeLayouts.NativeLayout48_04**)h = _Pnode;
        AdoptIterator((NativeLayouts._Iterator_base0*)h, (void*)_Plist);
        return h;
    }

    internal static NativeLayouts.ArgTupleFirst* InitArgTupleFirst(NativeLayouts.ArgTupleFirst* h, ATL.NativeChar* n)
    {
        // The key pointer is forwarded to mlt as is; no string copy is made here.
        mlt(h, ForwardKey(n));
        NativeLayouts.ArgTupleFirst* p = h;
        return p;
    }

    internal static NativeLayouts.ArgTupleSecond* InitArgTupleSecond(NativeLayouts.ArgTupleSecond* h)
    {
        NativeLayouts.ArgTupleSecond* n;
        // ConstructArgTupleSecond writes nothing, so the second tuple carries no data.
        ConstructArgTupleSecond(h);
        n = h;
        return n;
    }

    internal static NativeLayouts.MapPair* EmplaceHint(NativeLayouts.ct* h, NativeLayouts.MapPair* n, NativeLayouts.TreeIterator2 _Where, NativeLayouts.piecewise_construct_t* p, NativeLayouts.ArgTupleFirst* t, NativeLayouts.ArgTupleSecond* v)
    {
        NativeLayouts.NativeLayout48_04* x;
        // mlx must run first: it allocates a node and builds its value from the piecewise
        // arguments. mly then links that node in, using _Where as a position hint, and writes the
        // resulting iterator into n.
        x = mlx((NativeLayouts.TreeContainerBase*)h, ForwardPiecewise(p), ForwardArgFirst(t), ForwardArgSecond(v));
        mly(h, n, _Where, NodeValue(x), x);
        NativeLayouts.MapPair* @as = n;
        return @as;
    }

    /// <summary>
    /// Standard lower-bound descent from the root, keeping in p the last node whose key was not
    /// less than the search key; p starts at the head so an unmatched search returns End's node.
    /// </summary>
    internal static NativeLayouts.NativeLayout48_04* FindLowerBoundNode(NativeLayouts.ct* h, ATL.NativeChar* _Keyval)
    {
        NativeLayouts.NativeLayout48_04* n;
        NativeLayouts.NativeLayout48_04* t;
        NativeLayouts.NativeLayout48_04* p;
        n = *RootSlot(h);
        p = *HeadSlot((NativeLayouts.TreeContainerBase*)h);
        // A nonzero nil flag marks the end of a branch, which ends the descent.
        while (*IsNilOf(n) == 0)
        {
            // When the node's key is less than the search key, the answer lies further right and
            // the candidate p stays unchanged.
            if (CompareWithTree(h, KeyOfNode(h, n), _Keyval))
            {
                n = *RightOf(n);
            }
            else
            {
                // The node's key is not less than the search key, so it becomes the best candidate
                // and the search looks left for a smaller one. Example with keys b, d, f and root
                // d, searching for c: d is not less, so p becomes d and the search goes left to b.
                // b is less, so it goes right, reaches a nil link, and d is returned.
                p = n;
                n = *LeftOf(n);
            }
        }

        t = p;
        return t;
    }

    /// <summary>
    /// The value's address is read as its key, so the key must be the value's first member.
    /// </summary>
    internal static ATL.NativeChar* ValueKey(NativeLayouts.MapValue* _Val)
    {
        ATL.NativeChar* h;
        h = (ATL.NativeChar*)_Val;
        return h;
    }

    internal static NativeLayouts.NativeLayout48_04** HeadSlot(NativeLayouts.TreeContainerBase* h)
    {
        NativeLayouts.NativeLayout48_04** n;
        n = (NativeLayouts.NativeLayout48_04**)HeadData(h);
        return n;
    }

    internal static NativeLayouts.NativeLayout48_04** RightOf(NativeLayouts.NativeLayout48_04* _Pnode)
    {
        NativeLayouts.NativeLayout48_04** h;
        // mlo gives the right-link slot, and RightmostSlot and MaxNode use the same call.
        h = mlo(_Pnode);
        return h;
    }

    internal static NativeLayouts.NativeLayout48_04** LeftOf(NativeLayouts.NativeLayout48_04* _Pnode)
    {
        NativeLayouts.NativeLayout48_04** h;
        h = LeftSlot(_Pnode);
        return h;
    }

    internal static sbyte* IsNilOf(NativeLayouts.NativeLayout48_04* _Pnode)
    {
        sbyte* h;
        // The sbyte flag at this address is nonzero for nil nodes, and every loop in the tree code
        // stops on it.
        h = mlq(_Pnode);
        return h;
    }

    internal static NativeLayouts.NativeLayout48_04** RootSlot(NativeLayouts.ct* h)
    {
        NativeLayouts.NativeLayout48_04** n;
        // The root is reached through the head node's parent slot, which is why the head must be
        // read before any search.
        n = ParentOf(*HeadSlot((NativeLayouts.TreeContainerBase*)h));
        return n;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CompareWithTree(NativeLayouts.ct* h, ATL.NativeChar* _Left, ATL.NativeChar* _Right)
    {
        bool n;
        n = CompareKeys(TreeComparer((NativeLayouts.TreeContainerBase*)h), _Left, _Right);
        return n;
    }

    internal static NativeLayouts.NativeLayout48_04** LeftSlot(NativeLayouts.NativeLayout48_04* _Pnode)
    {
        NativeLayouts.NativeLayout48_04** h;
        // The node's own address serves as its left-link slot, so the left link is the node's
        // first field. LeftOf, MinNode and DecrementIterator all rely on this layout.
        h = (NativeLayouts.NativeLayout48_04**)_Pnode;
        return h;
    }

    internal static NativeLayouts.NativeLayout16_38* HeadData(NativeLayouts.TreeContainerBase* h)
    {
        NativeLayouts.NativeLayout16_38* n;
        // Like ContainerData, this resolves to h itself through identity casts.
        n = ArrayIteratorDataConst(PairSecondConst((NativeLayouts.StreamPosition*)h));
        return n;
    }

    internal static NativeLayouts.StringKeyComparer* TreeComparer(NativeLayouts.TreeContainerBase* h)
    {
        NativeLayouts.StringKeyComparer* n;
        n = PairFirstConst((NativeLayouts.StreamPosition*)h);
        return n;
    }

    internal static NativeLayouts.NativeLayout48_04** ParentOf(NativeLayouts.NativeLayout48_04* _Pnode)
    {
        NativeLayouts.NativeLayout48_04** h;
        // mls gives the parent-link slot; both iterator walks climb through it.
        h = mls(_Pnode);
        return h;
    }

    internal static NativeLayouts.ArrayIterator* PairSecondConst(NativeLayouts.StreamPosition* h)
    {
        NativeLayouts.ArrayIterator* n;
        n = (NativeLayouts.ArrayIterator*)h;
        return n;
    }

    internal static NativeLayouts.StringKeyComparer* PairFirstConst(NativeLayouts.StreamPosition* h)
    {
        NativeLayouts.StringKeyComparer* n;
        n = (NativeLayouts.StringKeyComparer*)h;
        return n;
    }

    internal static NativeLayouts.NativeLayout16_38* ArrayIteratorDataConst(NativeLayouts.ArrayIterator* h)
    {
        NativeLayouts.NativeLayout16_38* n;
        n = (NativeLayouts.NativeLayout16_38*)h;
        return n;
    }

    internal static NativeLayouts.piecewise_construct_t* ForwardPiecewise(NativeLayouts.piecewise_construct_t* _Arg)
    {
        NativeLayouts.piecewise_construct_t* h;
        h = _Arg;
        return h;
    }

    internal static NativeLayouts.ArgTupleFirst* ForwardArgFirst(NativeLayouts.ArgTupleFirst* _Arg)
    {
        NativeLayouts.ArgTupleFirst* h;
        h = _Arg;
        return h;
    }

    internal static NativeLayouts.ArgTupleSecond* ForwardArgSecond(NativeLayouts.ArgTupleSecond* _Arg)
    {
        NativeLayouts.ArgTupleSecond* h;
        h = _Arg;
        return h;
    }

    internal static NativeLayouts.MapPair* ForwardPair(NativeLayouts.MapPair* _Arg)
    {
        NativeLayouts.MapPair* h;
        h = _Arg;
        return h;
    }

    internal static bool* ForwardBool(bool* _Arg)
    {
        bool* h;
        h = _Arg;
        return h;
    }

    internal static NativeLayouts.MapPair* MovePair(NativeLayouts.MapPair* _Arg)
    {
        NativeLayouts.MapPair* h;
        h = _Arg;
        return h;
    }

    internal static NativeLayouts.TreeIterator2* DecrementConstIterator(NativeLayouts.TreeIterator2* h)
    {
        // Moves h to the previous node in key order and returns the same iterator.
        DecrementIterator((NativeLayouts.NativeLayout08_21*)h);
        NativeLayouts.TreeIterator2* n = h;
        return n;
    }

    internal static NativeLayouts.TreeIterator2* IncrementConstIterator(NativeLayouts.TreeIterator2* h)
    {
        // Moves h to the next node in key order and returns the same iterator.
        IncrementIterator((NativeLayouts.NativeLayout08_21*)h);
        NativeLayouts.TreeIterator2* n = h;
        return n;
    }

    internal static NativeLayouts.TreeIterator2* InitConstIterator(NativeLayouts.TreeIterator2* h)
    {
        // This overload leaves the iterator with a null node, which must be set before it is
        // dereferenced or moved.
        InitIteratorBase((NativeLayouts.NativeLayout08_21*)h);
        return h;
    }

    internal static NativeLayouts.TreeAllocatorRef* GetNodeAllocator(NativeLayouts.TreeContainerBase* h)
    {
        NativeLayouts.TreeAllocatorRef* n;
        // The node allocator sits at the container's address too, so the allocator, comparer and
        // head pointer all resolve to h.
        n = AllocatorRefOf(PairSecond((NativeLayouts.StreamPosition*)h));
        return n;
    }

    internal static void FreeNode(NativeLayouts.TreeContainerBase* h, NativeLayouts.NativeLayout48_04* _Pnode)
    {
        // The left, parent and right link slots are passed to DestroySlot before the block is
        // released. The stored value is not torn down here, unlike in FreeNodeWithValue.
        DestroySlot(GetNodeAllocator(h), ForwardNodeSlot(LeftOf(_Pnode)));
        DestroySlot(GetNodeAllocator(h), ForwardNodeSlot(ParentOf(_Pnode)));
        DestroySlot(GetNodeAllocator(h), ForwardNodeSlot(RightOf(_Pnode)));
        // Returns exactly one 48-byte node block.
        DeallocateNode(GetNodeAllocator(h), _Pnode, 0x1);
    }

    internal static sbyte* ColorOf(NativeLayouts.NativeLayout48_04* _Pnode)
    {
        sbyte* h;
        h = mmp(_Pnode);
        return h;
    }

    internal static NativeLayouts.NativeLayout48_04** RightmostSlot(NativeLayouts.ct* h)
    {
        NativeLayouts.NativeLayout48_04** n;
        // The head's right slot holds the largest node, the same place DecrementIterator jumps to
        // from the end position.
        n = RightOf(*HeadSlot((NativeLayouts.TreeContainerBase*)h));
        return n;
    }

    internal static void FreeNodeWithValue(NativeLayouts.ct* h, NativeLayouts.NativeLayout48_04* _Newnode)
    {
        // The value is destroyed while the node memory is still valid, and only then is the block
        // deallocated; swapping these two steps would run the value teardown on freed memory.
        DestroyValue(GetNodeAllocator((NativeLayouts.TreeContainerBase*)h), AddressOfValue(NodeValue(_Newnode)));
        DeallocateNode(GetNodeAllocator((NativeLayouts.TreeContainerBase*)h), _Newnode, 0x1);
    }

    internal static ulong Size(NativeLayouts.ct* h)
    {
        ulong n;
        // The element count is stored as a signed 64-bit field at the address mms gives and is
        // reinterpreted as unsigned here.
        n = (ulong)(*(long*)mms((NativeLayouts.TreeContainerBase*)h));
        return n;
    }

    internal static NativeLayouts.MapPair* Begin(NativeLayouts.ct* h, NativeLayouts.MapPair* n)
    {
        // The head's left slot holds the smallest node, so Begin starts there. If that slot points
        // back to the head, Begin equals End.
        InitIterator(n, *LeftmostSlot(h), ContainerData((NativeLayouts.TreeContainerBase*)h));
        NativeLayouts.MapPair* p = n;
        return p;
    }

    /// <summary>
    /// Three cases for the step back. From the head (end) it moves to the largest node. With a left
    /// subtree it moves to that subtree's largest node through MaxNode. Otherwise it climbs to the
    /// nearest ancestor reached from a right child.
    /// </summary>
    internal static NativeLayouts.NativeLayout08_21* DecrementIterator(NativeLayouts.NativeLayout08_21* h)
    {
        NativeLayouts.NativeLayout48_04* n;
        if (*mlq(*(NativeLayouts.NativeLayout48_04**)h) != 0)
        {
            *(NativeLayouts.NativeLayout48_04**)h = *mlo(*(NativeLayouts.NativeLayout48_04**)h);
        }
        else if (*mlq(*LeftSlot(*(NativeLayouts.NativeLayout48_04**)h)) == 0)
        {
            *(NativeLayouts.NativeLayout48_04**)h = MaxNode(*LeftSlot(*(NativeLayouts.NativeLayout48_04**)h));
        }
        else
        {
            // Climb while the parent is a real node and the current node is its left child; the
            // loop also stops when the parent is the nil head.
            while (true)
            {
                n = *mls(*(NativeLayouts.NativeLayout48_04**)h);
                if ((*mlq(n) != 0))
                {
                    break;
                }

                if ((*(NativeLayouts.NativeLayout48_04**)h != *LeftSlot(n)))
                {
                    break;
                }

                *(NativeLayouts.NativeLayout48_04**)h = n;
            }

            // The final move happens only if the climb ended on a real node. Starting from the
            // smallest node, the climb reaches the root, finds the head as parent, and then steps
            // onto the head, so decrementing Begin yields End.
            if ((*mlq(*(NativeLayouts.NativeLayout48_04**)h) == 0))
            {
                *(NativeLayouts.NativeLayout48_04**)h = n;
            }
        }

        NativeLayouts.NativeLayout08_21* p = h;
        return p;
    }

    /// <summary>
    /// Moves to the next node in key order: the smallest node of the right subtree if there is one,
    /// otherwise the nearest ancestor reached from a left child.
    /// </summary>
    internal static NativeLayouts.NativeLayout08_21* IncrementIterator(NativeLayouts.NativeLayout08_21* h)
    {
        NativeLayouts.NativeLayout48_04* n;
        // On the nil head nothing changes, so incrementing End keeps it at End.
        if (*mlq(*(NativeLayouts.NativeLayout48_04**)h) != 0)
        {
        }
        else if (*mlq(*mlo(*(NativeLayouts.NativeLayout48_04**)h)) == 0)
        {
            *(NativeLayouts.NativeLayout48_04**)h = MinNode(*mlo(*(NativeLayouts.NativeLayout48_04**)h));
        }
        else
        {
            // Climb while the parent is a real node and the current node is its right child. From
            // the largest node the climb reaches the root, whose parent is the head.
            while (true)
            {
                n = *mls(*(NativeLayouts.NativeLayout48_04**)h);
                if ((*mlq(n) != 0))
                {
                    break;
                }

                if ((*(NativeLayouts.NativeLayout48_04**)h != *mlo(n)))
                {
                    break;
                }

                *(NativeLayouts.NativeLayout48_04**)h = n;
            }

            *(NativeLayouts.NativeLayout48_04**)h = n;
        }

        // After the climb the iterator always moves to n, so stepping past the largest node lands
        // on the head, the End position.
        NativeLayouts.NativeLayout08_21* p = h;
        return p;
    }

    internal static NativeLayouts.NativeLayout08_21* InitIteratorBase(NativeLayouts.NativeLayout08_21* h)
    {
        *(NativeLayouts.NativeLayout48_04**)h = null;
        return h;
    }

    internal static NativeLayouts.TreeAllocatorRef* AllocatorRefOf(NativeLayouts.ArrayIterator* h)
    {
        NativeLayouts.TreeAllocatorRef* n;
        n = (NativeLayouts.TreeAllocatorRef*)h;
        return n;
    }

    internal static void DeallocateNode(NativeLayouts.TreeAllocatorRef* h, NativeLayouts.NativeLayout48_04* _Ptr, ulong _Count)
    {
        // Casts the allocator reference and forwards; the count must match the one used at
        // allocation.
        DeallocateNodes((NativeLayouts.NodeAllocator2*)h, _Ptr, _Count);
    }

    internal static NativeLayouts.NativeLayout48_04* AllocateNode(NativeLayouts.TreeAllocatorRef* h, ulong _Count)
    {
        NativeLayouts.NativeLayout48_04* n;
        n = AllocateNodes((NativeLayouts.NodeAllocator2*)h, _Count);
        return n;
    }

    internal static NativeLayouts.NativeLayout48_04** LeftmostSlot(NativeLayouts.ct* h)
    {
        NativeLayouts.NativeLayout48_04** n;
        n = LeftOf(*HeadSlot((NativeLayouts.TreeContainerBase*)h));
        return n;
    }

    /// <summary>
    /// Follows left links until the next one is nil. _Pnode must itself be a real node, which
    /// IncrementIterator ensures by checking the right child first.
    /// </summary>
    internal static NativeLayouts.NativeLayout48_04* MinNode(NativeLayouts.NativeLayout48_04* _Pnode)
    {
        while ((*mlq(*LeftSlot(_Pnode)) == 0))
        {
            _Pnode = *LeftSlot(_Pnode);
        }

        NativeLayouts.NativeLayout48_04* h = _Pnode;
        return h;
    }

    /// <summary>
    /// Mirror of MinNode over right links; DecrementIterator calls it only after checking that the
    /// left child is not nil.
    /// </summary>
    internal static NativeLayouts.NativeLayout48_04* MaxNode(NativeLayouts.NativeLayout48_04* _Pnode)
    {
        while ((*mlq(*mlo(_Pnode)) == 0))
        {
            _Pnode = *mlo(_Pnode);
        }

        NativeLayouts.NativeLayout48_04* h = _Pnode;
        return h;
    }

    internal static NativeLayouts.NativeLayout48_04* AllocateNodes(NativeLayouts.NodeAllocator2* h, ulong _Count)
    {
        NativeLayouts.NativeLayout48_04* n;
        // moi receives the count, an element size of 48 and true. DeallocateNodes passes the same
        // size of 48 to moh, so the two sizes have to stay equal.
        n = (NativeLayouts.NativeLayout48_04*)moi(_Count, 48ul, true);
        return n;
    }

    internal static void DeallocateNodes(NativeLayouts.NodeAllocator2* h, NativeLayouts.NativeLayout48_04* _Ptr, ulong _Count)
    {
        // The allocator h is not read; the size of 48 must match AllocateNodes.
        moh((void*)_Ptr, _Count, 48ul);
    }

    internal static NativeLayouts.ArgTupleSecond* InitArgTupleSecondExact(NativeLayouts.ArgTupleSecond* h, NativeLayouts._Exact_args_t exactArgs)
    {
        return h;
    }

    internal static NativeLayouts.NativeLayout08_56* InitKeyHolder(NativeLayouts.NativeLayout08_56* h, ATL.NativeChar* _Arg)
    {
        *(ATL.NativeChar**)h = ForwardKey(_Arg);
        return h;
    }

    internal static void ConstructValue(NativeLayouts.TreeAllocatorRef* h, NativeLayouts.MapValue* _Ptr, NativeLayouts.piecewise_construct_t* n, NativeLayouts.ArgTupleFirst* p, NativeLayouts.ArgTupleSecond* t)
    {
        ConstructValueWith((NativeLayouts.NodeAllocator2*)h, _Ptr, ForwardPiecewise(n), ForwardArgFirst(p), ForwardArgSecond(t));
    }

    internal static NativeLayouts.MapValue* ForwardValue(NativeLayouts.MapValue* _Arg)
    {
        NativeLayouts.MapValue* h;
        h = _Arg;
        return h;
    }

    internal static NativeLayouts.NativeLayout48_04** ForwardNodeSlot(NativeLayouts.NativeLayout48_04** _Val)
    {
        NativeLayouts.NativeLayout48_04** h;
        h = _Val;
        return h;
    }

    internal static void DestroySlot(NativeLayouts.TreeAllocatorRef* h, NativeLayouts.NativeLayout48_04** _Ptr)
    {
        DestroySlotWith((NativeLayouts.NodeAllocator2*)h, _Ptr);
    }

    internal static void ConstructSlot(NativeLayouts.TreeAllocatorRef* h, NativeLayouts.NativeLayout48_04** _Ptr, NativeLayouts.NativeLayout48_04** n)
    {
        ConstructSlotWith((NativeLayouts.NodeAllocator2*)h, _Ptr, ForwardSlotArg(n));
    }

    internal static void DestroyValue(NativeLayouts.TreeAllocatorRef* h, NativeLayouts.MapValue* _Ptr)
    {
        DestroyValueWith((NativeLayouts.NodeAllocator2*)h, _Ptr);
    }

    internal static NativeLayouts.MapPair* DecrementMapIterator(NativeLayouts.MapPair* h)
    {
        DecrementConstIterator((NativeLayouts.TreeIterator2*)h);
        NativeLayouts.MapPair* n = h;
        return n;
    }

    internal static ulong MaxSize(NativeLayouts.ct* h)
    {
        ulong n;
        NativeLayouts._Nil p = default(NativeLayouts._Nil);
        // The result is the fixed value from NodeMaxSize, reached through two forwarding steps
        // that read neither the allocator nor the _Nil tag.
        n = MaxSizeOf(GetNodeAllocatorConst((NativeLayouts.TreeContainerBase*)h), p);
        return n;
    }

    internal static ulong MaxSizeOf(NativeLayouts.TreeAllocatorRef* h, NativeLayouts._Nil nil)
    {
        ulong n;
        n = AllocatorMaxSize((NativeLayouts.NodeAllocator2*)h);
        return n;
    }

    internal static NativeLayouts.TreeAllocatorRef* GetNodeAllocatorConst(NativeLayouts.TreeContainerBase* h)
    {
        NativeLayouts.TreeAllocatorRef* n;
        n = AllocatorRefOfConst(PairSecondConst((NativeLayouts.StreamPosition*)h));
        return n;
    }

    internal static NativeLayouts.TreeAllocatorRef* AllocatorRefOfConst(NativeLayouts.ArrayIterator* h)
    {
        NativeLayouts.TreeAllocatorRef* n;
        n = (NativeLayouts.TreeAllocatorRef*)h;
        return n;
    }

    internal static ulong AllocatorMaxSize(NativeLayouts.NodeAllocator2* _Al)
    {
        ulong n;
        n = NodeMaxSize(_Al);
        return n;
    }

    internal static ulong NodeMaxSize(NativeLayouts.NodeAllocator2* h)
    {
        ulong n=0;
        // A fixed constant that does not depend on h.
        n = 0x555555555555555UL;
        return n;
    }

    internal static void ConstructValueWith(NativeLayouts.NodeAllocator2* _Al, NativeLayouts.MapValue* _Ptr, NativeLayouts.piecewise_construct_t* h, NativeLayouts.ArgTupleFirst* n, NativeLayouts.ArgTupleSecond* p)
    {
        mnv(_Al, _Ptr, ForwardPiecewise(h), ForwardArgFirst(n), ForwardArgSecond(p));
    }

    internal static NativeLayouts.NativeLayout48_04* PassNode(NativeLayouts.ct* h, NativeLayouts.NativeLayout48_04* _Node, NativeLayouts.MapValue* value)
    {
        NativeLayouts.NativeLayout48_04* n;
        // The value argument is not used; the node passes through unchanged.
        n = _Node;
        return n;
    }

    internal static void DestroySlotWith(NativeLayouts.NodeAllocator2* _Al, NativeLayouts.NativeLayout48_04** _Ptr)
    {
        DestroySlotAt(_Al, _Ptr);
    }

    internal static NativeLayouts.NativeLayout48_04** ForwardSlotArg(NativeLayouts.NativeLayout48_04** _Arg)
    {
        NativeLayouts.NativeLayout48_04** h;
        h = _Arg;
        return h;
    }

    internal static void ConstructSlotWith(NativeLayouts.NodeAllocator2* _Al, NativeLayouts.NativeLayout48_04** _Ptr, NativeLayouts.NativeLayout48_04** h)
    {
        ConstructSlotAt(_Al, _Ptr, ForwardSlotArg(h));
    }

    internal static void DestroyValueWith(NativeLayouts.NodeAllocator2* _Al, NativeLayouts.MapValue* _Ptr)
    {
        DestroyValueAt(_Al, _Ptr);
    }

    /// <summary>
    /// Empty body, so each DestroySlot call in FreeNode does nothing to the link it is given.
    /// </summary>
    internal static void DestroySlotAt(NativeLayouts.NodeAllocator2* h, NativeLayouts.NativeLayout48_04** _Ptr)
    {
    }

    internal static void ConstructSlotAt(NativeLayouts.NodeAllocator2* h, NativeLayouts.NativeLayout48_04** _Ptr, NativeLayouts.NativeLayout48_04** _Val)
    {
        NativeLayouts.NativeLayout48_04** p;

        // @new with a place argument returns _Where itself, so the link is written into the slot
        // at _Ptr without allocating. The null check skips the write when _Ptr is null.
        p = (NativeLayouts.NativeLayout48_04**)@new(8ul, (void*)_Ptr);
        if (p != null)
        {
            *p = *ForwardSlotArg(_Val);
        }
    }

    internal static void DestroyValueAt(NativeLayouts.NodeAllocator2* h, NativeLayouts.MapValue* _Ptr)
    {
        // Flag 0 runs only mob and keeps the memory, because the value lives inside its node
        // block, which DeallocateNode frees.
        DeleteValue(_Ptr, 0u);
    }

    /// <summary>
    /// Bit 0 of flags decides whether the 16-byte block at h is also released with delete after mob
    /// runs; other bits are ignored, and h is returned either way.
    /// </summary>
    internal static void* DeleteValue(NativeLayouts.MapValue* h, uint flags)
    {
        mob(h);
        if ((flags & 0x1) != 0)
        {
            delete((void*)h, 16ul);
        }

        void* n = (void*)h;
        return n;
    }

    internal static NativeLayouts.MapValue* ConstructPairPiecewise(NativeLayouts.MapValue* h, NativeLayouts.piecewise_construct_t piecewise, NativeLayouts.ArgTupleFirst* _Val1, NativeLayouts.ArgTupleSecond* _Val2)
    {
        NativeLayouts.ce n = default(NativeLayouts.ce);
        NativeLayouts.cf p = default(NativeLayouts.cf);
        // mod receives both argument tuples and two default-initialized tag values; the piecewise
        // argument itself is not forwarded.
        mod(h, _Val1, _Val2, p, n);
        return h;
    }

    internal static NativeLayouts.ArgTupleFirst* ForwardTuple(NativeLayouts.ArgTupleFirst* _Arg)
    {
        NativeLayouts.ArgTupleFirst* h;
        h = _Arg;
        return h;
    }

    internal static ATL.NativeChar* TupleGetFirst(NativeLayouts.ArgTupleFirst* _Tuple)
    {
        ATL.NativeChar* h;
        // Reads the key pointer from the tuple's first field, the same slot InitKeyHolder writes.
        h = ForwardKey(*(ATL.NativeChar**)_Tuple);
        return h;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static NativeLayouts.ArgTupleSecond* ConstructArgTupleSecond(NativeLayouts.ArgTupleSecond* h, NativeLayouts.ArgTupleSecond* other)
    {
        return h;
    }

    internal static void delete(void* pointer, void* place)
    {
    }

    /// <summary>
    /// Placement form: allocates nothing, ignores _Size and hands back _Where.
    /// </summary>
    internal static void* @new(ulong _Size, void* _Where)
    {
        void* h;
        h = (void*)_Where;
        return h;
    }

    internal static NativeLayouts.ArgTupleSecond* ConstructArgTupleSecond(NativeLayouts.ArgTupleSecond* h)
    {
        return h;
    }

    /// <summary>
    /// Empty body, so no iterator is ever registered with a container.
    /// </summary>
    internal static void AdoptIterator(NativeLayouts._Iterator_base0* h, void* container)
    {
    }

    internal static ATL.NativeChar* ForwardKey(ATL.NativeChar* _Arg)
    {
        ATL.NativeChar* h;
        h = _Arg;
        return h;
    }

    internal static ATL.NativeChar* StringArrayIndex(CStringArray* h, long nIndex)
    {
        ATL.NativeChar* n = mol(h, nIndex);
        return n;
    }

    internal static ATL.NativeChar* StringArrayGetAt(CStringArray* h, long nIndex)
    {
        ATL.NativeChar* n;
        n = mon(h, nIndex);
        return n;
    }

    internal static uint GetPrivateProfileSection(char* lpAppName, char* lpReturnedString, uint nSize, char* lpFileName)
    {
        uint h;
        // Forwards to the Win32 GetPrivateProfileSectionW call and returns its character count
        // unchanged.
        h = GetPrivateProfileSectionW(lpAppName, lpReturnedString, nSize, lpFileName);
        return h;
    }

    internal static void ClearStringArray(CStringArray* h)
    {
        // umk receives the start index 0 and -1 as its other argument.
        umk(h, 0L, -1L);
    }

    internal static uint GetPrivateProfileSectionNames(char* lpszReturnBuffer, uint nSize, char* lpFileName)
    {
        uint h;
        // Forwards to GetPrivateProfileSectionNamesW and returns its character count unchanged.
        h = GetPrivateProfileSectionNamesW(lpszReturnBuffer, nSize, lpFileName);
        return h;
    }

    internal static uint GetPrivateProfileString(char* lpAppName, char* lpKeyName, char* lpDefault, char* lpReturnedString, uint nSize, char* lpFileName)
    {
        uint h;
        h = GetPrivateProfileStringW(lpAppName, lpKeyName, lpDefault, lpReturnedString, nSize, lpFileName);
        return h;
    }

    internal static void* GetExporterFile(void* pParam)
    {
        void* h;
        // pParam is ignored; the value from qyw is returned as an untyped pointer.
        h = (void*)qyw();
        return h;
    }

    internal static CLib_Global* ConstructLibGlobal(CLib_Global* h)
    {
        // Constructing and destroying CLib_Global here do no work.
        return h;
    }

    internal static void DestroyLibGlobal(CLib_Global* h)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsKeyDown(int vKey)
    {
        bool h;
        // GetAsyncKeyState sets its high bit 0x8000 while the key is held. The low bit, which
        // reports a press since an earlier call, is masked off so only the current state counts.
        if((GetAsyncKeyState(vKey) & 0x8000) != 0)
        {
            h = true;
        }
        else
        {
            h = false;
        }

        return h;
    }

    internal static uint DefaultBufferSize()
    {
        uint h;
        // Always returns 1024.
        h = 0x400;
        return h;
    }

    internal static sbyte* ByteVectorData(NativeLayouts.Blob24U* h)
    {
        sbyte* n;
        // naa is applied to the first-element pointer read from the vector's own address.
        n = naa(*ByteVectorFirstSlot((NativeLayouts.NativeLayout24_84*)h));
        return n;
    }

    internal static sbyte* ByteVectorAt(NativeLayouts.Blob24U* h, ulong _Pos)
    {
        sbyte* n;
        // _Pos counts sbyte elements from the first element, so _Pos 3 addresses the fourth byte.
        n = *ByteVectorFirstSlot((NativeLayouts.NativeLayout24_84*)h) + _Pos;
        return n;
    }

    internal static void DestroyByteVector(NativeLayouts.Blob24U* h)
    {
        TidyByteVector(h);
    }

    internal static NativeLayouts.Blob24U* ConstructByteVector(NativeLayouts.Blob24U* h, ulong _Count, sbyte* _Val)
    {
        // The storage has to be initialized before mre runs, because mre receives the count and
        // the forwarded value and works on those fields.
        InitByteVectorStorage((NativeLayouts.NativeLayout24_84*)h);
        mre(h, _Count, mtx(_Val));
        return h;
    }

    internal static char* CharVectorData(NativeLayouts.Blob24AH* h)
    {
        char* n;
        n = nbk(*CharVectorFirstSlot((NativeLayouts.NativeLayout24_97*)h));
        return n;
    }

    internal static char* CharVectorAt(NativeLayouts.Blob24AH* h, ulong _Pos)
    {
        char* n;
        n = *CharVectorFirstSlot((NativeLayouts.NativeLayout24_97*)h) + _Pos;
        return n;
    }

    internal static void DestroyCharVector(NativeLayouts.Blob24AH* h)
    {
        TidyCharVector(h);
    }

    internal static NativeLayouts.Blob24AH* ConstructCharVector(NativeLayouts.Blob24AH* h, ulong _Count, char* _Val)
    {
        // Same order as ConstructByteVector: initialize the storage, then mri with the count and
        // the forwarded char value.
        InitCharVectorStorage((NativeLayouts.NativeLayout24_97*)h);
        mri(h, _Count, mty(_Val));
        return h;
    }

    internal static void ClearEntries(NativeLayouts.Blob24Y* h)
    {
        // mxk runs first, then mxi over the range from the xbf slot to the xbe slot. Finally the
        // xbe slot is set to the xbf value, so both hold the same pointer and the storage itself
        // is kept.
        mxk((NativeLayouts.NativeLayout24_88*)h);
        mxi(h, *(NativeLayouts.NodeKey**)xbf((NativeLayouts.NativeLayout24_88*)h), *(NativeLayouts.NodeKey**)xbe((NativeLayouts.NativeLayout24_88*)h));
        *(NativeLayouts.NodeKey**)xbe((NativeLayouts.NativeLayout24_88*)h) = *(NativeLayouts.NodeKey**)xbf((NativeLayouts.NativeLayout24_88*)h);
    }

    internal static ulong EntryKeyLength(NativeLayouts.EntryKey* h)
    {
        ulong n;
        // Reads a signed 64-bit length at the address mwx gives.
        n = (ulong)(*(long*)mwx((NativeLayouts.WideStringViewBase*)h));
        return n;
    }

    internal static NativeLayouts.EntryKey* AssignEntryKey(NativeLayouts.EntryKey* h, char* _Ptr)
    {
        NativeLayouts.EntryKey* n;
        n = mwl(h, _Ptr);
        return n;
    }

    internal static ulong NodeKeyLength(NativeLayouts.NodeKey* h)
    {
        ulong n;
        n = (ulong)(*(long*)mxv((NativeLayouts.TreeBase2*)h));
        return n;
    }

    internal static void NodeKeyPopBack(NativeLayouts.NodeKey* h)
    {
        // Passes the length read at xbt minus one to mxu; at length 0 the subtraction gives -1,
        // and the cast turns that into ulong.MaxValue.
        mxu(h, (ulong)(*(long*)xbt((NativeLayouts.TreeBase2*)h) - 1L));
    }

    internal static NativeLayouts.NodeKey* AssignNodeKey(NativeLayouts.NodeKey* h, sbyte* _Ptr)
    {
        NativeLayouts.NodeKey* n;
        n = mxy(h, _Ptr);
        return n;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StringsEqual(char* psz1, ATL.NativeChar* str2)
    {
        bool n;
        int @as;

        // str2 is the first operand to ume and psz1 the second, and only a zero result counts as
        // equal.
        if (ume(str2, psz1) == 0)
        {
            @as = 1;
        }
        else
        {
            @as = 0;
        }

        n = @as != 0;
        return n;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StringsEqual(ATL.NativeChar* str1, ATL.NativeChar* str2)
    {
        bool n;

        n = false;
        // str2 passes through umn before ume, as in StringLess, and the result stays false unless
        // ume returns zero.
        if (ume(str1, umn((ATL.AtlStringHandle*)str2)) == 0)
        {
            n = true;
        }

        return n;
    }

    internal static sbyte** ByteVectorFirstSlot(NativeLayouts.NativeLayout24_84* h)
    {
        sbyte** n;
        // The first-element pointer sits at the vector's own address, through identity casts in
        // ByteVectorValues and MapNodeValues.
        n = (sbyte**)ByteVectorValues(h);
        return n;
    }

    internal static NativeLayouts.NativeLayout24_84* InitByteVectorStorage(NativeLayouts.NativeLayout24_84* h)
    {
        NativeLayouts._Zero_then_variadic_args_t a1 = default(NativeLayouts._Zero_then_variadic_args_t);

        // muc receives the storage and a default tag value.
        muc((NativeLayouts.MapNode*)h, a1);
        return h;
    }

    internal static void TidyByteVector(NativeLayouts.Blob24U* h)
    {
        // A null first pointer means nothing was bought, so an untouched or already tidied vector
        // is left as is.
        if(*ByteVectorFirstSlot((NativeLayouts.NativeLayout24_84*)h) != null)
        {
            OrphanByteVector((NativeLayouts.NativeLayout24_84*)h);
            // Elements in the used range, from first up to the mrv slot, are torn down before the
            // memory is released.
            DestroyBytes(h, *ByteVectorFirstSlot((NativeLayouts.NativeLayout24_84*)h), *(sbyte**)mrv((NativeLayouts.NativeLayout24_84*)h));
            // The length released is the full capacity, the mru slot minus first; a block bought
            // for 16 returns 16 even if only 5 were used.
            mzx(ByteVectorAllocator((NativeLayouts.NativeLayout24_84*)h), *ByteVectorFirstSlot((NativeLayouts.NativeLayout24_84*)h), (ulong)(*(sbyte**)mru((NativeLayouts.NativeLayout24_84*)h) - *ByteVectorFirstSlot((NativeLayouts.NativeLayout24_84*)h)));
            *ByteVectorFirstSlot((NativeLayouts.NativeLayout24_84*)h) = null;
            *(sbyte**)mrv((NativeLayouts.NativeLayout24_84*)h) = null;
            *(sbyte**)mru((NativeLayouts.NativeLayout24_84*)h) = null;
        }
    }

    internal static char** CharVectorFirstSlot(NativeLayouts.NativeLayout24_97* h)
    {
        char** n;
        n = (char**)CharVectorValues(h);
        return n;
    }

    internal static NativeLayouts.NativeLayout24_97* InitCharVectorStorage(NativeLayouts.NativeLayout24_97* h)
    {
        NativeLayouts._Zero_then_variadic_args_t _tmp = default(NativeLayouts._Zero_then_variadic_args_t);
        mud((NativeLayouts.PathEntry*)h, _tmp);
        return h;
    }

    internal static void TidyCharVector(NativeLayouts.Blob24AH* h)
    {
        // Same three steps as TidyByteVector over char elements: orphan, destroy the used range up
        // to the msd slot, and release the capacity up to the msc slot through nbh.
        if(*CharVectorFirstSlot((NativeLayouts.NativeLayout24_97*)h) != null)
        {
            OrphanCharVector((NativeLayouts.NativeLayout24_97*)h);
            DestroyChars(h, *CharVectorFirstSlot((NativeLayouts.NativeLayout24_97*)h), *(char**)msd((NativeLayouts.NativeLayout24_97*)h));
            nbh(CharVectorAllocator((NativeLayouts.NativeLayout24_97*)h), *CharVectorFirstSlot((NativeLayouts.NativeLayout24_97*)h), (ulong)(*(char**)msc((NativeLayouts.NativeLayout24_97*)h) - *CharVectorFirstSlot((NativeLayouts.NativeLayout24_97*)h)));
            *CharVectorFirstSlot((NativeLayouts.NativeLayout24_97*)h) = null;
            *(char**)msd((NativeLayouts.NativeLayout24_97*)h) = null;
            *(char**)msc((NativeLayouts.NativeLayout24_97*)h) = null;
        }
    }

    /// <summary>
    /// Empty body.
    /// </summary>
    internal static void OrphanRange(NativeLayouts.Blob24Y* h, NativeLayouts.NodeKey* first, NativeLayouts.NodeKey* last)
    {
    }

    /// <summary>
    /// Grows only when the unused room is smaller than _Count, and the new size comes from
    /// CalculateGrowth applied to the current size plus _Count.
    /// </summary>
    internal static void ReserveEntries(NativeLayouts.Blob24Y* h, ulong _Count)
    {
        if(EntriesUnusedCapacity(h) < _Count)
        {
            // When fewer slots remain below EntriesMaxSize than requested, msm is called before
            // any growth is attempted.
            if(EntriesMaxSize(h) - EntriesSize(h) < _Count)
            {
                msm(h);
            }

            msn(h, CalculateGrowth(h, EntriesSize(h) + _Count));
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InsideEntries(NativeLayouts.Blob24Y* h, NativeLayouts.NodeKey* _Ptr)
    {
        bool n;
        int @as;
        // True when _Ptr lies in the half-open range from the first element to the msk slot, both
        // passed through mxf; a pointer equal to the msk value counts as outside.
        if((ulong)_Ptr < (ulong)mxf(*(NativeLayouts.NodeKey**)msk((NativeLayouts.NativeLayout24_88*)h)) && (ulong)mxf(*EntriesFirstSlot((NativeLayouts.NativeLayout24_88*)h)) <= (ulong)_Ptr)
        {
            @as = 1;
        }
        else
        {
            @as = 0;
        }

        n = @as != 0;
        return n;
    }

    internal static void AssignWideAllocator(NativeLayouts.WideStringViewBase* h, NativeLayouts.WideStringSpan* _Al)
    {
        // mue receives the allocator slot from xbr and the new allocator.
        mue(xbr(h), _Al);
    }

    internal static sbyte* SignedStringPointer(NativeLayouts.SignedString* h)
    {
        sbyte* n;
        n = SignedStringBaseValue((NativeLayouts.SignedStringBase*)h);
        return n;
    }

    internal static NativeLayouts.WideStringWrapper* EntryKeyIterator(NativeLayouts.EntryKey* h, NativeLayouts.WideStringWrapper* n)
    {
        NativeLayouts.ex* p;
        // p comes from xbz. The character address comes from xbx(p) through WideAllocatorAddress,
        // and p is also passed to InitWideIterator as the owning container.
        p = xbz((NativeLayouts.WideStringViewBase*)h);
        InitWideIterator(n, WideAllocatorAddress(xbr((NativeLayouts.WideStringViewBase*)h), xbx(p)), (NativeLayouts._Container_base0*)p);
        NativeLayouts.WideStringWrapper* t = n;
        return t;
    }

    internal static NativeLayouts.eb* ByteVectorValues(NativeLayouts.NativeLayout24_84* h)
    {
        NativeLayouts.eb* n;
        n = MapNodeValues((NativeLayouts.MapNode*)h);
        return n;
    }

    internal static NativeLayouts.SbyteTag* ByteVectorAllocator(NativeLayouts.NativeLayout24_84* h)
    {
        NativeLayouts.SbyteTag* n;
        n = MapNodeAllocator((NativeLayouts.MapNode*)h);
        return n;
    }

    internal static void OrphanByteVector(NativeLayouts.NativeLayout24_84* h)
    {
        // mxj receives the vector's values part, the vector's own address.
        mxj((NativeLayouts._Container_base0*)ByteVectorValues(h));
    }

    internal static void DestroyBytes(NativeLayouts.Blob24U* h, sbyte* _First, sbyte* _Last)
    {
        // mug tears down the range from _First to _Last using the vector's allocator.
        mug(_First, _Last, ByteVectorAllocator((NativeLayouts.NativeLayout24_84*)h));
    }

    /// <summary>
    /// All three pointers are cleared first, so any storage they held is overwritten without being
    /// freed; call only on empty storage.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BuyBytes(NativeLayouts.Blob24U* h, ulong _Capacity)
    {
        *ByteVectorFirstSlot((NativeLayouts.NativeLayout24_84*)h) = null;
        *(sbyte**)mrv((NativeLayouts.NativeLayout24_84*)h) = null;
        *(sbyte**)mru((NativeLayouts.NativeLayout24_84*)h) = null;
        bool n;

        // A zero capacity leaves all three pointers null and reports false without allocating.
        if(_Capacity == 0)
        {
            n = false;
        }
        else
        {
            // A request above ByteVectorMaxSize goes to mtc instead of allocating, and n is still
            // set to true afterwards.
            if(ByteVectorMaxSize(h) < _Capacity)
            {
                mtc(h);
            }
            else
            {
                *ByteVectorFirstSlot((NativeLayouts.NativeLayout24_84*)h) = myh(ByteVectorAllocator((NativeLayouts.NativeLayout24_84*)h), _Capacity);
                *(sbyte**)mrv((NativeLayouts.NativeLayout24_84*)h) = *ByteVectorFirstSlot((NativeLayouts.NativeLayout24_84*)h);
                *(sbyte**)mru((NativeLayouts.NativeLayout24_84*)h) = *ByteVectorFirstSlot((NativeLayouts.NativeLayout24_84*)h) + _Capacity;
            }
            // After a successful buy the used range is empty (last equals first) and end is first
            // plus _Capacity, e.g. buying 16 gives a capacity of 16 and a size of 0.
            n = true;
        }

        return n;
    }

    internal static NativeLayouts.ee* CharVectorValues(NativeLayouts.NativeLayout24_97* h)
    {
        NativeLayouts.ee* n;
        n = PathEntryValues((NativeLayouts.PathEntry*)h);
        return n;
    }

    internal static NativeLayouts.WideStringSpan* CharVectorAllocator(NativeLayouts.NativeLayout24_97* h)
    {
        NativeLayouts.WideStringSpan* n;
        n = PathEntryAllocator((NativeLayouts.PathEntry*)h);
        return n;
    }

    internal static void OrphanCharVector(NativeLayouts.NativeLayout24_97* h)
    {
        mxj((NativeLayouts._Container_base0*)CharVectorValues(h));
    }

    internal static void DestroyChars(NativeLayouts.Blob24AH* h, char* _First, char* _Last)
    {
        // mui tears down the range from _First to _Last using the vector's allocator.
        mui(_First, _Last, CharVectorAllocator((NativeLayouts.NativeLayout24_97*)h));
    }

    /// <summary>
    /// Same steps as BuyBytes over char elements: mtg handles oversize requests and mws allocates.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BuyChars(NativeLayouts.Blob24AH* h, ulong _Capacity)
    {
        *CharVectorFirstSlot((NativeLayouts.NativeLayout24_97*)h) = null;
        *(char**)msd((NativeLayouts.NativeLayout24_97*)h) = null;
        *(char**)msc((NativeLayouts.NativeLayout24_97*)h) = null;
        bool n;

        if(_Capacity == 0)
        {
            n = false;
        }
        else
        {
            if(CharVectorMaxSize(h) < _Capacity)
            {
                mtg(h);
            }
            else
            {
                *CharVectorFirstSlot((NativeLayouts.NativeLayout24_97*)h) = mws(CharVectorAllocator((NativeLayouts.NativeLayout24_97*)h), _Capacity);
                *(char**)msd((NativeLayouts.NativeLayout24_97*)h) = *CharVectorFirstSlot((NativeLayouts.NativeLayout24_97*)h);
                *(char**)msc((NativeLayouts.NativeLayout24_97*)h) = *CharVectorFirstSlot((NativeLayouts.NativeLayout24_97*)h) + _Capacity;
            }
            n = true;
        }

        return n;
    }

    internal static NativeLayouts.NodeKey** EntriesFirstSlot(NativeLayouts.NativeLayout24_88* h)
    {
        NativeLayouts.NodeKey** n;
        // mtl gives the slot holding the first-entry pointer, which EntriesSize and InsideEntries
        // read.
        n = (NativeLayouts.NodeKey**)mtl(h);
        return n;
    }

    /// <summary>
    /// Grows the value from mtn by half and takes _Count when that is larger. Example: mtn gives 10
    /// and _Count is 12, so the grown size 15 is returned; with _Count 20, 20 is returned.
    /// </summary>
    internal static ulong CalculateGrowth(NativeLayouts.Blob24Y* h, ulong _Count)
    {
        ulong n, t;
        n = mtn(h);
        // If growing by half would pass EntriesMaxSize, the grown size is taken as 0, so the
        // request size wins below.
        if(EntriesMaxSize(h) - n / 2 < n)
        {
            t = 0;
        }
        else
        {
            t = n + n / 2;
        }
        n = t;

        // _Count is the lower bound of the result.
        if (n < _Count)
        {
            n = _Count;
        }
        return n;
    }

    internal static ulong EntriesMaxSize(NativeLayouts.Blob24Y* h)
    {
        ulong n;
        NativeLayouts._Nil p = default(NativeLayouts._Nil);
        n = mti(mtm((NativeLayouts.NativeLayout24_88*)h), p);
        return n;
    }

    internal static ulong EntriesSize(NativeLayouts.Blob24Y* h)
    {
        ulong n;
        // The byte distance from the first slot to the msk slot is shifted right by 5, which
        // treats entries as 32 bytes each: a 96-byte span gives 3.
        n = (ulong)(*(long*)msk((NativeLayouts.NativeLayout24_88*)h) - *(long*)EntriesFirstSlot((NativeLayouts.NativeLayout24_88*)h) >> 5);
        return n;
    }

    internal static ulong EntriesUnusedCapacity(NativeLayouts.Blob24Y* h)
    {
        ulong n;
        // Unused room is the distance from the msk slot to the mtk slot, in 32-byte entries.
        n = (ulong)(*(long*)mtk((NativeLayouts.NativeLayout24_88*)h) - *(long*)msk((NativeLayouts.NativeLayout24_88*)h) >> 5);
        return n;
    }

    internal static NativeLayouts.WideStringWrapper* InitWideIterator(NativeLayouts.WideStringWrapper* h, char* _Parg, NativeLayouts._Container_base0* _Pstring)
    {
        // Forwards to mto with the character pointer and the owning container.
        mto((NativeLayouts.dl*)h, _Parg, _Pstring);
        return h;
    }

    internal static char* WideAllocatorAddress(NativeLayouts.WideStringSpan* h, char* _Val)
    {
        char* n;
        // The allocator h is not read; only mul is applied to _Val.
        n = CharAddress(_Val);
        return n;
    }

    internal static sbyte* SignedStringBaseValue(NativeLayouts.SignedStringBase* h)
    {
        sbyte* n;
        // Reads the pointer stored as the first field.
        n = *(sbyte**)h;
        return n;
    }

    internal static NativeLayouts.SignedString* SignedStringMinus(NativeLayouts.SignedString* h, long _Off)
    {
        NativeLayouts.SignedString* n;
        // Subtracting moves by the negated offset through mtq.
        n = mtq(h, -_Off);
        return n;
    }

    internal static NativeLayouts.SignedString* InitSignedString(NativeLayouts.SignedString* h, sbyte* _Parg, NativeLayouts._Container_base0* _Pstring)
    {
        // Forwards to mtp with the byte pointer and the owning container.
        mtp((NativeLayouts.SignedStringBase*)h, _Parg, _Pstring);
        return h;
    }

    internal static sbyte* ByteAllocatorAddress(NativeLayouts.SbyteTag* h, sbyte* _Val)
    {
        sbyte* n;
        n = ByteAddress(_Val);
        return n;
    }

    internal static sbyte* ByteAddress(sbyte* _Val)
    {
        sbyte* h;
        // Forwards _Val to muk.
        h = muk(_Val);
        return h;
    }

    internal static char* CharAddress(char* _Val)
    {
        char* h;
        h = mul(_Val);
        return h;
    }

    internal static NativeLayouts.eb* MapNodeValues(NativeLayouts.MapNode* h)
    {
        NativeLayouts.eb* n;
        // The values part and the allocator part of a node share the node's own address.
        n = (NativeLayouts.eb*)h;
        return n;
    }

    internal static NativeLayouts.SbyteTag* MapNodeAllocator(NativeLayouts.MapNode* h)
    {
        NativeLayouts.SbyteTag* n;
        n = (NativeLayouts.SbyteTag*)h;
        return n;
    }

    internal static ulong ByteVectorMaxSize(NativeLayouts.Blob24U* h)
    {
        ulong n;
        NativeLayouts._Nil p = default(NativeLayouts._Nil);
        // The limit comes from myc applied to the allocator that xbc gives; the _Nil tag carries
        // no data.
        n = myc(xbc((NativeLayouts.NativeLayout24_84*)h), p);
        return n;
    }

    internal static NativeLayouts.ee* PathEntryValues(NativeLayouts.PathEntry* h)
    {
        NativeLayouts.ee* n;
        // Identity cast, just as for MapNode.
        n = (NativeLayouts.ee*)h;
        return n;
    }

    internal static NativeLayouts.WideStringSpan* PathEntryAllocator(NativeLayouts.PathEntry* h)
    {
        NativeLayouts.WideStringSpan* n;
        n = (NativeLayouts.WideStringSpan*)h;
        return n;
    }

    internal static ulong CharVectorMaxSize(NativeLayouts.Blob24AH* h)
    {
        ulong n;
        NativeLayouts._Nil p = default(NativeLayouts._Nil);
        // The limit comes from mwp applied to the allocator that xbd gives.
        n = mwp(xbd((NativeLayouts.NativeLayout24_97*)h), p);
        return n;
    }
}
