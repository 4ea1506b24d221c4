/*
 * Tests that a plug-and-play report from the native core leads to device detection only when no
 * Busy scope is open. The tests reach the native measuring object through the private
 * m_measuringMain field by reflection. They call its stored plug-and-play function pointer, pump
 * the WPF dispatcher so queued work runs, and read the detection count from m_tidyCount. Each test
 * creates the AppMain singleton and Dispose destroys it, so no state carries over between tests.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using CliUtil;
using Wrapper;
using Xunit;

public class AppMainTests : IDisposable
{
    static unsafe CMeasuringMain* Native()
    {
        // The handle is private, so renaming the m_measuringMain field breaks every test here.
        FieldInfo field = typeof(AppMain).GetField("m_measuringMain", BindingFlags.NonPublic | BindingFlags.Instance);
        return ((MeasuringMainHandle)field.GetValue(AppMain.Instance)).op_MemberSelection();
    }

    static unsafe int Detections { get { return Native()->m_tidyCount; } }

    /// <summary>
    /// The native core reports a plug, then the dispatcher runs what was queued.
    /// </summary>
    static unsafe void PlugAndPlay()
    {
        ((Action)Marshal.GetDelegateForFunctionPointer(Native()->m_plugAndPlay, typeof(Action)))();
        // This nested frame ends only when a Background item runs. Items of higher priority run
        // first, and earlier items of the same priority run in order, so work that the callback
        // queued at Background or above is done when PushFrame returns.
        DispatcherFrame frame = new DispatcherFrame();
        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
        Dispatcher.PushFrame(frame);
    }

    public void Dispose()
    {
        AppMain.DestroyInstance();
    }

    [Fact]
    public void PlugAndPlayDetectsAtOnceWhenIdle()
    {
        AppMain.CreateInstance();
        PlugAndPlay();
        Assert.Equal(1, Detections);
    }

    [Fact]
    public void PlugAndPlayWhileBusyDetectsOnceWhenTheLastBusyEnds()
    {
        AppMain.CreateInstance();
        // Busy scopes nest. Both plugs below arrive while busy, so detection must wait for the
        // last open scope to close.
        AppMain.Busy outer = new AppMain.Busy();
        AppMain.Busy inner = new AppMain.Busy();
        PlugAndPlay();
        PlugAndPlay();
        // Closing only the inner scope still leaves the app busy, so no detection has run yet.
        inner.Dispose();
        Assert.Equal(0, Detections);
        outer.Dispose();
        // The two plugs made while busy collapse into a single detection, run when the outer scope
        // closes.
        Assert.Equal(1, Detections);
        // An empty Busy scope with nothing pending must not start another detection.
        new AppMain.Busy().Dispose();
        Assert.Equal(1, Detections);
    }
}
