/*
 * These are thin container types over vector_impl. MathChannelVector adds generic enumeration from
 * offset 0, and CloneableWFileInfoList exposes its element count as Count.
 */
using System.Collections.Generic;

namespace cliext
{
	internal class MathChannelVector
		: cliext.impl.MathChannelVectorImpl, IEnumerable<Wrapper.WMathChannel>
	{
		public IEnumerator<Wrapper.WMathChannel> GetEnumerator()
		{
			return (new Microsoft.VisualC.StlClr.VectorEnumerator<Wrapper.WMathChannel>(this, 0));
		}
	}

	internal class CloneableWFileInfoList
		: cliext.impl.FileInfoVectorImpl
	{
		public int Count
		{
			get { return (_Mysize); }
		}
	}

	internal class ChannelVector
		: cliext.impl.vector_impl<object>
	{
	}

	internal class VectorIteratorBase
	{
	}
}
