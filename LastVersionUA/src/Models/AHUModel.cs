using IxleNo;

namespace LastVersionUA.Models
{
    /// <summary>
    /// App model for AHU; it is built from the IDevice the view model is given.
    /// </summary>
    public class AHUModel : AHU
    {
        public AHUModel(IDevice device) : base(device)
        {
        }
    }
}
