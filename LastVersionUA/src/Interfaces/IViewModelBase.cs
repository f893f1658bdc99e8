/*
 * View model contract with a single settable Download flag.
 */
namespace LastVersionUA.Interfaces
{
    public interface IViewModelBase
    {
        bool Download { get; set; }
    }
}
