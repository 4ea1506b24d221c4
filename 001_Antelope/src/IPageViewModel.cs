/*
 * Gives each page view model a read-only display name.
 */
namespace Antelope
{
    public interface IPageViewModel
    {
        string Name { get; }
    }
}
