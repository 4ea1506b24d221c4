/*
 * Page view model whose only content is its fixed page name.
 */
using Wrapper;

namespace Antelope
{
    public class EmptyViewViewModel : ViewModelBase, IPageViewModel
    {
        public string Name { get { return "EmptyView"; } }
    }
}
