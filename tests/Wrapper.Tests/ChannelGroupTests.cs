/*
 * Tests how a live channel group built from native heads names, selects, adds and removes
 * channels, and how it reports each change through its events. It also tests which graph types a
 * log group offers. Each test gets a fresh AppMain from its non-public constructor, points the
 * settings file into a temporary folder, and builds a group of two heads, "Probe" and "Disk".
 * Dispose closes the group before disposing the main object, then deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Settings;
using Wrapper;
using Xunit;

public class ChannelGroupTests : IDisposable
{
    readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    /// <summary>
    /// Passing true lets Activator call the non-public constructor, which gives an instance apart
    /// from the AppMain singleton.
    /// </summary>
    readonly AppMain m_main = (AppMain)Activator.CreateInstance(typeof(AppMain), true);
    readonly WLiveChannelGroup m_group;

    public ChannelGroupTests()
    {
        // This is set before the group is created, so any settings the group reads or writes go
        // into the temporary folder.
        AppSettings.FilePath = Path.Combine(m_folder, "settings.json");
        m_group = m_main.CreateLiveChannelGroup(Heads("Probe", "Disk"));
    }

    public void Dispose()
    {
        m_main.CloseChannelGroup(m_group);
        m_main.Dispose();
        if (Directory.Exists(m_folder))
            Directory.Delete(m_folder, true);
    }

    /// <summary>
    /// For each name, in input order, this allocates a native CHead through Module1.@new and writes
    /// the name. It also writes "S-" plus the name as the serial number, then wraps the head in a
    /// HeadPtr. LogTests reuses it.
    /// </summary>
    internal static unsafe List<HeadInfo.HeadPtr> Heads(params string[] names)
    {
        List<HeadInfo.HeadPtr> heads = new List<HeadInfo.HeadPtr>();
        foreach (string name in names)
        {
            CHead* head = (CHead*)Module1.@new((uint)sizeof(CHead));
            NumericTests.Text(head->m_name, name);
            NumericTests.Text(head->m_serialNumber, "S-" + name);
            heads.Add(new HeadInfo.HeadPtr(head));
        }
        return heads;
    }

    [Fact]
    public void OpenedHeadsGiveAGroupWithAHeadChannelEach()
    {
        // Brief titles take a letter by position, so "Probe" becomes A and "Disk" becomes B. The
        // serial is looked up by the last channel's id.
        Assert.Equal(new[] { "A:Probe", "B:Disk" }, m_group.Channels.Select(c => c.BriefTitle));
        Assert.Equal("S-Disk", m_group.GetHeadChannel(m_group.Channels.Last().Id).HeadSerialNumber);
        // Group ids count up, so the next group made from the same AppMain gets this group's Id
        // plus one.
        Assert.Equal(m_group.Id + 1, m_main.CreateLiveChannelGroup(Heads("Pyro")).Id);
    }

    [Fact]
    public void SelectingReportsOnlyAChange()
    {
        int raised = 0;
        m_group.ChannelSelectionChangedEvent += () => raised++;
        WChannel first = m_group.Channels.First();
        m_group.SelectedChannel = first;
        // Setting the channel that is already selected raises no second event, which is why the
        // count stays at 1.
        m_group.SelectedChannel = first;
        Assert.Equal(1, raised);
        Assert.Same(first, m_group.SelectedHeadChannel);
    }

    [Fact]
    public void MathChannelIsAddedAfterTheHeadChannels()
    {
        int index = -1;
        WChannel added = null;
        m_group.ChannelsAddedEvent += (i, channels) => { index = i; added = channels.Single(); };
        m_group.AddMathChannel();
        // Index 2 is the position just after the two head channels.
        Assert.Equal(2, index);
        Assert.Same(added, m_group.Channels.Last());
        Assert.Same(added, m_group.GetMathChannel(added.Id));
    }

    [Fact]
    public void RemovingTheSelectedChannelClearsTheSelectionBeforeReportingIt()
    {
        List<string> events = new List<string>();
        WChannel second = m_group.Channels.Last();
        m_group.SelectedChannel = second;
        // The handler reads SelectedChannel when it fires, so the entry shows whether the
        // selection was cleared before the event.
        m_group.ChannelSelectionChangedEvent += () => events.Add("selection " + m_group.SelectedChannel);
        m_group.ChannelRemovedEvent += c => events.Add("removed " + c.Name);

        m_group.RemoveChannel(second);
        // Removing a channel that is already gone must change nothing and raise nothing.
        m_group.RemoveChannel(second);

        // The "selection " entry with nothing after it shows the selection was cleared, and it
        // comes before the removal report.
        Assert.Equal(new[] { "selection ", "removed B" }, events);
        Assert.Equal(new[] { "A" }, m_group.Channels.Select(c => c.Name));
    }

    [Fact]
    public unsafe void LogChannelsOfferNoLiveOnlyGraphAndNoTimeGraphWithoutTimestamps()
    {
        CLogChannelGroup* native = (CLogChannelGroup*)Module1.@new((uint)sizeof(CLogChannelGroup));
        native->m_channelCount = 2;
        native->m_channels = (CLogChannel*)Module1.@new((uint)(2 * sizeof(CLogChannel)));
        // Only the second channel is marked as having time stamps. The first therefore offers only
        // Histogram, while the second also offers Line and Stability.
        native->m_channels[1].m_channel.m_hasTimestamps = true;
        WLogChannelGroup group = new WLogChannelGroup(native);

        Assert.Equal(new[] { GraphType.Histogram }, group.Channels.First().GraphSetup.AvailableGraphTypes);
        Assert.Equal(new[] { GraphType.Line, GraphType.Histogram, GraphType.Stability }, group.Channels.Last().GraphSetup.AvailableGraphTypes);
        Assert.True(group.GraphSetup.IsLogViewer);
    }
}
