/*
 * Provides static helpers that work on native objects through raw 32-bit pointer offsets rather
 * than field names. Wide and narrow strings keep their length at offset 16 and their capacity at
 * offset 20, and small capacities hold their characters inline. Vectors are three pointers (first,
 * last, capacity end) over 52-byte NetworkInfo, 4-byte int, 120-byte FormatItem or 8-byte
 * HandleHolder elements. Callback roots store a GCHandle in their first field: native function
 * buffers fetch the delegate through it and invoke it, clone it into a new handle, and free it.
 * Memory comes from AllocateRawBlock, which sends blocks of 4096 bytes or more through
 * AllocateAlignedBlock.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Newtonsoft.Json.Serialization;
using NetworkInfo = CEthernetCommSystem.NetworkDetector.NetworkInfo;
using HandleHolder = boost.HandleHolder;
using LocaleHolder = boost.algorithm.detail.LocaleHolder;

internal partial class Module1
{
    /// <summary>
    /// Copies a native wide string into a managed string.
    /// </summary>
    internal static unsafe string ReadStdString(std.WideString* source)
    {
        // The length is read from offset 16, and ddk supplies the first character; a length of 5
        // yields a 5-character managed string, and no terminator is read.
        uint num = (uint)(*(int*)((int)source + 16));
        char* Ptr = ddk((std.WideStringValue*)source);
        // Lengths above int.MaxValue would turn negative when cast to int for the string
        // constructor, so they are rejected here.
        if (num > 2147483647U)
        {
            throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }
        // Copies exactly num characters from Ptr, so any embedded zero characters are kept.
        return new string(Ptr, 0, (int)num);
    }

    /// <summary>
    /// Event Delegate invoked on an error in deserializing JSON string
    /// </summary>
    internal static void MarkErrorHandled(object sender, ErrorEventArgs e)
    {
        // With Handled set, Json.NET records the error and carries on with deserialization instead
        // of throwing.
        e.ErrorContext.Handled = true;
    }

    /// <summary>
    /// Releases the native buffer held by the handle.
    /// </summary>
    internal static unsafe void FreeNativeHandle(msclr.interop.details.CharBuffer* obj0)
    {
        // Only the first 32-bit field of the buffer is passed on to hbj.
        hbj(*(int*)obj0);
    }

    /// <summary>
    /// Frees a heap buffer if one is used and resets the string to its empty small buffer.
    /// </summary>
    internal static unsafe void ResetStringToSmallBuffer(std.WideString* _Str)
    {
        // The capacity is at offset 20. A capacity of 7 or less means the characters sit inline at
        // offset 0, and only a larger capacity means offset 0 holds a heap pointer.
        uint _SizeOfStr = (UInt32)(*(int*)((int)_Str + 20));

        if (_SizeOfStr > 0x7u)
        {
            // Frees (capacity + 1) * 2 bytes, one wide character more than the capacity; a
            // capacity of 15 frees 32 bytes.
            ddx((void*)(*(int*)_Str), _SizeOfStr * 2U + 2U);
        }
        *(int*)((int)_Str + 16) = 0;
        *(int*)((int)_Str + 20) = 0x7;
        *(short*)_Str = 0;
    }

    internal static unsafe void NoOpBxtyDestroy(std.WideStringValue._Bxty* self)
    {
    }

    internal static unsafe void NoOpDyDestroy(std.WideStringPair* self)
    {
    }

    /// <summary>
    /// Fixed upper bound on the wide string length (2147483646), whatever the string holds.
    /// </summary>
    internal static unsafe uint GetStringMaxSize(std.WideString* self)
    {
        return 0x7FFFFFFEU;
    }

    /// <summary>
    /// Adds one character to the capacity for the allocation, matching the (capacity + 1) * 2 bytes
    /// that ResetStringToSmallBuffer frees. A requested capacity of 15 allocates 16 chars, or 32
    /// bytes. The value is then put back, so the caller sees its capacity unchanged.
    /// </summary>
    internal static unsafe Char* AllocateGrowthChars(std.WideCharAllocator* _Al, uint* _Capacity)
    {
        *(int*)_Capacity = *(int*)_Capacity + 1;
        uint _SizeOfStr = (uint)(*(int*)_Capacity);
        // The count goes through ddt when it exceeds 0x7FFFFFFF, before it is shifted to a byte
        // size.
        if (_SizeOfStr > 0x7FFFFFFFU)
        {
            ddt();
        }
        Char* buffer = (Char*)AllocateRawBlock(_SizeOfStr << 1);
        *(int*)_Capacity = *(int*)_Capacity + -1;
        return buffer;
    }

    /// <summary>
    /// Copies the 32-bit pointer value stored at source into _Obj.
    /// </summary>
    internal static unsafe void AssignCharPointer(Char** _Obj, Char** source)
    {
        *(int*)_Obj = *(int*)source;
    }

    /// <summary>
    /// Allocates a block aligned to 32 bytes and stores the raw pointer just before it.
    /// </summary>
    internal static unsafe void* AllocateAlignedBlock(uint _Bytes)
    {
        // The 35 extra bytes are 31 for rounding up to a 32-byte boundary plus 4 for the stored
        // raw pointer. The aligned result is at least raw + 4 and at most raw + 35, so the block
        // always fits.
        uint size = (_Bytes) + 35U;
        // If _Bytes + 35 wraps past uint.MaxValue, the sum is not larger than _Bytes, and ddt is
        // called.
        if (size <= _Bytes)
        {
            ddt();
        }
        uint raw = (uint)@new(size);
        if (raw == 0U)
        {
            // A zero result from new is passed to _invoke_watson instead of being aligned.
            _invoke_watson(null, null, null, 0U, 0U);
        }
        // Example: raw 0x1000 plus 35 is 0x1023, which masks down to 0x1020; the raw pointer is
        // then stored at 0x101C.
        void* result = (void*)(raw + 35U & 0xFFFFFFE0U);
        *(int*)((int)result - 4) = (Int32)raw;
        return result;
    }

    internal static unsafe void* AllocateRawBlock(uint _Bytes)
    {
        // A zero-byte request returns null with no allocation, which is how zero-capacity vectors
        // keep null pointers.
        if (_Bytes == 0U)
        {
            return null;
        }
        // Blocks of 4096 bytes or more are aligned, so they carry their raw pointer in the four
        // bytes just before the returned address.
        if (_Bytes >= 4096U)
        {
            return AllocateAlignedBlock(_Bytes);
        }
        return (void*)@new(_Bytes);
    }

    /// <summary>
    /// Destructor for GCHandle.
    /// </summary>
    internal static unsafe void FreeGcHandleEl(CliUtil.DeviceCallbackHandle* self)
    {
        FreeGcHandleEp((DeviceCallbackRoot*)self);
    }

    /// <summary>
    /// Destructor for GCHandle.
    /// </summary>
    internal static unsafe void FreeGcHandleEm(CliUtil.StatusCallbackHandle* self)
    {
        FreeGcHandle((StatusCallbackRoot*)self);
    }

    /// <summary>
    /// Free the handle to the gc
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeGcHandle(StatusCallbackRoot* self)
    {
        // The first field holds the GCHandle as a 32-bit value. After Free it is zeroed, so the
        // root no longer refers to the released handle.
        IntPtr intPtr = new IntPtr(*(int*)self);
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(int*)self = 0;
        return;
    }

    /// <summary>
    /// Free the handle to the gc
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeGcHandleEp(DeviceCallbackRoot* self)
    {
        IntPtr intPtr = new IntPtr(*(int*)self);
        GCHandle gCHandle = (GCHandle)intPtr;
        gCHandle.Free();
        *(int*)self = 0;
        return;
    }

    internal static unsafe void DestroyFunctionEq(boost.CallbackFunction* self)
    {
        dej((boost.CallbackFunctionBase*)self);
    }

    /// <summary>
    /// Dereference and create a GCHandle
    /// </summary>
    [SpecialName]
    internal static unsafe StatusCallbackRoot* CloneGcHandle(StatusCallbackRoot* self, StatusCallbackRoot* other)
    {
        // Allocates a new normal handle to the same target instead of copying the handle value.
        // The result is that self and other each own a separate handle, and each must be freed on
        // its own.
        IntPtr intPtr = new IntPtr(*(int*)other);
        GCHandle gCHandle = (GCHandle)intPtr;
        IntPtr intPtr2 = (IntPtr)GCHandle.Alloc(gCHandle.Target);
        *(int*)self = (int)intPtr2.ToPointer();
        return self;
    }

    /// <summary>
    /// Dereference and create a GCHandle
    /// </summary>
    [SpecialName]
    internal static unsafe DeviceCallbackRoot* CloneGcHandleEp(DeviceCallbackRoot* self, DeviceCallbackRoot* other)
    {
        IntPtr intPtr = new IntPtr(*(int*)other);
        GCHandle gCHandle = (GCHandle)intPtr;
        IntPtr intPtr2 = (IntPtr)GCHandle.Alloc(gCHandle.Target);
        *(int*)self = (int)intPtr2.ToPointer();
        return self;
    }

    /// <summary>
    /// Invoke a function_buffer and pass a Status argument
    /// </summary>
    internal static unsafe void InvokeBgxStatusCallback(boost.detail.function.function_buffer* function_obj_ptr, CBgxCommSystem.DeviceDetector.Status msg)
    {
        // The native function buffer is treated as a StatusCallbackRoot, so the status message
        // reaches the managed delegate whose GCHandle sits in its first field.
        GetBgxStatusDelegate((StatusCallbackRoot*)function_obj_ptr).Invoke(msg);
    }

    /// <summary>
    /// Invoke a Void(WirelessDeviceInfo*)
    /// </summary>
    internal static unsafe void InvokeWirelessDeviceCallback(boost.detail.function.function_buffer* function_obj_ptr, WirelessDeviceInfo* device)
    {
        // Same path as the status callback, but it forwards the device pointer to the
        // device-detected delegate.
        GetWirelessDeviceDelegate((DeviceCallbackRoot*)function_obj_ptr).Invoke(device);
    }

    /// <summary>
    /// Returns the StatusUpdateDelegate held by the handle
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe BgxDeviceDetectorCallbacks.StatusUpdateDelegate GetBgxStatusDelegate(StatusCallbackRoot* self)
    {
        IntPtr intPtr = new IntPtr(*(int*)self);
        GCHandle gCHandle = (GCHandle)intPtr;
        // The cast throws InvalidCastException if the handle targets a different delegate type.
        return (BgxDeviceDetectorCallbacks.StatusUpdateDelegate)gCHandle.Target;
    }

    /// <summary>
    /// Returns the DeviceDetectedDelegate held by the handle
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe BgxDeviceDetectorCallbacks.DeviceDetectedDelegate GetWirelessDeviceDelegate(DeviceCallbackRoot* self)
    {
        IntPtr intPtr = new IntPtr(*(int*)self);
        GCHandle gCHandle = (GCHandle)intPtr;
        return (BgxDeviceDetectorCallbacks.DeviceDetectedDelegate)gCHandle.Target;
    }

    /// <summary>
    /// Placement New Delete
    /// </summary>
    internal static unsafe void delete(void* memory, void* placement, BgxDeviceDetectorCallbacks.__clr_placement_new_t tag)
    {
        // Placement delete does nothing, because placement new did not allocate the memory.
        return;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="_Right">Vector to copy</param>
    /// <returns>Returns the constructed vector</returns>
    [SpecialName]
    internal static unsafe std.NetworkInfoVector* CopyNetworkInfoRange(std.NetworkInfoVector* self, std.NetworkInfoVector* _Right)
    {
        *(int*)self = 0;
        *(int*)((int)self + 4) = 0;
        *(int*)((int)self + 8) = 0;
        std.NetworkInfoVector* last = (std.NetworkInfoVector*)((int)_Right + 4);
        // Passes the element count as the byte distance divided by 52; a 104-byte source span
        // gives 2 elements.
        dfe(self, (UInt32)((*(int*)last - *(int*)_Right) / 52), (NetworkInfo**)_Right, (NetworkInfo**)last);
        return self;
    }

    internal static unsafe void DisposeFe(boost.StatusFunction* self)
    {
        dfh((boost.StatusFunctionBase*)self);
    }

    internal static unsafe void DisposeFf(boost.DeviceFunction* self)
    {
        dfi((boost.DeviceFunctionBase*)self);
    }

    /// <summary>
    /// Destroys the NetworkInfo elements and frees the storage.
    /// </summary>
    internal static unsafe void DestroyNetworkInfos(std.NetworkInfoVector* self)
    {
        // A null first pointer means nothing was ever allocated, and the whole method does
        // nothing.
        uint first = (uint)(*(int*)self);
        if (first != 0U)
        {
            NetworkInfo* last = (NetworkInfo*)(*(int*)((int)self + 4));
            NetworkInfo* ptr = (NetworkInfo*)first;
            if (ptr != last)
            {
                do
                {
                    // Each 52-byte element from first up to last is handed to dfv in order.
                    dfv(ptr);
                    ptr = (NetworkInfo*)((int)ptr + 52);
                } while (ptr != last);
            }
            uint start = (uint)(*(int*)self);
            // The freed size is the distance from start to the capacity end, rounded down to a
            // multiple of 52; an end 520 bytes past start frees 520 bytes for 10 elements.
            ddx((void*)start, (uint)((*(int*)((int)self + 8) - (Int32)start) / 52 * 52));
            *(int*)self = 0;
            *(int*)((int)self + 4) = 0;
            *(int*)((int)self + 8) = 0;
        }
    }

    internal static unsafe void ReleaseNetworkInfoVector(std.NetworkInfoVectorOwner* self)
    {
        // The owner's first field points to the vector. Only the vector's elements and storage are
        // released here, through DestroyNetworkInfos.
        uint ptr = (uint)(*(int*)self);
        if (ptr != 0U)
        {
            DestroyNetworkInfos((std.NetworkInfoVector*)ptr);
        }
    }

    /// <summary>
    /// Constructs an element at the end and advances the end pointer
    /// </summary>
    internal static unsafe void AppendNetworkInfo(std.NetworkInfoBuffer* self, NetworkInfo* item)
    {
        // dfz builds the new element at the current last pointer, and last then moves by one
        // 52-byte element. The caller must ensure that last is below the capacity end.
        dfz((NetworkInfo*)(*(int*)((int)self + 4)), item);
        *(int*)((int)self + 4) = *(int*)((int)self + 4) + 52;
        return;
    }

    /// <summary>
    /// Destroys every element of the range
    /// </summary>
    internal static unsafe void DestroyNetworkInfoRange(std.NetworkInfoBuffer* self)
    {
        // Destroys the elements only: the storage is not freed and the pointers keep their values.
        NetworkInfo* last = (NetworkInfo*)(*(int*)((int)self + 4));
        NetworkInfo* current = (NetworkInfo*)(*(int*)self);
        if (current != last)
        {
            do
            {
                dfv(current);
                current = (NetworkInfo*)((int)current + 52);
            } while (current != last);
        }
        return;
    }

    /// <summary>
    /// Allocates storage for the given capacity
    /// </summary>
    internal static unsafe void ReserveNetworkInfos(std.NetworkInfoVector* self, uint _Newcapacity)
    {
        // The limit is the same value that GetNetworkInfoMaxCount returns; larger counts go
        // through ddt before the byte size is computed.
        if (_Newcapacity > 82595524U)
        {
            ddt();
        }
        // The byte size is the count times 52; a capacity of 4 allocates 208 bytes.
        int size = (int)_Newcapacity * 52;
        NetworkInfo* ptr = (NetworkInfo*)AllocateRawBlock((uint)size);
        *(int*)self = (Int32)ptr;
        *(int*)((int)self + 4) = (Int32)ptr;
        *(int*)((int)self + 8) = size + (Int32)ptr;
        return;
    }

    internal static unsafe uint GetNetworkInfoMaxCount(std.NetworkInfoVector* self)
    {
        return 82595524U;
    }

    /// <summary>
    /// Invoke the Ethernet status delegate
    /// </summary>
    /// <param name="function_obj_ptr">function pointer map</param>
    /// <param name="args">Status message data</param>
    internal static unsafe void InvokeEthernetStatusCallback(boost.detail.function.function_buffer* function_obj_ptr, CEthernetCommSystem.DeviceDetector.Status args)
    {
        // Same path as the Bgx status callback, but it forwards to the Ethernet status delegate.
        GetEthernetStatusDelegate((StatusCallbackRoot*)function_obj_ptr).Invoke(args);
    }

    /// <summary>
    /// Invoke the Ethernet device delegate
    /// </summary>
    /// <param name="function_obj_ptr">function pointer map</param>
    /// <param name="dev">EthernetDeviceInfo</param>
    internal static unsafe void InvokeEthernetDeviceCallback(boost.detail.function.function_buffer* function_obj_ptr, EthernetDeviceInfo* dev)
    {
        GetEthernetDeviceDelegate((DeviceCallbackRoot*)function_obj_ptr).Invoke(dev);
    }

    /// <summary>
    /// Return the delegate held by the handle
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe EthernetDeviceDetectorCallbacks.StatusUpdateDelegate GetEthernetStatusDelegate(StatusCallbackRoot* self)
    {
        IntPtr intPtr = new IntPtr(*(int*)self);
        GCHandle gCHandle = (GCHandle)intPtr;
        return (EthernetDeviceDetectorCallbacks.StatusUpdateDelegate)gCHandle.Target;
    }

    /// <summary>
    /// Return the delegate held by the handle
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe EthernetDeviceDetectorCallbacks.DeviceDetectedDelegate GetEthernetDeviceDelegate(DeviceCallbackRoot* self)
    {
        IntPtr intPtr = new IntPtr(*(int*)self);
        GCHandle gCHandle = (GCHandle)intPtr;
        return (EthernetDeviceDetectorCallbacks.DeviceDetectedDelegate)gCHandle.Target;
    }

    internal static unsafe void delete(void* memory, void* placement, EthernetDeviceDetectorCallbacks.__clr_placement_new_t tag)
    {
        return;
    }

    /// <summary>
    /// The narrow string bound is int.MaxValue, one more than the wide bound.
    /// </summary>
    internal static unsafe uint GetNarrowStringMaxSize(std.NarrowString* self)
    {
        return 0x7FFFFFFFU;
    }

    /// <summary>
    /// Narrow characters take one byte each, so capacity + 1 bytes are allocated; a capacity of 15
    /// allocates 16 bytes. The capacity is then put back.
    /// </summary>
    internal static unsafe SByte* AllocateGrowthBytes(std.CharAllocator* _Al, uint* _Capacity)
    {
        *(int*)_Capacity = *(int*)_Capacity + 1;
        SByte* buffer = (SByte*)AllocateRawBlock((uint)(*(int*)_Capacity));
        *(int*)_Capacity = *(int*)_Capacity + -1;
        return buffer;
    }

    /// <summary>
    /// Copies the 32-bit pointer value stored at source into _Obj.
    /// </summary>
    internal static unsafe void AssignBytePointer(SByte** _Obj, SByte** source)
    {
        *(int*)_Obj = *(int*)source;
    }

    internal static unsafe void ResetNarrowStringToSmallBuffer(std.NarrowString* self)
    {
        uint capacity = (uint)(*(int*)((int)self + 20));
        // For narrow strings the inline limit is 15. Only larger capacities free a heap block of
        // capacity + 1 bytes at offset 0.
        if (capacity > 15U)
        {
            ddx((void*)(*(int*)self), capacity + 1U);
        }
        *(int*)((int)self + 16) = 0;
        *(int*)((int)self + 20) = 15;
        *(SByte*)self = 0;
        return;
    }

    internal static unsafe void NoOpEbDestroy(std.NarrowStringValue._Bxty* self)
    {
    }

    internal static unsafe void NoOpEaDestroy(std.NarrowStringPair* self)
    {
    }

    internal static unsafe void FreeGcHandleFr(CliUtil.SetDataCallbackHandle* self)
    {
        FreeGcHandleFy((SetDataCallbackRoot*)self);
    }

    internal static unsafe void FreeGcHandleFs(CliUtil.StoppedCallbackHandle* self)
    {
        FreeGcHandleFx((StoppedCallbackRoot*)self);
    }

    /// <summary>
    /// Clears the engaged byte, and nothing else is destroyed.
    /// </summary>
    internal static unsafe void ResetOptionalFlag(boost.OptionalFlag* self)
    {
        if (*(byte*)self != 0)
        {
            *(sbyte*)self = 0;
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeGcHandleFx(StoppedCallbackRoot* self)
    {
        // Same release as FreeGcHandle, for the stopped callback root; the field is zeroed after
        // Free.
        IntPtr pointer = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        *(int*)self = 0;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeGcHandleFy(SetDataCallbackRoot* self)
    {
        IntPtr pointer = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        *(int*)self = 0;
    }

    internal static unsafe void DestroyBoostGe(boost.StoppedFunction* self)
    {
        dhg((boost.StoppedFunctionBase*)self);
    }

    [SpecialName]
    internal static unsafe StoppedCallbackRoot* CloneGcHandleFx(StoppedCallbackRoot* self, StoppedCallbackRoot* other)
    {
        // Allocates a separate handle to the same target, so the source and the copy are freed
        // independently.
        IntPtr num2 = new IntPtr(*(int*)other);
        GCHandle target = (GCHandle)num2;
        IntPtr gcHandlePtr2 = (IntPtr)GCHandle.Alloc(target.Target);
        *(int*)self = (int)gcHandlePtr2.ToPointer();
        return self;
    }

    [SpecialName]
    internal static unsafe SetDataCallbackRoot* CloneGcHandleFy(SetDataCallbackRoot* self, SetDataCallbackRoot* other)
    {
        IntPtr num2 = new IntPtr(*(int*)other);
        GCHandle target = (GCHandle)num2;
        IntPtr gcHandlePtr2 = (IntPtr)GCHandle.Alloc(target.Target);
        *(int*)self = (int)gcHandlePtr2.ToPointer();
        return self;
    }

    internal static unsafe void NoOpGlDestroy(boost.EmptyFunctor* self)
    {
    }

    /// <summary>
    /// Invokes the parameterless stopped delegate held by the buffer's GCHandle.
    /// </summary>
    internal static unsafe void InvokeStoppedCallback(boost.detail.function.function_buffer* function_obj_ptr)
    {
        GetStoppedDelegate((StoppedCallbackRoot*)function_obj_ptr).Invoke();
    }

    [SecuritySafeCritical]
    internal static unsafe ExposureGraphDataCallbacks.StoppedDelegate GetStoppedDelegate(StoppedCallbackRoot* self)
    {
        IntPtr pointer = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)pointer;
        return (ExposureGraphDataCallbacks.StoppedDelegate)handle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe ExposureGraphDataCallbacks.SetDataDelegate GetSetDataDelegate(SetDataCallbackRoot* self)
    {
        IntPtr pointer = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)pointer;
        // The cast fails if the handle's target is not a SetDataDelegate.
        return (ExposureGraphDataCallbacks.SetDataDelegate)handle.Target;
    }

    internal static unsafe void delete(void* memory, void* placement, ExposureGraphDataCallbacks.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Remove a reference to the smart pointer
    /// </summary>
    internal static unsafe void ReleaseSharedCount(boost.detail.shared_count* self)
    {
        // The first field points to the count object; a null pointer skips die.
        uint counter = (uint)(*(int*)self);
        if (counter != 0U)
        {
            die(counter);
        }
    }

    /// <summary>
    /// Unlike ResetStringToSmallBuffer, this frees nothing: it only writes the empty inline state
    /// of length 0 and capacity 7.
    /// </summary>
    internal static unsafe void ResetWideStringToSmallBuffer(std.WideString* self)
    {
        *(int*)((int)self + 16) = 0;
        *(int*)((int)self + 20) = 7;
        *(short*)self = 0;
        return;
    }

    internal static unsafe void ResetOptionalEngaged(boost.OptionalLocale* self)
    {
        // Byte 0 is the engaged flag, and the locale lives at offset 4.
        if (*(byte*)self != 0)
        {
            DestroyOptionalLocale((boost.optional_detail.LocaleStorage*)self);
        }
        return;
    }

    internal static unsafe void DestroyOptionalLocale(boost.optional_detail.LocaleStorage* self)
    {
        // Destroys the stored locale through djb, then marks the storage disengaged.
        djb((std.locale*)((int)self + 4));
        *(sbyte*)self = 0;
        return;
    }

    [SpecialName]
    internal static unsafe boost.optional_detail.LocaleStorage* AssignOptionalLocale(boost.optional_detail.LocaleStorage* self, boost.optional_detail.LocaleStorage* rhs)
    {
        *(sbyte*)self = 0;
        if (*(byte*)rhs != 0)
        {
            std.locale* srcLocale = hbz((std.locale*)((int)rhs + 4));
            dip(self, srcLocale);
        }
        return self;
    }

    internal static unsafe void DestroyIntVector(std.IntVector* self)
    {
        ReleaseIntVectorStorage(self);
    }

    /// <summary>
    /// Takes over the buffer of another vector and leaves it empty
    /// </summary>
    internal static unsafe std.IntVector* MoveAssignIntVector(std.IntVector* self, std.IntVector* _Right)
    {
        // Each of _Right's three pointers is read and then zeroed, so _Right ends up empty. Self's
        // previous pointers are overwritten, not released.
        int capacityEnd = *(int*)((int)_Right + 8);
        *(int*)((int)_Right + 8) = 0;
        int last = *(int*)((int)_Right + 4);
        *(int*)((int)_Right + 4) = 0;
        int first = *(int*)_Right;
        *(int*)_Right = 0;
        *(int*)self = first;
        *(int*)((int)self + 4) = last;
        *(int*)((int)self + 8) = capacityEnd;
        return self;
    }

    internal static unsafe int* EmplaceBackInt(std.IntVector* self, int* value)
    {
        std.IntVector* lastField = (std.IntVector*)((int)self + 4);
        uint ptr = (uint)(*(int*)lastField);
        // There is room when last differs from the capacity end. Example: with first 0x100, last
        // 0x108 and end 0x110, the value is written at 0x108, last becomes 0x10C, and 0x108 is
        // returned.
        if ((int)ptr != *(int*)((int)self + 8))
        {
            int** ptrStructLoc = (int**)lastField;
            AssignInt(*ptrStructLoc, value);
            int num = *(int*)ptrStructLoc;
            int n = num;
            *(int*)ptrStructLoc = num + 4;
            return (int*)n;
        }
        int i = (int)ptr;
        // A full vector hands the insertion at last over to djp.
        return djp(self, (int*)i, value);
    }

    internal static unsafe void ReleaseIntVectorStorage(std.IntVector* self)
    {
        uint first = (uint)(*(int*)self);
        if (first != 0U)
        {
            // The freed size is the capacity in bytes, rounded down to whole 4-byte ints by the
            // shift pair.
            ddx((void*)first, (uint)((int)((uint)(*(int*)((int)self + 8)) - first) >> 2 << 2));
            *(int*)self = 0;
            *(int*)((int)self + 4) = 0;
            *(int*)((int)self + 8) = 0;
        }
    }

    internal static unsafe void AssignInt(int* _Obj, int* value)
    {
        *_Obj = *value;
    }

    /// <summary>
    /// Copies a range of ints and returns the end of the destination
    /// </summary>
    internal static unsafe int* CopyIntRange(int* _First, int* _Last, int* _Dest, std.IntAllocator* _Al)
    {
        MemmoveInts(_First, _Last, _Dest);
        // Returns the destination end, which is dest plus the element count times 4; copying 3
        // ints returns dest + 12.
        return (int*)((((int)_Last - (int)_First) >> 2) * 4 + (int)_Dest);
    }

    internal static unsafe void ReleaseReallocationGuard(std.IntVector._Reallocation_guard* self)
    {
        // The guard keeps a buffer pointer at offset 4 and an int count at offset 8. A non-null
        // pointer frees count * 4 bytes.
        uint ptr = (uint)(*(int*)((int)self + 4));
        if (ptr != 0U)
        {
            ddx((void*)ptr, (uint)(*(int*)((int)self + 8) << 2));
        }
        return;
    }

    /// <summary>
    /// Frees the old buffer and takes the new one
    /// </summary>
    /// <param name="_Newvec"></param>
    /// <param name="_Newsize"></param>
    /// <param name="_Newcapacity"></param>
    internal static unsafe void AdoptIntVectorBuffer(std.IntVector* self, int* _Newvec, uint _Newsize, uint _Newcapacity)
    {
        // The old buffer is freed with its full capacity size before the pointers are replaced.
        int lastField = (int)self + 4;
        uint first = (uint)(*(int*)self);
        if (first != 0U)
        {
            ddx((void*)first, (uint)((int)((uint)(*(int*)((int)self + 8)) - first) >> 2 << 2));
        }
        *(int*)self = (int)_Newvec;
        *(int*)lastField = (int)_Newsize * 4 + (int)_Newvec;
        *(int*)((int)self + 8) = (int)_Newcapacity * 4 + (int)_Newvec;
    }

    /// <summary>
    /// Calculates the capacity to grow to
    /// </summary>
    /// <param name="_Newsize"></param>
    /// <returns></returns>
    internal static unsafe uint GrowIntVectorCapacity(std.IntVector* self, uint _Newsize)
    {
        // Capacity is counted in ints, as the byte span divided by 4.
        uint capacity = (uint)(*(int*)((int)self + 8) - *(int*)self >> 2);
        uint maxVectorCapacity = GetIntVectorMaxCount(self);
        uint half = capacity >> 1;
        // Compares against max - half so that capacity + half cannot go past the maximum; when it
        // would, the maximum is returned.
        if (capacity > maxVectorCapacity - half)
        {
            return maxVectorCapacity;
        }
        // Grows by half. A capacity of 10 with _Newsize 11 gives 15, while a capacity of 0 gives
        // 0, and then _Newsize wins.
        uint grown = half + capacity;
        uint returnNum;
        if (grown >= _Newsize)
        {
            returnNum = grown;
        }
        else
        {
            returnNum = _Newsize;
        }
        return returnNum;
    }

    internal static unsafe uint GetIntVectorMaxCount(std.IntVector* self)
    {
        return 0x3FFFFFFF;
    }

    internal static unsafe int* MemmoveInts(int* _First, int* _Last, int* _Dest)
    {
        uint bytesToCopy = (uint)((int)_Last - (int)_First);
        // memmove handles overlapping ranges. The returned pointer is the destination end.
        memmove((void*)_Dest, (void*)_First, bytesToCopy);
        return (int*)((int)bytesToCopy + (int)_Dest);
    }

    internal static unsafe boost.filesystem.path* ClearPath(boost.filesystem.path* path)
    {
        // Passes the path, viewed as a wide string, to dcw and returns it so calls can be chained.
        dcw((std.WideString*)path);
        return path;
    }

    /// <summary>
    /// Checks the length of the path string
    /// </summary>
    /// <param name="path">path class</param>
    /// <returns>true when the path holds characters</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEmptyPath(boost.filesystem.path* path)
    {
        // Reads the same length field at offset 16 that ReadStdString uses, and returns true for
        // any nonzero length.
        return *(int*)((int)path + 16) != 0;
    }

    internal static unsafe void DisposeClassifier(boost.algorithm.detail.is_classifiedF* functor_obj_ptr)
    {
        // The classifier's locale at offset 4 is destroyed through djb.
        djb((std.locale*)((int)functor_obj_ptr + 4));
    }

    /// <summary>
    /// Parse the string
    /// </summary>
    /// <param name="lpszStr">constant C specified string</param>
    /// <param name="lpszFmt">List of formats you want to specify</param>
    /// <param name="valArgs">list of arguments for the formats to be constructed too</param>
    /// <returns></returns>
    internal static unsafe int ScanFormatted(Char* lpszStr, Char* lpszFmt, SByte* valArgs)
    {
        // vswscanf parses lpszStr by lpszFmt and stores into the pointers in valArgs. It returns
        // the number of fields assigned, or EOF.
        return vswscanf(lpszStr, lpszFmt, valArgs);
    }

    internal static void SetStartTime()
    {
        // Example: if hfm returns 120, awy becomes (120 - 20) * 100 = 10000.
        Module1.awy = Module1.hfm(true) - 20;
        Module1.awy *= 100;
        return;
    }

    internal static unsafe void DisposeLdState(boost.filesystem.ScanState* state)
    {
        // The stream part begins 120 bytes into the state. duc runs on it first, then hfg on the
        // same address.
        boost.filesystem.ScanState* stream = (boost.filesystem.ScanState*)((int)state + 120);
        boost.filesystem.ScanState* stream2 = stream;
        duc((std.WideStreamBase*)stream2);
        hfg((std.IosBase*)stream);
        return;
    }

    internal static unsafe void DestroyLsMap(std.ChannelMap* self)
    {
        DestroyLsNodes((std.ChannelTree*)self);
    }

    internal static unsafe void ReleaseLfHandle(HandleHolder* self)
    {
        // The second field holds the count pointer; the first holds the pointed-to object, as
        // SwapLfHandles shows.
        uint counter = (uint)(*(int*)((int)self + 4));
        if (counter != 0U)
        {
            die(counter);
        }
        return;
    }

    internal static unsafe void ResetLgOptional(boost.OptionalString* self)
    {
        // Only an engaged optional, with a nonzero flag byte, is passed to dyj.
        if (*(byte*)self != 0)
        {
            dyj((boost.optional_detail.StringStorage*)self);
        }
        return;
    }

    /// <summary>
    /// Sets the first three ints to 1, the next four to 0 and both flag bytes to 0.
    /// </summary>
    internal static unsafe DataLogConfigure* InitDataLogConfigure(DataLogConfigure* config)
    {
        *(int*)config = 1;
        *(int*)((int)config + 4) = 1;
        *(int*)((int)config + 8) = 1;
        *(int*)((int)config + 12) = 0;
        *(int*)((int)config + 16) = 0;
        *(int*)((int)config + 20) = 0;
        *(int*)((int)config + 24) = 0;
        *(sbyte*)((int)config + 28) = 0;
        *(sbyte*)((int)config + 29) = 0;
        return config;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryGetLogTime(Wrapper.LogConverter* converter, Wrapper.LogConverter.LogRecord* lrcRecord, std.WideString* strTime)
    {
        long num;
        int num2;
        // A zero base time at offset 448 marks the first conversion; this is decided before dsh
        // runs.
        if (*(long*)((int)converter + 448) == 0L)
        {
            num2 = 1;
        }
        else
        {
            num2 = 0;
        }
        // A negative result from dsh returns false and leaves lrcRecord unwritten.
        num = dsh(converter, strTime);
        if (num == -1L)
        {
            return false;
        }
        if (num < 0L)
        {
            return false;
        }
        // The first successful call stores its value as the base and records 0. Later calls record
        // dsh's value unchanged: with 5000 first and 5200 next, the records are 0 and 5200.
        if (num2 != 0)
        {
            *(long*)((int)converter + 448) = num;
            num = 0L;
        }
        *(long*)lrcRecord = num;
        return true;
    }

    internal static unsafe void DestroyLjVector(std.RecordVector* self)
    {
        dvo(self);
        return;
    }

    internal static unsafe std.RecordVector* InitLjEmpty(std.RecordVector* self)
    {
        *(int*)self = 0;
        *(int*)((int)self + 4) = 0;
        *(int*)((int)self + 8) = 0;
        return self;
    }

    internal static unsafe void DestroyLmVector(std.FormatItemVector* self)
    {
        DestroyLmElements(self);
        return;
    }

    internal static unsafe void DestroyLoVector(std.HandleHolderVector* self)
    {
        DestroyLoElements(self);
        return;
    }

    internal static unsafe std.HandleHolderVector* InitLoEmpty(std.HandleHolderVector* self)
    {
        *(int*)self = 0;
        *(int*)((int)self + 4) = 0;
        *(int*)((int)self + 8) = 0;
        return self;
    }

    internal static unsafe void DestroyLsNodes(std.ChannelTree* self)
    {
        // The same tree pointer is passed as both the node set and the head to dvi.
        dvi((std.ChannelTreeNodes*)self, (std.ChannelTreeHead*)self);
        return;
    }

    internal static unsafe std.ChannelMap* InitLeEmpty(std.ChannelMap* self)
    {
        *(int*)self = 0;
        *(int*)((int)self + 4) = 0;
        dyo((std.ChannelTree*)self);
        return self;
    }

    internal static unsafe void DestroyJdBuffer(std.WideStringStream* self)
    {
        ebb((std.WideStringStreamBase*)self);
        return;
    }

    internal static unsafe std.WideString* AssignString(std.WideString* self, std.WideString* _Right)
    {
        // Assigning a string to itself returns at once, so the copy never reads from a buffer it
        // is overwriting.
        if (self == _Right)
        {
            return self;
        }
        // The source length and characters are taken through the same offset 16 and ddk that
        // ReadStdString uses.
        uint num = (uint)(*(int*)((int)_Right + 16));
        Char* _Ptr = ddk((std.WideStringValue*)_Right);
        AssignChars(self, _Ptr, num);
        return self;
    }

    internal static unsafe void DestroyGdState(std.WideOutputStream* self)
    {
        // The stream part sits 96 bytes into the object; dwk runs before hfg.
        std.WideOutputStream* stream = (std.WideOutputStream*)((int)self + 96);
        dwk(stream);
        hfg((std.IosBase*)stream);
        return;
    }

    internal static unsafe void DisposeLvLocale(LocaleHolder* functor_obj_ptr)
    {
        // The holder's locale at offset 4 is destroyed through djb.
        djb((std.locale*)((int)functor_obj_ptr + 4));
    }

    internal static unsafe boost.algorithm.detail.WideCharRange* MakeStringRange(boost.algorithm.detail.WideCharRange* self, NativeTypes.WideChar* Search)
    {
        NativeTypes.WideChar* ptr = Search;
        // Steps over 2-byte units until it reaches a zero unit; the end points at the terminator,
        // which is left out of the range.
        if (*(short*)Search != 0)
        {
            do
            {
                ptr = (NativeTypes.WideChar*)((int)ptr + 2);
            } while (*(short*)ptr != 0);
        }
        // Example: "ab" at 0x100 gives a range from 0x100 to 0x104. An empty string gives begin
        // equal to end.
        NativeTypes.WideChar* sourceEndIterator = (NativeTypes.WideChar*)((((int)ptr - (int)Search) >> 1) * 2 + (int)Search);
        *(int*)self = (int)Search;
        *(int*)((int)self + 4) = (Int32)sourceEndIterator;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsKeyBeforeBound(std.ChannelTree* self, std.ChannelTreeNode* _Bound, std.WideString* _Keyval)
    {
        int num;
        // Returns true only when byte 13 of the node is zero and dyq returns false for the key
        // against the node's string at offset 16.
        if (*(sbyte*)((int)_Bound + 13) == 0 && !dyq((std.ChannelKeyCompare*)self, _Keyval, (std.WideString*)((int)_Bound + 16)))
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        return (Byte)num != 0;
    }

    internal static unsafe void ResetStreamBuffer(boost.io.FormatStringBuffer* self)
    {
        std.WideStreamBuffer* buffer = (std.WideStreamBuffer*)self;
        // A nonzero byte at offset 60 marks a buffer to free. Its end is hck when heo is non-null
        // and hcm otherwise, and (end - hco) characters are freed as bytes.
        if (*(byte*)((int)self + 60) != 0)
        {
            Char* item;
            if (heo(buffer) != null)
            {
                item = hck(buffer);
            }
            else
            {
                item = hcm(buffer);
            }
            int count = ((int)item - (int)hco(buffer)) >> 1;
            ddx((void*)hco(buffer), (uint)(count << 1));
        }
        *(sbyte*)((int)self + 60) = 0;
        hcl(buffer, null, null, null);
        hcj(buffer, null, null);
        *(int*)((int)self + 56) = 0;
        return;
    }

    internal static unsafe void ClearListNodes(std.LineQueue* self)
    {
        std.LineQueue* ptr = (std.LineQueue*)((int)self + 16);
        // Calls dyi repeatedly while the field at offset 16 is nonzero, so dyi must change that
        // field or the loop never ends.
        while (*(int*)ptr != 0)
        {
            dyi(self);
        }
        // dyf runs only when the field at offset 4 is non-null after the loop.
        if (*(int*)((int)self + 4) != 0)
        {
            dyf(self);
        }
        return;
    }

    internal static unsafe void AssignOptionalString(boost.optional_detail.StringStorage* self, std.WideString* val)
    {
        // If the optional is engaged, hzw assigns into it. Otherwise dcw builds the string at
        // offset 4, and the flag is set only after that construction.
        if (*(byte*)self != 0)
        {
            hzw(self, val);
        }
        else
        {
            dcw((std.WideString*)((int)self + 4), val);
            *(sbyte*)self = 1;
        }
        return;
    }

    internal static unsafe void AssignOptionalFrom(boost.optional_detail.StringStorage* self, boost.optional_detail.StringStorage* rhs)
    {
        std.WideString* ptr;
        // Covers four cases: both engaged uses dyk, self engaged alone uses dyj, rhs engaged alone
        // builds into offset 4 with hzi and sets the flag, and neither engaged does nothing.
        if (*(byte*)self != 0)
        {
            if (*(byte*)rhs != 0)
            {
                ptr = hde((std.WideString*)((int)rhs + 4));
                dyk(self, ptr);
            }
            else
            {
                dyj(self);
            }
        }
        else if (*(byte*)rhs != 0)
        {
            ptr = hde((std.WideString*)((int)rhs + 4));
            hzi((std.WideString*)((int)self + 4), ptr);
            *(sbyte*)self = 1;
        }
        return;
    }

    internal static unsafe void DestroyLmElements(std.FormatItemVector* self)
    {
        // Same teardown as DestroyNetworkInfos, with 120-byte elements that are destroyed by dww.
        uint first = (uint)(*(int*)self);
        if (first != 0U)
        {
            boost.io.detail.FormatItem* last = (boost.io.detail.FormatItem*)(*(int*)((int)self + 4));
            boost.io.detail.FormatItem* item = (boost.io.detail.FormatItem*)first;
            if (item != last)
            {
                do
                {
                    dww(item);
                    item = (boost.io.detail.FormatItem*)((int)item + 120);
                } while (item != last);
            }
            uint start = (uint)(*(int*)self);
            ddx((void*)start, (uint)((*(int*)((int)self + 8) - (int)start) / 120 * 120));
            *(int*)self = 0;
            *(int*)((int)self + 4) = 0;
            *(int*)((int)self + 8) = 0;
        }
        return;
    }

    internal static unsafe void DestroyLoElements(std.HandleHolderVector* self)
    {
        // Each 8-byte holder releases its count pointer at offset 4, as ReleaseLfHandle does. The
        // storage is then freed, rounded down to whole holders, and the pointers are zeroed.
        uint first = (uint)(*(int*)self);
        if (first != 0U)
        {
            HandleHolder* last = (HandleHolder*)(*(int*)((int)self + 4));
            HandleHolder* holder = (HandleHolder*)first;
            if (holder != last)
            {
                do
                {
                    uint counter = (uint)(*(int*)((int)holder + 4));
                    if (counter != 0U)
                    {
                        die(counter);
                    }
                    holder = (HandleHolder*)((int)holder + 8);
                } while (holder != last);
            }
            uint start = (uint)(*(int*)self);
            ddx((void*)start, (uint)((int)((uint)(*(int*)((int)self + 8)) - start) >> 3 << 3));
            *(int*)self = 0;
            *(int*)((int)self + 4) = 0;
            *(int*)((int)self + 8) = 0;
        }
        return;
    }

    internal static unsafe void SwapLfHandles(HandleHolder* lhs, HandleHolder* other)
    {
        // Swaps both fields, the object pointer at offset 0 and the count pointer at offset 4, so
        // no count changes.
        CLogChannel* channel = (CLogChannel*)(*(int*)lhs);
        *(int*)lhs = *(int*)other;
        *(int*)other = (Int32)channel;
        boost.detail.sp_counted_base* counter = (boost.detail.sp_counted_base*)(*(int*)((int)other + 4));
        *(int*)((int)other + 4) = *(int*)((int)lhs + 4);
        *(int*)((int)lhs + 4) = (Int32)counter;
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringEquals(std.WideString* self, std.WideString* _Right)
    {
        byte num5;
        uint num;
        char* ptr;
        char* ptrb;
        uint num2 = (uint)(*(int*)((int)_Right + 16));
        ptrb = ddk((std.WideStringValue*)_Right);
        num = (uint)(*(int*)((int)self + 16));
        ptr = ddk((std.WideStringValue*)self);
        // Different lengths are unequal without comparing any characters. Two empty strings are
        // equal without calling ebg.
        if (num != num2)
        {
            num5 = 0;
        }
        else if (num == 0U)
        {
            num5 = 1;
        }
        else
        {
            // Equal when ebg returns 0 over the shared length num.
            num5 = (byte)(ebg(ptr, ptrb, num) == 0 ? 1 : 0);
        }
        return num5 != 0;
    }

    internal static unsafe std.WideString* AssignChars(std.WideString* self, Char* _Ptr, uint _Count)
    {
        Char* ptr;
        // When _Count fits the capacity at offset 20, the existing buffer is reused with no
        // allocation.
        if (_Count <= (uint)(*(int*)((int)self + 20)))
        {
            ptr = hzj((std.WideStringValue*)self);
            *(int*)((int)self + 16) = (int)_Count;
            ehh(ptr, _Ptr, _Count);
            *(short*)((int)(_Count * 2U) + (int)ptr) = 0;
            return self;
        }
        std.ReallocateTag _Bx = default(std.ReallocateTag);
        // Larger counts go to dxw with a default reallocation tag.
        return dxw(self, _Count, _Bx, _Ptr);
    }

    internal static ushort NormalizeMetaChar(ushort _Meta)
    {
        ushort num;
        // The value 65535, which the stream routines below return on failure, is turned into 0;
        // any other value passes through unchanged.
        if (_Meta == 65535)
        {
            num = 0;
        }
        else
        {
            num = _Meta;
        }
        return num;
    }

    internal static unsafe void ResetLuBuffer(std.FormatStringBuf* _strstream)
    {
        std.WideStreamBuffer* buffer = (std.WideStreamBuffer*)_strstream;
        // Acts only when hco points 60 bytes into the object itself. The pointers are then reset
        // to the fields stored at offsets 80 and 84.
        if ((int)hco(buffer) == (int)_strstream + 60)
        {
            int num = *(int*)((int)_strstream + 80);
            hcl(buffer, (char*)num, (char*)num, (char*)(*(int*)((int)_strstream + 84)));
        }
        return;
    }

    internal static unsafe ushort TryWriteChar(std.GrowableStringBuf* self, ushort _Meta)
    {
        std.WideStreamBuffer* buffer = (std.WideStreamBuffer*)self;
        char* text = hen(buffer);
        // Needs a non-null hen pointer past hco, meaning there is a character before it to step
        // back over.
        if (text != null && text > hco(buffer))
        {
            // Steps back when _Meta is 65535, matches the previous character, or mode bit 2 at
            // offset 60 is clear. A differing character is only written when that bit is clear.
            if (65535 == _Meta || _Meta == *(ushort*)((int)text - 2) || (*(int*)((int)self + 60) & 2) == 0)
            {
                hem(buffer, -1);
                if (65535 != _Meta)
                {
                    *(ushort*)hen(buffer) = _Meta;
                }
                return NormalizeMetaChar(_Meta);
            }
        }
        // 65535 signals that nothing could be put back.
        return 65535;
    }

    internal static unsafe ushort WriteCharWithGrowth(std.GrowableStringBuf* self, ushort _Meta)
    {
        std.WideStreamBuffer* buffer = (std.WideStreamBuffer*)self;
        // When mode bit 2 is set, no writes are accepted.
        if (((*(int*)((int)self + 60)) & 2) != 0)
        {
            return 65535;
        }
        if (65535 == _Meta)
        {
            // Writing 65535 succeeds without storing anything and returns 0.
            return NormalizeMetaChar(_Meta);
        }
        char* value = heo(buffer);
        char* c2 = hck(buffer);
        // There is still room while heo is non-null and below hck. The character goes in through
        // hek, and offset 56 is set 2 bytes past heo.
        if (value != null && value < c2)
        {
            *(ushort*)hek(buffer) = _Meta;
            *(int*)((int)self + 56) = (int)value + 2;
            return _Meta;
        }
        uint oldCapacity = 0U;
        uint newCapacity;
        char* ptrTobeFreed = hco(buffer);
        if (value != null)
        {
            // The old capacity is counted in characters from hco to hck; with no buffer it stays
            // 0.
            oldCapacity = (uint)(((int)c2 - (int)ptrTobeFreed) >> 1);
        }
        // Growth starts at 32 characters, then doubles: an old capacity of 32 becomes 64, or 128
        // bytes.
        if (value == null || oldCapacity < 32U)
        {
            newCapacity = 32U;
        }
        else if (oldCapacity < 1073741823U)
        {
            newCapacity = oldCapacity << 1;
            if (newCapacity > 2147483647U)
            {
                ddt();
            }
        }
        else if (oldCapacity < 2147483647U)
        {
            newCapacity = 2147483647U;
        }
        else
        {
            return 65535;
        }
        char* pNewChar = (char*)AllocateRawBlock(newCapacity * 2U);
        // Copies all oldCapacity characters into the new block; with no old buffer this copies 0.
        ddi(pNewChar, ptrTobeFreed, oldCapacity);
        char* num9 = (char*)((int)(oldCapacity * 2U) + (int)pNewChar);
        *(int*)((int)self + 56) = (int)num9 + 2;
        hcj(buffer, pNewChar, num9, (char*)((int)(newCapacity * 2U) + (int)pNewChar));
        // With mode bit 4 set, all three pointers set by hcl are placed at the start of the new
        // block. Otherwise the current hen position is moved over by its offset from the old
        // start.
        if (((*(int*)((int)self + 60)) & 4) != 0)
        {
            hcl(buffer, pNewChar, pNewChar, pNewChar);
        }
        else
        {
            int num11 = *(int*)((int)self + 56);
            char* num12 = (char*)((((int)hen(buffer) - (int)ptrTobeFreed) >> 1) * 2 + (int)pNewChar);
            hcl(buffer, pNewChar, num12, (char*)num11);
        }
        // The old buffer is freed only when bit 1 is set. Bit 1 is then set, so this new block
        // will be freed on the next growth.
        if (((*(int*)((int)self + 60)) & 1) != 0)
        {
            ddx((void*)ptrTobeFreed, oldCapacity * 2U);
        }
        *(int*)((int)self + 60) = (*(int*)((int)self + 60)) | 1;
        *(ushort*)hek(buffer) = _Meta;
        return _Meta;
    }
}
