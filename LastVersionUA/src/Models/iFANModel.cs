/*
 * Subclass of iFAN that adds no members; both of its constructors forward to iFAN's.
 */
using IxleNo;

namespace LastVersionUA.Models
{
    public class iFANModel : iFAN
    {
        public iFANModel()
        {
        }
        public iFANModel(IDevice device) : base(device)
        {

        }
    }
}
