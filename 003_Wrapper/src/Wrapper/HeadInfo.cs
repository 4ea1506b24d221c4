using System;

namespace Wrapper
{
	public class HeadInfo
	{
		/// <summary>
		/// The head as detection found it.
		/// </summary>
		public unsafe HeadInfo(CHead* head)
		{
			Name = new string(head->m_name);
			SerialNumber = new string(head->m_serialNumber);
			TypeName = new string(head->m_typeName);
			Type = (HeadType)head->m_type;
			Status = (HardwareStatus)head->m_status;
			CanBeOpened = head->m_canBeOpened;
			NextCalibration = head->m_nextCalibration == 0 ? (DateTime?)null : new DateTime(head->m_nextCalibration);
			Head = new HeadPtr(head);
			FullCaption = new string(head->m_fullCaption);
			IsIntegratedHead = head->m_isIntegrated;
			Upgrading = head->m_upgrading == null ? null : new WInternalUpgrading(head->m_upgrading);
		}

		public string Name = null;
		/// <summary>
		/// SerialNumber is the alphanumeric serial number of the head.
		/// </summary>
		public string SerialNumber;

		public string FullCaption;
		
		public string ShortCaption;

		public bool CanBeOpened;

		public HardwareStatus Status;

		public HeadType Type;
		
		public string TypeName;

		public bool IsIntegratedHead;

		public CWZeroing Zeroing = null;

		/// <summary>
		/// Upgrade wrapper
		/// </summary>
		public WInternalUpgrading Upgrading = null;

		public DateTime? NextCalibration = null;

		/// <summary>
		/// Dummy pointer - needed for change head setting to communicate with head it's supposed to change setting for.
		/// Structure/wrapper: equals works as desired
		/// </summary>
		public HeadPtr Head;
		#region Nested Class: HeadPtr
		
		/// <summary>
		/// head pointer for direct method calling
		/// </summary>
		public class HeadPtr : IEquatable<HeadPtr>
		{
			public unsafe HeadPtr(CHead* value)
			{
				this.value = value;
			}

			public unsafe HeadPtr()
			{
				value = null;
			}

			public unsafe CHead* value;


			public override bool Equals(object other)
			{
				return this.Equals(other as HeadPtr);
			}

			/// <summary>
			/// Equal when both wrap the same native head address, whatever the wrapper instances; a
			/// null other is never equal.
			/// </summary>
			public unsafe virtual bool Equals(HeadPtr other)
			{
				return !ReferenceEquals(other, null) && value == other.value;
			}

			public unsafe override int GetHashCode()
			{
				// Hash is the address cast to int, so equal pointers always give equal hashes; on
				// 64-bit the upper bits are dropped.
				return (int)value;
			}

			public static bool operator ==(HeadPtr lhs, HeadPtr rhs)
			{
				// Two nulls compare equal; a null and a non-null never do.
				if (ReferenceEquals(lhs, null))
					return ReferenceEquals(rhs, null);

				return lhs.Equals(rhs);
			}

			public static bool operator !=(HeadPtr lhs, HeadPtr rhs)
			{
				return !(lhs == rhs);
			}

				/// <summary>
				/// False for a HeadPtr made by the parameterless constructor.
				/// </summary>
				public unsafe bool IsValid { get { return value != null; } }
		}
		#endregion Class: 
	}
}
