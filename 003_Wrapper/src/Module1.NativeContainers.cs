internal partial class Module1
{
    internal static unsafe partial void delete(void* pointer, uint size);
    /// <summary>
    /// Appends one 8-byte element to a vector whose three 32-bit words hold first, last and end. If
    /// last is below end, fpj builds the element in place at last, last moves forward by 8, and the
    /// old last is returned as the new element's address. If last equals end, the vector is full,
    /// and the vector, that last address and the value go to foy, whose result is returned instead.
    /// </summary>
    internal static unsafe boost.xt* AppendPointerElement(std.xu* vector, boost.xt* value)
    {
        boost.xt** lastSlot;
        int last;
        uint current;
        // The word at offset 4 is the vector's last pointer and the word at offset 8 is its end
        // pointer; comparing them tells whether any unused capacity remains.
        std.xu* lastField = (std.xu*)((nint)vector + 4);
        current = (uint)(*(int*)lastField);
        if ((int)current != *(int*)((nint)vector + 8))
        {
            lastSlot = (boost.xt**)lastField;
            fpj(*(int*)lastSlot, value);
            // Reads last again after fpj has built the element in place, then returns that slot
            // and bumps last by one 8-byte element. For example, with last at B+16 and end at
            // B+40, the new element sits at B+16 and last becomes B+24.
            last = *(int*)lastSlot;
            int result = last;
            *(int*)lastSlot = last + 8;
            return (boost.xt*)result;
        }
        int position = (int)current;
        return foy(vector, position, value);
    }
    /// <summary>
    /// Same append pattern as AppendPointerElement, but for the secondary element type: fpl builds
    /// the element in place when there is room, and foz handles a full vector.
    /// </summary>
    internal static unsafe boost.xs* AppendSecondaryElement(std.xv* vector, boost.xs* value)
    {
        boost.xs** lastSlot;
        int last;
        uint current;
        std.xv* lastField = (std.xv*)((nint)vector + 4);
        current = (uint)(*(int*)lastField);
        if ((int)current != *(int*)((nint)vector + 8))
        {
            lastSlot = (boost.xs**)lastField;
            fpl(*(int*)lastSlot, value);
            last = *(int*)lastSlot;
            int result = last;
            *(int*)lastSlot = last + 8;
            return (boost.xs*)result;
        }
        int position = (int)current;
        return foz(vector, position, value);
    }
    /// <summary>
    /// Frees every node below _Rootnode. A nonzero byte at offset 13 marks a sentinel node, where
    /// the walk stops. Each pass recurses into the child word at offset 8, then moves iteratively
    /// to the child word at offset 0. Recursion depth therefore follows only one side of the tree.
    /// If _Rootnode itself is a sentinel, nothing is freed.
    /// </summary>
    internal static unsafe void DestroyTreeNodes(std.xx* tree, std.xy* _Al, std.xz* _Rootnode)
    {
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                DestroyTreeNodes(tree, _Al, (std.xz*)*(int*)((nint)_Rootnode + 8));
                // The next child is read from the node before FreeTreeNode releases the node's 32
                // bytes; reading it afterwards would touch freed memory.
                std.xz* node = _Rootnode;
                _Rootnode = (std.xz*)*(int*)_Rootnode;
                FreeTreeNode(_Al, node);
            } while (*(sbyte*)((nint)_Rootnode + 13) == 0);
        }
    }
    /// <summary>
    /// Releases all elements and storage of the vector, then resets it to empty. A vector whose
    /// first word is zero is left alone, so after one call any further call does nothing. Each
    /// element is 8 bytes, and its word at offset 4 is passed to die when nonzero.
    /// </summary>
    internal static unsafe void ClearPointerVector(std.xu* vector)
    {
        boost.xt* current;
        uint first, handle;
        boost.xt* last;
        uint begin = (uint)(*(int*)vector);
        if (begin != 0)
        {
            last = (boost.xt*)*(int*)((nint)vector + 4);
            current = (boost.xt*)begin;
            // For an empty but allocated vector (first equal to last), the element loop is skipped
            // and only the buffer is freed.
            if ((nint)current != (nint)last)
            {
                do
                {
                    handle = (uint)(*(int*)((nint)current + 4));
                    if (handle != 0)
                    {
                        die(handle);
                    }
                    current = (boost.xt*)((nint)current + 8);
                } while ((nint)current != (nint)last);
            }
            first = (uint)(*(int*)vector);
            // The freed size is the byte distance from first to end (the whole capacity, not just
            // the used part), rounded down to a multiple of 8. For example, with end minus first
            // equal to 40, ddx receives 40 bytes, which is five elements.
            ddx((void*)first, (uint)((((uint)(*(int*)((nint)vector + 8)) - first) >> 3) << 3));
            *(int*)vector = 0;
            *(int*)((nint)vector + 4) = 0;
            *(int*)((nint)vector + 8) = 0;
        }
    }
    /// <summary>
    /// Same teardown as ClearPointerVector, for the secondary element type: release each element's
    /// nonzero handle word at offset 4, free the full capacity, then zero first, last and end.
    /// </summary>
    internal static unsafe void ClearSecondaryVector(std.xv* vector)
    {
        boost.xs* current;
        uint first, handle;
        boost.xs* last;
        uint begin = (uint)(*(int*)vector);
        if (begin != 0)
        {
            last = (boost.xs*)*(int*)((nint)vector + 4);
            current = (boost.xs*)begin;
            if ((nint)current != (nint)last)
            {
                do
                {
                    handle = (uint)(*(int*)((nint)current + 4));
                    if (handle != 0)
                    {
                        die(handle);
                    }
                    current = (boost.xs*)((nint)current + 8);
                } while ((nint)current != (nint)last);
            }
            first = (uint)(*(int*)vector);
            ddx((void*)first, (uint)((((uint)(*(int*)((nint)vector + 8)) - first) >> 3) << 3));
            *(int*)vector = 0;
            *(int*)((nint)vector + 4) = 0;
            *(int*)((nint)vector + 8) = 0;
        }
    }
    /// <summary>
    /// Builds tree by taking over _Right's contents. The head and size are zeroed, a fresh head is
    /// made through InitTreeHead, and then SwapTreeRoots exchanges heads and sizes. _Right ends up
    /// with the fresh head and a size of 0, so it is still a valid empty tree. The head has to be
    /// created before the swap for that to hold.
    /// </summary>
    internal static unsafe std.xw* InitTreeFromMove(std.xw* tree, std.xw* _Right)
    {
        *(int*)tree = 0;
        *(int*)((nint)tree + 4) = 0;
        InitTreeHead(tree);
        SwapTreeRoots(tree, _Right);
        return tree;
    }
    /// <summary>
    /// Releases one 32-byte tree node. The stored value starts at node offset 16, and its word at
    /// offset 4 (node offset 20) is passed to die when nonzero. Only after that is the node's
    /// memory freed.
    /// </summary>
    internal static unsafe void FreeTreeNode(std.xy* _Al, std.xz* _Ptr)
    {
        uint handle;
        std.yi* value = (std.yi*)((nint)_Ptr + 16);
        handle = (uint)(*(int*)((nint)value + 4));
        if (handle != 0)
        {
            die(handle);
        }
        ddx(_Ptr, 32u);
    }
    /// <summary>
    /// Returns true only when _Bound is a real node (its byte at offset 13 is zero) and the key's
    /// word at offset 4 is not less than the node's word at offset 20, compared as unsigned
    /// numbers. For example, key 5 against node 5 gives true, key 4 against node 5 gives false, and
    /// a sentinel bound always gives false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsKeyWithinBound(std.xw* tree, std.xz* _Bound, boost.fw* _Keyval)
    {
        int result;
        if (*(sbyte*)((nint)_Bound + 13) == 0 && (byte)(((uint)(*(int*)((nint)_Keyval + 4)) < (uint)(*(int*)((nint)_Bound + 20))) ? 1 : 0) == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return (byte)result != 0;
    }
    /// <summary>
    /// Stores the node returned by fpo as the tree's head word at offset 0. InitTreeFromMove and
    /// ZeroInitBuffer call this after zeroing the head and size words.
    /// </summary>
    internal static unsafe void InitTreeHead(std.xw* tree)
    {
        *(int*)tree = (int)fpo((std.xy*)tree);
    }
    /// <summary>
    /// Swaps the head pointer (offset 0) and the element count (offset 4) of two trees. No nodes
    /// are allocated, copied or freed; only ownership of the node chains changes hands.
    /// </summary>
    internal static unsafe void SwapTreeRoots(std.xw* tree, std.xw* _Right)
    {
        uint size;
        std.xz* head = (std.xz*)*(int*)tree;
        *(int*)tree = *(int*)_Right;
        *(int*)_Right = (int)head;
        size = (uint)(*(int*)((nint)tree + 4));
        *(int*)((nint)tree + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)_Right + 4) = (int)size;
    }
    /// <summary>
    /// Frees the 32-byte block whose address is stored at offset 4, when that address is nonzero.
    /// The field itself is not changed by this call.
    /// </summary>
    internal static unsafe void FreeSmallBuffer(std.yh* storage)
    {
        uint block = (uint)(*(int*)((nint)storage + 4));
        if (block != 0)
        {
            ddx((void*)block, 32u);
        }
    }
    /// <summary>
    /// Copies one 32-bit node pointer from value into _Obj.
    /// </summary>
    internal static unsafe void AssignNodePointer(std.xz** _Obj, std.xz** value)
    {
        *(int*)_Obj = *(int*)value;
    }
    /// <summary>
    /// Releases the 32-byte block made by InitHandleStorage, if one was stored at offset 4; the
    /// sizes on both sides must match.
    /// </summary>
    internal static unsafe void FreeBuffer(std.yg* storage)
    {
        uint block = (uint)(*(int*)((nint)storage + 4));
        if (block != 0)
        {
            ddx((void*)block, 32u);
        }
    }
    /// <summary>
    /// Cleans up after a reallocation that did not complete. The guard holds a new buffer at offset
    /// 4, its capacity as an element count at offset 8, and the range of elements already built in
    /// that buffer at offsets 12 and 16. Only that built range has its handles released, and then
    /// the whole buffer is freed. Nothing happens if the buffer word is zero.
    /// </summary>
    internal static unsafe void ReleasePointerGuard(std.xu._Reallocation_guard* guard)
    {
        if (*(int*)((nint)guard + 4) != 0)
        {
            boost.xt* current;
            uint handle;
            boost.xt* last = (boost.xt*)*(int*)((nint)guard + 16);
            current = (boost.xt*)*(int*)((nint)guard + 12);
            if ((nint)current != (nint)last)
            {
                do
                {
                    handle = (uint)(*(int*)((nint)current + 4));
                    if (handle != 0)
                    {
                        die(handle);
                    }
                    current = (boost.xt*)((nint)current + 8);
                } while ((nint)current != (nint)last);
            }
            // The buffer size in bytes is the capacity count times 8; for example, a capacity of 6
            // frees 48 bytes.
            ddx((void*)*(int*)((nint)guard + 4), (uint)(*(int*)((nint)guard + 8) << 3));
        }
    }
    /// <summary>
    /// Same guard cleanup as ReleasePointerGuard, for the secondary element type: release handles
    /// in the built range, then free capacity times 8 bytes.
    /// </summary>
    internal static unsafe void ReleaseSecondaryGuard(std.xv._Reallocation_guard* guard)
    {
        if (*(int*)((nint)guard + 4) != 0)
        {
            boost.xs* current;
            uint handle;
            boost.xs* last = (boost.xs*)*(int*)((nint)guard + 16);
            current = (boost.xs*)*(int*)((nint)guard + 12);
            if ((nint)current != (nint)last)
            {
                do
                {
                    handle = (uint)(*(int*)((nint)current + 4));
                    if (handle != 0)
                    {
                        die(handle);
                    }
                    current = (boost.xs*)((nint)current + 8);
                } while ((nint)current != (nint)last);
            }
            ddx((void*)*(int*)((nint)guard + 4), (uint)(*(int*)((nint)guard + 8) << 3));
        }
    }
    /// <summary>
    /// Replaces the vector's storage with _Newvec. The old elements are released and the old buffer
    /// is freed as in ClearPointerVector. The three words are then set from the new buffer: last =
    /// _Newvec + 8·_Newsize and end = _Newvec + 8·_Newcapacity. For example, size 3 and capacity 5
    /// give last at base+24 and end at base+40. No elements are copied here, so _Newvec must
    /// already hold the _Newsize elements the vector should keep.
    /// </summary>
    internal static unsafe void ReallocPointerVector(std.xu* vector, boost.xt* _Newvec, uint _Newsize, uint _Newcapacity)
    {
        boost.xt* current;
        uint first, handle;
        boost.xt* last;
        uint begin = (uint)(*(int*)vector);
        if (begin != 0)
        {
            last = (boost.xt*)*(int*)((nint)vector + 4);
            current = (boost.xt*)begin;
            if ((nint)current != (nint)last)
            {
                do
                {
                    handle = (uint)(*(int*)((nint)current + 4));
                    if (handle != 0)
                    {
                        die(handle);
                    }
                    current = (boost.xt*)((nint)current + 8);
                } while ((nint)current != (nint)last);
            }
            first = (uint)(*(int*)vector);
            ddx((void*)first, (uint)((((uint)(*(int*)((nint)vector + 8)) - first) >> 3) << 3));
        }
        *(int*)vector = (int)_Newvec;
        *(int*)((nint)vector + 4) = (int)((_Newsize * 8) + (nint)_Newvec);
        *(int*)((nint)vector + 8) = (int)((_Newcapacity * 8) + (nint)_Newvec);
    }
    /// <summary>
    /// Picks a new capacity, as an element count, for a vector that must hold at least _Newsize
    /// elements. It grows the current capacity by half, takes _Newsize if that is larger, and caps
    /// the result at GetMaxPointerCount. For example, capacity 10 gives 15; with _Newsize 12 the
    /// result is 15, and with _Newsize 20 it is 20.
    /// </summary>
    internal static unsafe uint GetPointerGrowCapacity(std.xu* vector, uint _Newsize)
    {
        uint capacity = (uint)(((uint)(*(int*)((nint)vector + 8)) - *(int*)vector) >> 3);
        uint grown, half;
        uint maxCount = GetMaxPointerCount(vector);
        half = capacity >> 1;
        // The test is written as capacity > max − half instead of capacity + half > max so that
        // the sum cannot overflow; when growth would pass the cap, the cap itself is returned.
        if (capacity > maxCount - half)
        {
            return maxCount;
        }
        grown = half + capacity;
        if (grown >= _Newsize)
        {
            return grown;
        }
        else
        {
            return _Newsize;
        }
    }
    /// <summary>
    /// Fixed upper bound on the element count, used by GetPointerGrowCapacity; the vector argument
    /// is not read.
    /// </summary>
    internal static unsafe uint GetMaxPointerCount(std.xu* vector)
    {
        return 536870911u;
    }
    /// <summary>
    /// Secondary-type counterpart of ReallocPointerVector: releases and frees the old storage, then
    /// points first, last and end at _Newvec using 8-byte elements. The caller must already have
    /// moved the kept elements into _Newvec.
    /// </summary>
    internal static unsafe void ReallocSecondaryVector(std.xv* vector, boost.xs* _Newvec, uint _Newsize, uint _Newcapacity)
    {
        boost.xs* current;
        uint first, handle;
        boost.xs* last;
        uint begin = (uint)(*(int*)vector);
        if (begin != 0)
        {
            last = (boost.xs*)*(int*)((nint)vector + 4);
            current = (boost.xs*)begin;
            if ((nint)current != (nint)last)
            {
                do
                {
                    handle = (uint)(*(int*)((nint)current + 4));
                    if (handle != 0)
                    {
                        die(handle);
                    }
                    current = (boost.xs*)((nint)current + 8);
                } while ((nint)current != (nint)last);
            }
            first = (uint)(*(int*)vector);
            ddx((void*)first, (uint)((((uint)(*(int*)((nint)vector + 8)) - first) >> 3) << 3));
        }
        *(int*)vector = (int)_Newvec;
        *(int*)((nint)vector + 4) = (int)((_Newsize * 8) + (nint)_Newvec);
        *(int*)((nint)vector + 8) = (int)((_Newcapacity * 8) + (nint)_Newvec);
    }
    /// <summary>
    /// Same growth rule as GetPointerGrowCapacity: grow by half, use _Newsize if that is larger,
    /// and never exceed GetMaxSecondaryCount.
    /// </summary>
    internal static unsafe uint GetSecondaryGrowCapacity(std.xv* vector, uint _Newsize)
    {
        uint capacity = (uint)(((uint)(*(int*)((nint)vector + 8)) - *(int*)vector) >> 3);
        uint grown, half;
        uint maxCount = GetMaxSecondaryCount(vector);
        half = capacity >> 1;
        if (capacity > maxCount - half)
        {
            return maxCount;
        }
        grown = half + capacity;
        if (grown >= _Newsize)
        {
            return grown;
        }
        else
        {
            return _Newsize;
        }
    }
    internal static unsafe uint GetMaxSecondaryCount(std.xv* vector)
    {
        return 536870911u;
    }
    /// <summary>
    /// Fixed upper bound on the tree's element count; the tree argument is not read.
    /// </summary>
    internal static unsafe uint GetMaxTreeCount(std.xw* tree)
    {
        return 134217727u;
    }
    /// <summary>
    /// Builds one element at the range's last pointer (offset 4) through fqd, then moves last
    /// forward by 8. There is no capacity check, so the caller must make sure the slot exists.
    /// </summary>
    internal static unsafe void PushBackPointer(std.yj* range, boost.xt* value)
    {
        fqd(*(int*)((nint)range + 4), value);
        *(int*)((nint)range + 4) = *(int*)((nint)range + 4) + 8;
    }
    /// <summary>
    /// Secondary-type counterpart of PushBackPointer: fqo builds the element in place at last, and
    /// last moves forward by 8 without any bounds check.
    /// </summary>
    internal static unsafe void PushBackSecondary(std.yk* range, boost.xs* value)
    {
        fqo(*(int*)((nint)range + 4), value);
        *(int*)((nint)range + 4) = *(int*)((nint)range + 4) + 8;
    }
    internal static unsafe void AssignNodeReference(std.xz** _Obj, std.xz** value)
    {
        *(int*)_Obj = *(int*)value;
    }
    /// <summary>
    /// Releases the nonzero handle word at offset 4 of each 8-byte element from the range's first
    /// pointer up to, but not including, its last pointer. The memory is not freed and both
    /// pointers are left as they are.
    /// </summary>
    internal static unsafe void DestroySecondaryRange(std.yk* range)
    {
        boost.xs* current;
        uint handle;
        boost.xs* last = (boost.xs*)*(int*)((nint)range + 4);
        current = (boost.xs*)*(int*)range;
        if ((nint)current != (nint)last)
        {
            do
            {
                handle = (uint)(*(int*)((nint)current + 4));
                if (handle != 0)
                {
                    die(handle);
                }
                current = (boost.xs*)((nint)current + 8);
            } while ((nint)current != (nint)last);
        }
    }
    /// <summary>
    /// Pointer-type counterpart of DestroySecondaryRange: releases each element's handle in the
    /// range but frees no memory.
    /// </summary>
    internal static unsafe void DestroyPointerRange(std.yj* range)
    {
        boost.xt* current;
        uint handle;
        boost.xt* last = (boost.xt*)*(int*)((nint)range + 4);
        current = (boost.xt*)*(int*)range;
        if ((nint)current != (nint)last)
        {
            do
            {
                handle = (uint)(*(int*)((nint)current + 4));
                if (handle != 0)
                {
                    die(handle);
                }
                current = (boost.xt*)((nint)current + 8);
            } while ((nint)current != (nint)last);
        }
    }
    /// <summary>
    /// The field at offset 4 is zeroed before the allocation, so if AllocateRawBlock does not
    /// return, the field still reads zero and FreeBuffer skips it.
    /// </summary>
    internal static unsafe void InitHandleStorage(std.yg* storage)
    {
        *(int*)((nint)storage + 4) = 0;
        *(int*)((nint)storage + 4) = (int)AllocateRawBlock(32u);
    }
    internal static unsafe void delete(void* pointer, void* place, m.__clr_placement_new_t tag)
    {
    }
    /// <summary>
    /// Reinterprets the token as the handle-data layout and frees its GCHandle through
    /// FreeFuncBoolHandle.
    /// </summary>
    internal static unsafe void ReleaseFuncBoolHandleWrapper(CliUtil.NativeToken* handle)
    {
        FreeFuncBoolHandle((NativeTokenData*)handle);
    }
    internal static unsafe void ReleaseActionBoolHandleWrapper(CliUtil.NativeFlag* handle)
    {
        FreeActionBoolHandle((NativeFlagData*)handle);
    }
    internal static unsafe void ReleaseModeChangedHandleWrapper(CliUtil.NativeCounter* handle)
    {
        FreeModeChangedHandle((NativeCounterData*)handle);
    }
    /// <summary>
    /// Frees the GCHandle stored in the first word and zeroes the word. The word must hold a live
    /// handle: converting a zero IntPtr to a GCHandle throws, so a second call on the same data
    /// throws instead of freeing twice.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeModeChangedHandle(NativeCounterData* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Copy assignment for the handle data. It allocates a new GCHandle to the same target object,
    /// so source and target each own a separate handle that must be freed on its own. The old word
    /// in target is overwritten without being freed, so any handle it held must be released first.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeCounterData* AssignModeChangedHandle(NativeCounterData* target, NativeCounterData* source)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)source);
        System.IntPtr copy;
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        // GCHandle.Alloc without a type argument makes a normal handle, which keeps the delegate
        // alive until this copy is freed.
        copy = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(gcHandle.Target);
        *(int*)target = (int)copy.ToPointer();
        return target;
    }
    /// <summary>
    /// Same free-and-zero step as FreeModeChangedHandle, for the Action&lt;bool&gt; handle data.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough, System.Security.SecurityCritical]
    internal static unsafe void FreeActionBoolHandle(NativeFlagData* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Same duplicate-handle copy as AssignModeChangedHandle: the target gets its own new handle to
    /// the source's delegate.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeFlagData* AssignActionBoolHandle(NativeFlagData* target, NativeFlagData* source)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)source);
        System.IntPtr copy;
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        copy = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(gcHandle.Target);
        *(int*)target = (int)copy.ToPointer();
        return target;
    }
    /// <summary>
    /// Same free-and-zero step, for the Func&lt;bool&gt; handle data.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough, System.Security.SecurityCritical]
    internal static unsafe void FreeFuncBoolHandle(NativeTokenData* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Same duplicate-handle copy, for the Func&lt;bool&gt; handle data.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeTokenData* AssignFuncBoolHandle(NativeTokenData* target, NativeTokenData* source)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)source);
        System.IntPtr copy;
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        copy = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(gcHandle.Target);
        *(int*)target = (int)copy.ToPointer();
        return target;
    }
    internal static unsafe void ReleaseIntVector(std.za* vector)
    {
        FreeIntVector(vector);
    }
    /// <summary>
    /// Frees a vector of 4-byte elements and resets it to empty. No per-element cleanup is done,
    /// and the byte size is end minus first rounded down to a multiple of 4. For example, a
    /// distance of 14 frees 12.
    /// </summary>
    internal static unsafe void FreeIntVector(std.za* vector)
    {
        uint first = (uint)(*(int*)vector);
        if (first != 0)
        {
            ddx((void*)first, (uint)((((uint)(*(int*)((nint)vector + 8)) - first) >> 2) << 2));
            *(int*)vector = 0;
            *(int*)((nint)vector + 4) = 0;
            *(int*)((nint)vector + 8) = 0;
        }
    }
    /// <summary>
    /// Call target for a callback whose buffer's first word is a GCHandle to a ModeChangedDelegate.
    /// The delegate is looked up on every call and invoked with mode.
    /// </summary>
    internal static unsafe void InvokeModeChanged(boost.detail.function.function_buffer* function_obj_ptr, CHead.CMeasurementMode mode)
    {
        GetModeChangedDelegate((NativeCounterData*)function_obj_ptr)(mode);
    }
    /// <summary>
    /// Same dispatch for an Action&lt;bool&gt; stored by GCHandle in the buffer; the bool crosses
    /// as a single byte.
    /// </summary>
    internal static unsafe void InvokeActionBool(boost.detail.function.function_buffer* function_obj_ptr, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool value)
    {
        GetActionBoolDelegate((NativeFlagData*)function_obj_ptr)(value);
    }
    /// <summary>
    /// Same dispatch for a Func&lt;bool&gt;; its result is returned as a single byte because of the
    /// U1 marshaling.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool InvokeFuncBool(boost.detail.function.function_buffer* function_obj_ptr)
    {
        return GetFuncBoolDelegate((NativeTokenData*)function_obj_ptr)();
    }
    /// <summary>
    /// Turns the first word back into a GCHandle and casts its target. A target of another type
    /// makes the cast throw InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Wrapper.WHeadChannel.ModeChangedDelegate GetModeChangedDelegate(NativeCounterData* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        return (Wrapper.WHeadChannel.ModeChangedDelegate)gcHandle.Target;
    }
    /// <summary>
    /// Recovers the Action&lt;bool&gt; from the GCHandle in the first word; the target must be of
    /// that exact delegate type.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe System.Action<bool> GetActionBoolDelegate(NativeFlagData* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        return (System.Action<bool>)gcHandle.Target;
    }
    /// <summary>
    /// Recovers the Func&lt;bool&gt; from the GCHandle in the first word.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe System.Func<bool> GetFuncBoolDelegate(NativeTokenData* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        return (System.Func<bool>)gcHandle.Target;
    }
    internal static unsafe void delete(void* pointer, void* place, ag.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void ReleaseAlignedVector(std.ze* vector)
    {
        FreeAlignedVector(vector);
    }
    /// <summary>
    /// Frees a vector of 8-byte elements without any per-element cleanup, then zeroes first, last
    /// and end so that a repeated call does nothing.
    /// </summary>
    internal static unsafe void FreeAlignedVector(std.ze* vector)
    {
        uint first = (uint)(*(int*)vector);
        if (first != 0)
        {
            ddx((void*)first, (uint)((((uint)(*(int*)((nint)vector + 8)) - first) >> 3) << 3));
            *(int*)vector = 0;
            *(int*)((nint)vector + 4) = 0;
            *(int*)((nint)vector + 8) = 0;
        }
    }
    /// <summary>
    /// Forwards the block, reinterpreted as the zh layout, to fsl.
    /// </summary>
    internal static unsafe void ReleaseZgStorage(boost.NativeBlock* block)
    {
        fsl((boost.zh*)block);
    }
    /// <summary>
    /// The buffer's first word is the GCHandle of a WirelessDeviceDetectorCallbacks.StatusUpdateDelegate.
    /// </summary>
    internal static unsafe void InvokeDeviceStatus(boost.detail.function.function_buffer* function_obj_ptr, CBluetoothCommSystem.DeviceDetector.Status status)
    {
        GetStatusUpdateDelegate((eo*)function_obj_ptr)(status);
    }
    /// <summary>
    /// Reads the first word as a GCHandle and casts its target to the status delegate that
    /// InvokeDeviceStatus calls.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe WirelessDeviceDetectorCallbacks.StatusUpdateDelegate GetStatusUpdateDelegate(eo* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        return (WirelessDeviceDetectorCallbacks.StatusUpdateDelegate)gcHandle.Target;
    }
    /// <summary>
    /// Same lookup for the device-detected delegate stored behind the first word.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe WirelessDeviceDetectorCallbacks.DeviceDetectedDelegate GetDeviceDetectedDelegate(ep* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        return (WirelessDeviceDetectorCallbacks.DeviceDetectedDelegate)gcHandle.Target;
    }
    internal static unsafe void delete(void* pointer, void* place, WirelessDeviceDetectorCallbacks.__clr_placement_new_t tag)
    {
    }
    /// <summary>
    /// Reinterprets the wrapper as zx handle data and frees its GCHandle.
    /// </summary>
    internal static unsafe void ReleaseZxHandleWrapper(CliUtil.zp* handle)
    {
        FreeZxHandle((zx*)handle);
    }
    internal static unsafe void ReleaseZvHandleWrapper(CliUtil.zr* handle)
    {
        FreeZvHandle((zv*)handle);
    }
    internal static unsafe void ReleaseZuHandleWrapper(CliUtil.zt* handle)
    {
        FreeZuHandle((zu*)handle);
    }
    /// <summary>
    /// Frees the GCHandle in the first word and zeroes it. A zeroed word makes a second call throw.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeZuHandle(zu* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Gives target a new, separately owned GCHandle to the same object as source. Any handle
    /// target held before is overwritten without being freed.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe zu* AssignZuHandle(zu* target, zu* source)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)source);
        System.IntPtr copy;
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        copy = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(gcHandle.Target);
        *(int*)target = (int)copy.ToPointer();
        return target;
    }
    /// <summary>
    /// Frees and zeroes the zv GCHandle word; the same single-free rule applies.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeZvHandle(zv* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Duplicates the zv handle: both sides keep their own handle to one delegate.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe zv* AssignZvHandle(zv* target, zv* source)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)source);
        System.IntPtr copy;
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        copy = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(gcHandle.Target);
        *(int*)target = (int)copy.ToPointer();
        return target;
    }
    /// <summary>
    /// Frees and zeroes the zx GCHandle word.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough, System.Security.SecurityCritical]
    internal static unsafe void FreeZxHandle(zx* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Duplicates the zx handle into target with a fresh GCHandle.Alloc.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe zx* AssignZxHandle(zx* target, zx* source)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)source);
        System.IntPtr copy;
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        copy = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(gcHandle.Target);
        *(int*)target = (int)copy.ToPointer();
        return target;
    }
    /// <summary>
    /// Zeroes the first two words and builds a fresh head through InitTreeHead, reading the buffer
    /// as a tree layout; the result is an empty tree with size 0.
    /// </summary>
    internal static unsafe std.xr* ZeroInitBuffer(std.xr* buffer)
    {
        *(int*)buffer = 0;
        *(int*)((nint)buffer + 4) = 0;
        InitTreeHead((std.xw*)buffer);
        return buffer;
    }
    /// <summary>
    /// Converts a checked iterator to the unchecked form by copying its container and offset. The
    /// container must be a HeadChannelVectorImpl or the cast throws.
    /// </summary>
    internal static cliext.UncheckedHeadChannelIterator ToContainerIterator(cliext.HeadChannelIterator _Iter)
    {
        cliext.UncheckedHeadChannelIterator result;
        cliext.impl.HeadChannelVectorImpl container = (cliext.impl.HeadChannelVectorImpl)_Iter._Mycont;
        result._Mycont = container;
        result._Myoffset = _Iter._Myoffset;
        return result;
    }
    /// <summary>
    /// Linear search from _First toward _Last for the first channel whose Id equals _Pred.id. The
    /// end test comes first, so _Last is never dereferenced. If no element matches, the returned
    /// iterator equals _Last; for example, with no match among three elements the loop runs three
    /// times and stops at _Last.
    /// </summary>
    internal static cliext.UncheckedHeadChannelIterator FindFirstMatchingIdIterator(cliext.UncheckedHeadChannelIterator _First, cliext.UncheckedHeadChannelIterator _Last, Wrapper.ChannelFilters.HasId _Pred)
    {
        while ((byte)((!_First.equal_to(ref _Last)) ? 1 : 0) != 0 && !(_First.get_ref().Id == _Pred.id))
        {
            _First = cliext.UncheckedHeadChannelIterator.op_Increment(ref _First);
        }
        return _First;
    }
    /// <summary>
    /// Math-channel counterpart of ToContainerIterator; the container must be a
    /// MathChannelVectorImpl.
    /// </summary>
    internal static cliext.MathChannelSearchResult ToContainerIteratorVx(cliext.MathChannelIterator _Iter)
    {
        cliext.MathChannelSearchResult result;
        cliext.impl.MathChannelVectorImpl container = (cliext.impl.MathChannelVectorImpl)_Iter._Mycont;
        result._Mycont = container;
        result._Myoffset = _Iter._Myoffset;
        return result;
    }
    /// <summary>
    /// Same first-match-by-Id search over math channels; returns _Last when nothing matches.
    /// </summary>
    internal static cliext.MathChannelSearchResult FindFirstMatchingIdVx(cliext.MathChannelSearchResult _First, cliext.MathChannelSearchResult _Last, Wrapper.ChannelFilters.HasId _Pred)
    {
        while ((byte)((!_First.equal_to(ref _Last)) ? 1 : 0) != 0 && !(_First.get_ref().Id == _Pred.id))
        {
            _First = cliext.MathChannelSearchResult.op_Increment(ref _First);
        }
        return _First;
    }
    /// <summary>
    /// Stores _Parg as the slot's single word; _Pvector is not used.
    /// </summary>
    internal static unsafe std.zy* AssignParamPointer(std.zy* slot, boost.fw* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)slot = (int)_Parg;
        return slot;
    }
    /// <summary>
    /// When the word at offset 4 is nonzero, passes it to fot together with the word at offset 0;
    /// the storage words are not reset.
    /// </summary>
    internal static unsafe void ReleaseAabStorage(std.aab* storage)
    {
        uint block = (uint)(*(int*)((nint)storage + 4));
        if (block != 0)
        {
            fot((void*)block, *(int*)storage);
        }
    }
    /// <summary>
    /// Dispatches the callback buffer to the channel-selection delegate, found through the GCHandle
    /// in its first word.
    /// </summary>
    internal static unsafe void InvokeChannelSelectionChanged(boost.detail.function.function_buffer* function_obj_ptr)
    {
        GetChannelSelectionDelegate((zu*)function_obj_ptr)();
    }
    /// <summary>
    /// Passes the native channels vector pointer unchanged to the channels-added delegate stored
    /// behind the buffer's GCHandle.
    /// </summary>
    internal static unsafe void InvokeChannelsAdded(boost.detail.function.function_buffer* function_obj_ptr, std.fz* channels)
    {
        GetChannelsAddedDelegate((zx*)function_obj_ptr)(channels);
    }
    /// <summary>
    /// The node holds a tree pointer at offset 0, an allocator at offset 4 and a root at offset 8.
    /// The subtree is destroyed only when the tree pointer is nonzero.
    /// </summary>
    internal static unsafe void FreeNodeTreeAaa(std.xx.aaa* node)
    {
        uint tree = (uint)(*(int*)node);
        if (tree != 0)
        {
            DestroyNodeSubtree((std.xx*)tree, (std.xy*)*(int*)((nint)node + 4), (std.xz*)*(int*)((nint)node + 8));
        }
    }
    /// <summary>
    /// Passes the tree's head node (first word) and the key to fyp and returns its result.
    /// </summary>
    internal static unsafe std.xz* FindTreeRoot(std.xw* tree, std.yi* key)
    {
        int head = *(int*)tree;
        return fyp((std.xy*)tree, (std.xz*)head, key);
    }
    /// <summary>
    /// Same two-way teardown as DestroyTreeNodes: recurse into the child at offset 8, step
    /// iteratively to the child at offset 0, and free each node only after its next child has been
    /// read. It stops at sentinel nodes (byte 13 nonzero).
    /// </summary>
    internal static unsafe void DestroyNodeSubtree(std.xx* tree, std.xy* _Al, std.xz* _Rootnode)
    {
        if (*(sbyte*)((nint)_Rootnode + 13) == 0)
        {
            do
            {
                DestroyNodeSubtree(tree, _Al, (std.xz*)*(int*)((nint)_Rootnode + 8));
                std.xz* node = _Rootnode;
                _Rootnode = (std.xz*)*(int*)_Rootnode;
                FreeTreeNode(_Al, node);
            } while (*(sbyte*)((nint)_Rootnode + 13) == 0);
        }
    }
    /// <summary>
    /// Recovers the selection-changed delegate from the GCHandle in the first word.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Wrapper.WChannelGroup.onChannelSelectionChangedDelegate GetChannelSelectionDelegate(zu* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        return (Wrapper.WChannelGroup.onChannelSelectionChangedDelegate)gcHandle.Target;
    }
    /// <summary>
    /// Recovers the channel-removed delegate from the GCHandle in the first word.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Wrapper.WChannelGroup.onChannelRemovedDelegate GetChannelRemovedDelegate(zv* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        return (Wrapper.WChannelGroup.onChannelRemovedDelegate)gcHandle.Target;
    }
    /// <summary>
    /// Recovers the channels-added delegate from the GCHandle in the first word.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Wrapper.WChannelGroup.onChannelsAddedDelegate GetChannelsAddedDelegate(zx* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        return (Wrapper.WChannelGroup.onChannelsAddedDelegate)gcHandle.Target;
    }
    internal static unsafe void delete(void* pointer, void* place, ac.__clr_placement_new_t tag)
    {
    }
    /// <summary>
    /// The first byte is the engaged flag and the value lives at offset 4. When the flag is set,
    /// dyk assigns over the existing value. Otherwise hzi builds the value first and only then sets
    /// the flag, so a build that does not complete leaves the optional disengaged.
    /// </summary>
    internal static unsafe void AssignOptionalValue(boost.optional_detail.ll* optional, std.bs* val)
    {
        if (*(byte*)optional != 0)
        {
            dyk(optional, val);
        }
        else
        {
            hzi((std.bs*)((nint)optional + 4), val);
            *(sbyte*)optional = 1;
        }
    }
    /// <summary>
    /// Reinterprets the wrapper as aag handle data and frees its GCHandle.
    /// </summary>
    internal static unsafe void ReleaseAafHandleWrapper(CliUtil.aaf* handle)
    {
        FreeAagHandle((aag*)handle);
    }
    /// <summary>
    /// Frees and zeroes the aag GCHandle word; the word must hold a live handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough, System.Security.SecurityCritical]
    internal static unsafe void FreeAagHandle(aag* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Gives target its own new GCHandle to the source's progress delegate.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe aag* AssignAagHandle(aag* target, aag* source)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)source);
        System.IntPtr copy;
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        copy = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(gcHandle.Target);
        *(int*)target = (int)copy.ToPointer();
        return target;
    }
    /// <summary>
    /// Invokes the log-reader progress delegate with progress and returns its bool result as one
    /// byte.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool InvokeLogReaderProgress(boost.detail.function.function_buffer* function_obj_ptr, int progress)
    {
        return GetLogReaderProgressDelegate((aag*)function_obj_ptr)(progress);
    }
    /// <summary>
    /// Recovers the progress delegate from the GCHandle in the first word.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Wrapper.WLogChannelGroup.onLogReaderProgressDelegate GetLogReaderProgressDelegate(aag* handle)
    {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        return (Wrapper.WLogChannelGroup.onLogReaderProgressDelegate)gcHandle.Target;
    }
    internal static unsafe void delete(void* pointer, void* place, j.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void ReleaseFzVector(std.fz* vector)
    {
        FreeFzVector(vector);
    }
    /// <summary>
    /// Stores _Parg as the slot's only word; _Pvector is ignored.
    /// </summary>
    internal static unsafe std.aaj* AssignFormattedSettingPointer(std.aaj* slot, CalculationSettings.FormattedSetting* _Parg, std._Container_base0* _Pvector)
    {
        *(int*)slot = (int)_Parg;
        return slot;
    }
    /// <summary>
    /// Tears down an fz vector of 8-byte boost.fw elements: die is called on each nonzero handle
    /// word at offset 4, the full capacity (end minus first, rounded down to a multiple of 8) is
    /// freed, and first, last and end are zeroed.
    /// </summary>
    internal static unsafe void FreeFzVector(std.fz* vector)
    {
        boost.fw* current;
        uint first, handle;
        boost.fw* last;
        uint begin = (uint)(*(int*)vector);
        if (begin != 0)
        {
            last = (boost.fw*)*(int*)((nint)vector + 4);
            current = (boost.fw*)begin;
            if ((nint)current != (nint)last)
            {
                do
                {
                    handle = (uint)(*(int*)((nint)current + 4));
                    if (handle != 0)
                    {
                        die(handle);
                    }
                    current = (boost.fw*)((nint)current + 8);
                } while ((nint)current != (nint)last);
            }
            first = (uint)(*(int*)vector);
            ddx((void*)first, (uint)((((uint)(*(int*)((nint)vector + 8)) - first) >> 3) << 3));
            *(int*)vector = 0;
            *(int*)((nint)vector + 4) = 0;
            *(int*)((nint)vector + 8) = 0;
        }
    }
    /// <summary>
    /// Always returns 7 regardless of rng.
    /// </summary>
    internal static unsafe uint GetRngFixedCount(a.aal* rng)
    {
        return 7u;
    }
    /// <summary>
    /// Passes the word at offset 4 to die when it is nonzero; the same pattern repeats for each
    /// buffer type below.
    /// </summary>
    internal static unsafe void FreeAatBuffer(boost.aat* pointer)
    {
        uint counter = (uint)(*(int*)((nint)pointer + 4));
        if (counter != 0)
        {
            die(counter);
        }
    }
    internal static unsafe void FreeAauBuffer(boost.aau* pointer)
    {
        uint counter = (uint)(*(int*)((nint)pointer + 4));
        if (counter != 0)
        {
            die(counter);
        }
    }
    internal static unsafe void FreeAavBuffer(boost.aav* pointer)
    {
        uint counter = (uint)(*(int*)((nint)pointer + 4));
        if (counter != 0)
        {
            die(counter);
        }
    }
    /// <summary>
    /// Searches the OperationEntry span that starts at rng and ends 112 bytes later, using git with
    /// pred.
    /// </summary>
    internal static unsafe Wrapper.aj.OperationEntry* FindOperationEntry(a.aaw* rng, Wrapper.aj.ak.__l2.aam pred)
    {
        return git((Wrapper.aj.OperationEntry*)rng, (Wrapper.aj.OperationEntry*)((nint)rng + 112), pred);
    }
    /// <summary>
    /// Sets first, last and end to zero, which is the state that FreeFzVector and AppendFwElement
    /// treat as empty.
    /// </summary>
    internal static unsafe std.fz* InitEmptyFzVector(std.fz* vector)
    {
        *(int*)vector = 0;
        *(int*)((nint)vector + 4) = 0;
        *(int*)((nint)vector + 8) = 0;
        return vector;
    }
    internal static unsafe void FreeAaxBuffer(boost.aax* pointer)
    {
        uint counter = (uint)(*(int*)((nint)pointer + 4));
        if (counter != 0)
        {
            die(counter);
        }
    }
    internal static unsafe void FreeAayBuffer(boost.aay* pointer)
    {
        uint counter = (uint)(*(int*)((nint)pointer + 4));
        if (counter != 0)
        {
            die(counter);
        }
    }
    internal static unsafe void FreeAazBuffer(boost.aaz* pointer)
    {
        uint counter = (uint)(*(int*)((nint)pointer + 4));
        if (counter != 0)
        {
            die(counter);
        }
    }
    internal static unsafe void FreeAbaBuffer(boost.aba* pointer)
    {
        uint counter = (uint)(*(int*)((nint)pointer + 4));
        if (counter != 0)
        {
            die(counter);
        }
    }
    /// <summary>
    /// Appends one boost.fw element. With spare capacity, gjl builds it in place at last, last
    /// moves forward by 8, and the slot's address is returned. When last equals end, the vector,
    /// last and value are handed to giy instead.
    /// </summary>
    internal static unsafe boost.fw* AppendFwElement(std.fz* vector, boost.fw* value)
    {
        boost.fw** lastSlot;
        int last;
        uint current;
        std.fz* lastField = (std.fz*)((nint)vector + 4);
        current = (uint)(*(int*)lastField);
        if ((int)current != *(int*)((nint)vector + 8))
        {
            lastSlot = (boost.fw**)lastField;
            gjl(*(int*)lastSlot, value);
            last = *(int*)lastSlot;
            int result = last;
            *(int*)lastSlot = last + 8;
            return (boost.fw*)result;
        }
        int position = (int)current;
        return giy(vector, position, value);
    }
    internal static unsafe void SetFormulaOperationPointers(boost.aav* ppx, CFormulaMathOperation* p)
    {
    }
    internal static unsafe void SetAddOperationPointers(boost.aax* ppx, CAddMathOperation* p)
    {
    }
    internal static unsafe void SetSubtractOperationPointers(boost.aay* ppx, CSubtractMathOperation* p)
    {
    }
    internal static unsafe void SetMultiplyOperationPointers(boost.aaz* ppx, CMultiplyMathOperation* p)
    {
    }
    internal static unsafe void SetDivideOperationPointers(boost.aba* ppx, CDivideMathOperation* p)
    {
    }
    internal static unsafe void ReleaseFormulaOperation(CFormulaMathOperation* operation)
    {
    }
}
