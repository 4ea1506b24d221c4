/*
 * Holds at most one native device detector pointer and releases it whenever it is replaced,
 * cleared or disposed through Dispose(). Reset goes through Clear first, so storing a new pointer
 * never drops the old one unreleased.
 */
using System;

namespace CliUtil
{
internal class NativeDetector : global::System.IDisposable
{
  private unsafe CBluetoothCommSystem.DeviceDetector* m_native;

  public NativeDetector()
  {
  }

  /// <summary>
  /// Takes ownership of a new native detector, freeing the one held before.
  /// </summary>
  public unsafe void Reset(CBluetoothCommSystem.DeviceDetector* native)
  {
    this.Clear();
    this.m_native = native;
  }

  public unsafe void Clear()
  {
    CBluetoothCommSystem.DeviceDetector* native = this.m_native;
    if (native != null) {
      NativeModule.DestroyDeviceDetector(native);
      NativeModule.delete((void*)native, 4u);
    }
    // Setting null after the release makes a second Clear or Dispose skip the release.
    this.m_native = null;
  }

 [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool dispose)
 {
   if (dispose) {
      this.Clear();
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
