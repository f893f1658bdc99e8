using IxleNo;

namespace LastVersionUA.Models
{
    /// <summary>
    /// App model for Vento; it is built from the IDevice the view model is given.
    /// </summary>
    public class VentilatorModel : IxleNo.Vento
    {
        public VentilatorModel(IDevice device) : base(device)
        {
        }
    }
}
