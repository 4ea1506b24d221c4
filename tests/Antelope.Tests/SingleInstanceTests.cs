/*
 * Checks that a second SingleInstance with the same name is not the first one, and that it hands
 * its arguments to the first, whose ArgumentsReceived event reports them.
 */
using System;
using System.Threading;
using Antelope;
using Xunit;

public class SingleInstanceTests
{
    [Fact]
    public void LaterInstanceHandsItsArgumentsToTheFirst()
    {
        // A fresh GUID in the name keeps each test's instances from finding those of another test
        // or run.
        string name = "Global\\Antelope tests " + Guid.NewGuid();
        var first = new SingleInstance(name);
        string[] received = null;
        var arrived = new ManualResetEvent(false);
        first.ArgumentsReceived += (sender, e) => { received = e.Args; arrived.Set(); };
        first.ListenForArgumentsFromSuccessiveInstances();

        var later = new SingleInstance(name);
        later.PassArgumentsToFirstInstance(new[] { "C:\\configs\\bench.pmcfg", "second argument" });

        Assert.True(first.IsFirstInstance);
        Assert.False(later.IsFirstInstance);
        // Waits up to five seconds, since arrival is signalled from inside the event handler.
        Assert.True(arrived.WaitOne(5000));
        Assert.Equal(new[] { "C:\\configs\\bench.pmcfg", "second argument" }, received);
    }

    [Fact]
    public void FirstInstanceKeepsListeningAfterAnArgumentlessStart()
    {
        string name = "Global\\Antelope tests " + Guid.NewGuid();
        var first = new SingleInstance(name);
        int count = 0;
        var second = new ManualResetEvent(false);
        // Interlocked keeps the count right if the handler runs on another thread; only the second
        // delivery, with its one argument, sets the event.
        first.ArgumentsReceived += (sender, e) => { if (Interlocked.Increment(ref count) == 2 && e.Args.Length == 1) second.Set(); };
        first.ListenForArgumentsFromSuccessiveInstances();

        // An empty argument list still arrives as a delivery, and listening must go on for the
        // next one.
        new SingleInstance(name).PassArgumentsToFirstInstance(new string[0]);
        new SingleInstance(name).PassArgumentsToFirstInstance(new[] { "log.pmcfg" });

        Assert.True(second.WaitOne(5000));
    }
}
