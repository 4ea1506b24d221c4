/*
 * A bindable list preloaded with the values 10 through 100 in steps of 10.
 */
using System.Collections.ObjectModel;

namespace Antelope
{
	public class PulseCountList : ObservableCollection<int>
	{
		public PulseCountList()
		{
			Add(10);
			Add(20);
			Add(30);
			Add(40);
			Add(50);
			Add(60);
			Add(70);
			Add(80);
			Add(90);
			Add(100);
		}

	}
}
