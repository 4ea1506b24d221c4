/*
 * Turns a native wireless device search into two .NET events. Start creates callback delegates for
 * this object's onDeviceDetected and onStatusUpdate, stores them in fields and passes them to a
 * newly created native detector, which m_detector then owns. Native device reports are wrapped in
 * WWirelessDeviceInfo and raised as DeviceDetected, and native status values are cast to Status
 * and raised as StatusUpdate. Stop releases the native detector and raises NotSearching itself,
 * while Dispose releases it without raising anything.
 */
using System;

namespace Wrapper
{
public class WirelessDeviceDetector
 : global::System.IDisposable
{
  private global::System.Action<global::Wrapper.WWirelessDeviceInfo> SwigDelegateWirelessDeviceDetector_0;
  /// <summary>
  /// StatusUpdate subscribers. Stop reads this field directly rather than calling
  /// raise_StatusUpdate, with the same effect.
  /// </summary>
  private global::System.Action<global::Wrapper.WirelessDeviceDetector.Status> SwigDelegateWirelessDeviceDetector_1;
  private readonly global::CliUtil.NativeDetector m_detector = new global::CliUtil.NativeDetector();
  private WirelessDeviceDetectorCallbacks.DeviceDetectedDelegate m_onDeviceDetected;
  private WirelessDeviceDetectorCallbacks.StatusUpdateDelegate m_onStatusUpdate;
  
  /// <summary>
  /// Frees the native detector, then reports NotSearching. Repeated calls are allowed, because
  /// Clear ignores a null pointer, and each call raises notSearching again.
  /// </summary>
  public void Stop()
  {
    (this.m_detector).Clear();
    
    // Reading the field into a local first means an unsubscribe on another thread between the null
    // check and the call cannot leave a null delegate to invoke.
    global::System.Action<global::Wrapper.WirelessDeviceDetector.Status> evt = this.SwigDelegateWirelessDeviceDetector_1;
    
    if (evt != null) {
      evt(global::Wrapper.WirelessDeviceDetector.Status.NotSearching);
    }
  }

  /// <summary>
  /// Same order as the native detector's status, which is cast to it.
  /// </summary>
  public enum Status : int {
    Ongoing,
    CantSearch,
    NotSearching
  }
  
  public event global::System.Action<global::Wrapper.WWirelessDeviceInfo> DeviceDetected
  {
    // Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls cannot
    // lose one another's change to the combined delegate.
    [global::System.Runtime.CompilerServices.MethodImpl(
     global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized) ]
    add
    {
      this.SwigDelegateWirelessDeviceDetector_0 = (this.SwigDelegateWirelessDeviceDetector_0 + value);
      global::System.GC.KeepAlive(this);
    }
    [global::System.Runtime.CompilerServices.MethodImpl(
     global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized) ]
    remove
    {
      this.SwigDelegateWirelessDeviceDetector_0 = (this.SwigDelegateWirelessDeviceDetector_0 - value);
      global::System.GC.KeepAlive(this);
    }
  }
  
  [global::System.Runtime.CompilerServices.SpecialName]
  protected void raise_DeviceDetected(global::Wrapper.WWirelessDeviceInfo value0)
  {
    global::System.Action<global::Wrapper.WWirelessDeviceInfo> evt = this.SwigDelegateWirelessDeviceDetector_0;
    
    if (evt != null) {
      evt(value0);
    }
  }

  public event global::System.Action<global::Wrapper.WirelessDeviceDetector.Status> StatusUpdate
  {
    [global::System.Runtime.CompilerServices.MethodImpl(
     global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized) ]
    add
    {
      this.SwigDelegateWirelessDeviceDetector_1 = (this.SwigDelegateWirelessDeviceDetector_1 + value);
      global::System.GC.KeepAlive(this);
    }
    [global::System.Runtime.CompilerServices.MethodImpl(
     global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized) ]
    remove
    {
      this.SwigDelegateWirelessDeviceDetector_1 = (this.SwigDelegateWirelessDeviceDetector_1 - value);
      global::System.GC.KeepAlive(this);
    }
  }
  
  [global::System.Runtime.CompilerServices.SpecialName]
  protected void raise_StatusUpdate(global::Wrapper.WirelessDeviceDetector.Status value0)
  {
    global::System.Action<global::Wrapper.WirelessDeviceDetector.Status> evt = this.SwigDelegateWirelessDeviceDetector_1;
    
    if (evt != null) {
      evt(value0);
    }
  }

  private unsafe void onDeviceDetected(WirelessDeviceInfo* device)
  {
    // The wrapper is built before the subscriber check, so it is created even when nobody listens,
    // and every subscriber receives the same instance.
    global::Wrapper.WWirelessDeviceInfo info = new global::Wrapper.WWirelessDeviceInfo(device);
    global::System.Action<global::Wrapper.WWirelessDeviceInfo> evt = this.SwigDelegateWirelessDeviceDetector_0;
    
    if (evt != null) {
      evt(info);
    }
    // KeepAlive holds this object reachable until the handlers have returned.
    global::System.GC.KeepAlive(this);
  }

  /// <summary>
  /// Starts a new search; the delegates the native detector calls are held here until the next
  /// Start or Dispose.
  /// </summary>
  public unsafe void Start()
  {
    this.m_onDeviceDetected = new WirelessDeviceDetectorCallbacks.DeviceDetectedDelegate(this.onDeviceDetected);
    this.m_onStatusUpdate = new WirelessDeviceDetectorCallbacks.StatusUpdateDelegate(this.onStatusUpdate);
    (this.m_detector).Reset(global::Module1.CreateDeviceDetector(this.m_onDeviceDetected, this.m_onStatusUpdate));
    global::System.GC.KeepAlive(this);
  }

  private void onStatusUpdate(CBluetoothCommSystem.DeviceDetector.Status status)
  {
    // The cast keeps the integer value, so a native status of 2 arrives as NotSearching.
    this.raise_StatusUpdate((global::Wrapper.WirelessDeviceDetector.Status)status);
    global::System.GC.KeepAlive(this);
  }

 [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool dispose)
 {
   if (dispose) {
      // An empty try with the work in finally keeps a thread abort from cutting the release short.
      try {
      } finally {
        ((global::System.IDisposable)this.m_detector).Dispose();
      }
   }
 }

 public void Dispose()
 {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
    global::System.GC.KeepAlive(this);
  }
}
}
