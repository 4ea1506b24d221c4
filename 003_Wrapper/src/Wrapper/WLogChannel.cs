using System;
using cliext;
using CliUtil;

namespace Wrapper
{
	public class WLogChannel : WChannel
	{
		public unsafe bool IsHeadChannel
		{
			get
			{
				// KeepAlive after the native call keeps this wrapper from being collected while
				// helpers still uses m_channel.
				bool retb = helpers.IsHeadChannel(m_channel);
				//NOTE: The garbage collection might kill this object:
				GC.KeepAlive(this);
				return retb;
			}
		}

		internal unsafe WLogChannel(CLogChannel* channel, GraphChannelSetup graphSetup)
			:
			base((CChannel*)channel, graphSetup)
		{
		}

		/// <summary>
		/// Casting back is valid because the constructor passed a CLogChannel up to the base as
		/// CChannel.
		/// </summary>
		internal unsafe CLogChannel* m_channel
		{
			get { return (CLogChannel*)nativeChannel; }
		}
	}
}
