/*
 * Lets a manager place a custom View for an Edit, Delete or Cloud action and later restore the
 * context action views.
 */
using Xamarin.Forms;

namespace LastVersionUA.Renderers
{
    public enum ContextTypes
    {
        Edit,
        Delete,
        Cloud
    }

    public interface ICustomContextActionsManager
    {
        void SetCustomView(View color, ContextTypes name);

        void RestoreContextActionsViews();
    }
}
