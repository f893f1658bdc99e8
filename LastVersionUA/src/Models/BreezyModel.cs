using IxleNo;

namespace LastVersionUA.Models
{
    /// <summary>
    /// App model for Breezy; it is built from the IDevice the view model is given.
    /// </summary>
    public class BreezyModel : Breezy
    {
        public BreezyModel(IDevice device) : base(device)
        {
        }
    }
}
