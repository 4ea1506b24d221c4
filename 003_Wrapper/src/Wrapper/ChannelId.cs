using System;

namespace Wrapper
{
    /// <summary>
    /// Managed copy of a native channel id; equal values name the same channel.
    /// </summary>
    public struct ChannelId : IEquatable<ChannelId>
    {
        public ChannelId(int value) { Value = value; }

        public int Value { get; }

        public bool Equals(ChannelId other) { return Value == other.Value; }
        public override bool Equals(object obj) { return obj is ChannelId && Equals((ChannelId)obj); }
        public override int GetHashCode() { return Value; }

        public static bool operator ==(ChannelId lhs, ChannelId rhs) { return lhs.Value == rhs.Value; }
        public static bool operator !=(ChannelId lhs, ChannelId rhs) { return lhs.Value != rhs.Value; }
    }
}
