/*
 * Wraps a native math channel over the shared WChannel base and exposes its pointer cast back to
 * the math type. BadFormula carries a message and a position for a formula error.
 */
using System;
using cliext;
using CliUtil;

namespace Wrapper
{
	public class WMathChannel : WChannel
	{
		public class BadFormula : Exception
		{
			public string Message;

			public int Location;

			public BadFormula(string message, int location)
			{
				Message = message;
				Location = location;
			}
		}

		internal unsafe WMathChannel(CMathChannel* channel, GraphChannelSetup graphSetup)
			:
			base((CChannel*)channel, graphSetup)
		{
		}

		public unsafe CMathChannel* GetNative()
		{
			return (CMathChannel*)nativeChannel;
		}

		private unsafe CMathChannel* m_channel
		{
			get { return (CMathChannel*)nativeChannel; }
		}
	}
}
