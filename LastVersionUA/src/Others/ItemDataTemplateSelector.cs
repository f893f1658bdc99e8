/*
 * Returns TwoItemsTemplate for every item, whatever the item or its container.
 */
using Xamarin.Forms;

namespace LastVersionUA.Others
{
    public class ItemDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TwoItemsTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return TwoItemsTemplate;
        }
    }
}
