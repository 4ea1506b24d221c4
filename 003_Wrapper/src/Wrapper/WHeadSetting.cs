using System;
using System.Collections.Generic;
using cliext;
using CliUtil;

namespace Wrapper
{
	/// <summary>
	/// One setting of a head, such as its range or its wavelength, with the values it offers.
	/// </summary>
	public class WHeadSetting
	{
		/// <summary>
		/// Stores the native setting pointer as given, without copying or owning it.
		/// </summary>
		public unsafe WHeadSetting(CHeadSetting* setting)
		{
			m_setting = setting;
		}

		private unsafe CHeadSetting* m_setting;

		public unsafe string Name { get { var ret = new string(m_setting->m_name); GC.KeepAlive(this); return ret; } }
		public unsafe string Units { get { var ret = new string(m_setting->m_units); GC.KeepAlive(this); return ret; } }

		/// <summary>
		/// The values as the head shows them; CurrentIndex points into this list.
		/// </summary>
		public unsafe IList<string> Values
		{
			get
			{
				List<string> values = new List<string>();
				for (int i = 0; i < m_setting->m_values.m_count; i++)
					values.Add(new string(m_setting->m_values.Item(i)));
				GC.KeepAlive(this);
				return values;
			}
		}

		public unsafe int CurrentIndex { get { var ret = m_setting->m_current; GC.KeepAlive(this); return ret; } }
		public unsafe bool IsEnabled { get { var ret = m_setting->m_enabled; GC.KeepAlive(this); return ret; } }
		public unsafe bool CanAdd { get { var ret = m_setting->m_canAdd; GC.KeepAlive(this); return ret; } }
		public unsafe bool CanModify { get { var ret = m_setting->m_canModify; GC.KeepAlive(this); return ret; } }
		public unsafe bool CanRemove { get { var ret = m_setting->m_canRemove; GC.KeepAlive(this); return ret; } }

		/// <summary>
		/// Bounds of a value that Add or Modify may give.
		/// </summary>
		public unsafe double Min { get { var ret = m_setting->m_min; GC.KeepAlive(this); return ret; } }
		public unsafe double Max { get { var ret = m_setting->m_max; GC.KeepAlive(this); return ret; } }

		/// <summary>
		/// Selects the value at index; message is the head's note on the change, or null.
		/// </summary>
		public unsafe void Set(int index, out string message)
		{
			message = m_setting->Set(index);
			GC.KeepAlive(this);
		}

		public unsafe void Add(double value) { m_setting->Add(value); GC.KeepAlive(this); }
		public unsafe void Modify(int index, double value) { m_setting->Modify(index, value); GC.KeepAlive(this); }
		public unsafe void Remove(int index) { m_setting->Remove(index); GC.KeepAlive(this); }
	}
}
