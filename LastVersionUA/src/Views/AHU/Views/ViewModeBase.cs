/*
 * Defines a class with no state whose only member is an empty parameterless constructor.
 */
using NLog;

namespace LastVersionUA.Views.AHU.Views
{
    public class ViewModeBase
    {
        public ViewModeBase()
        {
        }
    }
}
