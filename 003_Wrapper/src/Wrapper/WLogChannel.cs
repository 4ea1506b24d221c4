using System;
using System.Collections.Generic;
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

		public unsafe string SensorType
		{
			get
			{
				string type = new string(m_channel->m_sensorType);
				GC.KeepAlive(this);
				return type;
			}
		}

		public unsafe string SerialNumber
		{
			get
			{
				string serialNumber = new string(m_channel->m_serialNumber);
				GC.KeepAlive(this);
				return serialNumber;
			}
		}

		/// <summary>
		/// The channel, its sensor's type and serial number, as the log file names them.
		/// </summary>
		public string ChannelInfo
		{
			get { return BriefTitle + " " + SensorType + " s/n:" + SerialNumber; }
		}

		/// <summary>
		/// The head settings the log file recorded for the channel.
		/// </summary>
		public unsafe IList<WLogSetting> LogSettings
		{
			get
			{
				List<WLogSetting> settings = new List<WLogSetting>();
				for (int i = 0; i < m_channel->m_settingCount; i++)
					settings.Add(new WLogSetting(new string(m_channel->m_settings[i].name), new string(m_channel->m_settings[i].value)));
				GC.KeepAlive(this);
				return settings;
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
