/*
 * Checks an Entry's text against an email pattern whenever the trigger fires, and paints the entry
 * red when the text does not match.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace LastVersionUA.Trigers
{
    public class EmaiValidationTriggerAction : TriggerAction<Entry>
    {
        protected override void Invoke(Entry entry)
        {
            // Null text counts as empty, which fails the pattern. IgnoreCase lets uppercase
            // letters match the lowercase ranges.
            bool isValid = Regex.IsMatch(entry.Text ?? string.Empty, @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-0-9a-z]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase);
            // Color.Default restores the normal background once the text becomes valid again.
            entry.BackgroundColor = isValid ? Color.Default : Color.Red;
        }
    }
}
