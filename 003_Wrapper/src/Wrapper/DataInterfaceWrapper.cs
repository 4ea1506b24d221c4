/*
 * Two plain public-field classes carry file details and instrument identity, with no validation or
 * behaviour of their own.
 */
using System;

namespace Wrapper
{
	public class WFileInfo
	{
		public int index;
		public uint size;
		public String mode;
		public String units;
		public String headName;
		public String headSerialNumber;
		public int timeStep;
	}

	public class WInstrumentInfo
	{
		public String serialNumber;
		public String romVersion;
	}
}
