/*
 * Page contract with a settable flag for whether the page is open.
 */
namespace LastVersionUA.Services.Interfaces
{
    public interface IStandartPage
    {
        bool PageIsOpen { get; set; }
    }
}
