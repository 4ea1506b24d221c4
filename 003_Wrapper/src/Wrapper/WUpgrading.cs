/*
 * Empty base class that InstrumentInfo uses to hold WInternalUpgrading.
 */
using cliext;
using boost;
using CliUtil;

namespace Wrapper
{
	public class WUpgrading
	{
	}
}
