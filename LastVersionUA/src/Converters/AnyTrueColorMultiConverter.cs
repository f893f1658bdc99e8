/*
 * Picks a button colour (enabled, disabled or active) from several bound values. The optional
 * string parameter is split on ';' and two readers use the same pieces. Pieces shaped "index:text"
 * become rules, and the first three pieces are read as the enabled, disabled and active colour
 * names. Every value without a rule must be positive or true for the enabled state. When the state
 * is enabled and at least one rule exists, every ruled value's string form must equal its rule
 * text to get the active colour. The rules are kept in an instance list that is rebuilt on each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace LastVersionUA.Converters
{
    public class AnyTrueColorMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Holds (value index, expected string) pairs parsed from the parameter. They are used by
        /// both CheckEnableColorValue and CheckActiveIsTrue.
        /// </summary>
        private List<(int, string)> Rulles { get; set; } = new List<(int, string)>();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null array, or a target that cannot hold a Color, returns false instead of a
            // colour.
            if (values == null || !targetType.IsAssignableFrom(typeof(Xamarin.Forms.Color)))
                return false;

            // Declared outside the try so the catch can still choose between the enabled and
            // disabled resource colours.
            bool IsEnable = true;
            try
            {
                // Clearing first stops rules from an earlier call on this instance from carrying
                // into this one.
                Rulles.Clear();
                Color _enable = (Color)Application.Current.Resources["ButtonColorApp"];
                Color _disable = (Color)Application.Current.Resources["ButtonDisabledApp"];
                // Active defaults to the same resource as enabled, so without a parameter the
                // active and enabled results look the same.
                Color _Active = (Color)Application.Current.Resources["ButtonColorApp"];

                if (parameter != null && parameter is string)
                {
                    (_enable, _disable, _Active) = ParseParametr(parameter as string);
                }


                IsEnable = CheckEnableColorValue(values);

                // Example: for the parameter "Red;Gray;Blue;1:True", only "1:True" becomes a rule,
                // since "Red" is not an integer. With the values {true, true}, index 0 has no rule
                // and is true, so the state is enabled. Index 1 gives "True", which matches the
                // rule, so the result is Blue.
                if (Rulles.Count >= 1 & IsEnable)
                {
                    return CheckActiveIsTrue(values) ? _Active : _enable;
                }
                return IsEnable ? _enable : _disable;
            }
            catch (Exception)
            {
                // Any exception lands here, such as a missing resource, a rule index past the end
                // of values, or a null ruled value. The result then falls back to the two resource
                // colours.
                return IsEnable ? (Color)Application.Current.Resources["ButtonColorApp"] : (Color)Application.Current.Resources["ButtonDisabledApp"];
            }

        }

        /// <summary>
        /// All rules must match, and the first mismatch returns false; with no rules the result is
        /// false. The comparison uses ToString, so a bool matches only "True" or "False" with that
        /// exact casing.
        /// </summary>
        private bool CheckActiveIsTrue(object[] values)
        {
            bool isEnable = false;
            foreach (var i in Rulles)
            {
                if (values[i.Item1].ToString() == i.Item2)
                {
                    isEnable = true;
                }
                else
                    return false;
            }

            return isEnable;
        }


        /// <summary>
        /// Rules are parsed before colours, and both read the full piece array.
        /// </summary>
        private (Color, Color, Color) ParseParametr(string v)
        {
            var split = v.Split(new char[] { ';' });
            if (split != null && split.Length > 0)
            {
                ChangeRulles(split);
                return ChangeColors(split);
            }
            return ((Color)Application.Current.Resources["ButtonColorApp"], (Color)Application.Current.Resources["ButtonDisabledApp"], (Color)Application.Current.Resources["ButtonColorApp"]);
        }

        private void ChangeRulles(string[] split)
        {
            foreach (var Rules in split)
            {
                // A piece such as "5" with no ':' parses as an integer and then throws on
                // value[1]. Convert's catch then returns a resource colour.
                string[] value = Rules.Split(new char[] { ':' });
                if (int.TryParse(value[0], out int i))
                {
                    Rulles.Add((i, value[1]));
                }
            }
        }
        /// <summary>
        /// Empty pieces keep the resource default, so ";;Blue" changes only the active colour.
        /// </summary>
        private (Color, Color, Color) ChangeColors(string[] split)
        {
            Color enable = (Color)Application.Current.Resources["ButtonColorApp"];
            Color disable = (Color)Application.Current.Resources["ButtonDisabledApp"];
            Color active = (Color)Application.Current.Resources["ButtonColorApp"];

            if (split.Length >= 1 && split[0] != null && split[0] != "")
            {
                enable = CheckColor(split[0]);
            }
            if (split.Length >= 2 && split[1] != null && split[1] != "")
            {
                disable = CheckColor(split[1]);
            }
            if (split.Length >= 3 && split[2] != null && split[2] != "")
            {
                active = CheckColor(split[2]);
            }
            return (enable, disable, active);
        }

        /// <summary>
        /// A few names map to fixed Xamarin colours or to the two app resources. Any other name
        /// goes through System.Drawing.Color.FromName.
        /// </summary>
        private Color CheckColor(string str)
        {
            switch (str)
            {
                case "Black":
                    return Color.Black;
                case "White":
                    return Color.White;
                case "Red":
                    return Color.Red;
                case "Blue":
                    return Color.Blue;
                case "Green":
                    return Color.Green;
                case "ButtonColorApp":
                    return (Color)Application.Current.Resources["ButtonColorApp"];

                case "ButtonDisabledApp":
                    return (Color)Application.Current.Resources["ButtonDisabledApp"];
                default:
                    return (Color)System.Drawing.Color.FromName(str);
            }
        }

        /// <summary>
        /// Only values with no rule at their index are checked. Any value of an unlisted type is
        /// skipped, and the values after it are still checked.
        /// </summary>
        private bool CheckEnableColorValue(object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {

                object rules = GetRulles(i);
                if (values[i] != null && rules == null)
                {
                    switch (values[i].GetType().Name)
                    {
                        case "Byte":
                            if ((byte)values[i] <= 0)
                                return false;
                            break;
                        case "Boolean":
                            if ((bool)values[i] == false)
                                return false;
                            break;
                        case "Int16":
                        case "Int32":
                        case "Int64":
                            // Each integer width is widened to long before the check.
                            if (System.Convert.ToInt64(values[i]) <= 0)
                                return false;
                            break;
                        default:
                            break;
                    }
                }
            }
            return true;
        }

        private object GetRulles(int i)

        {
            try
            {
                // When nothing matches, FirstOrDefault returns a default tuple whose string is
                // null, so null means "no rule at this index".
                return Rulles.FirstOrDefault(x => x.Item1 == i).Item2;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
