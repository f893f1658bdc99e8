/*
 * Keeps a mutable list of IParametr entries and answers whether a parameter is in it. Entries can
 * be added as objects or as raw byte or ushort codes; a code is first looked up in the static
 * Parametr.Parametrs registry, and an unknown code gets a new Parametr. Every Add and Remove
 * returns the same List instance, so calls can be chained.
 */
using System.Collections.Generic;
using System.Linq;

namespace IxleNo
{
    public class ParametrSkipModule : IParametrsSkipModule<IParametr>
    {
        public ParametrSkipModule()
        {
            List = new List<IParametr>();
        }

        public List<IParametr> List { get; set; }

        /// <summary>
        /// A null argument is ignored. Duplicates are not checked, so adding the same parameter
        /// twice stores it twice.
        /// </summary>
        public List<IParametr> Add(IParametr parametr)
        {
            if (parametr != null)
            {
                List.Add(parametr);
            }

            return List;
        }

        /// <summary>
        /// A code found in the registry adds that shared registry object. An unknown code still
        /// gets an entry, whose first constructor argument is the decimal text of the code: for 12
        /// it is "12".
        /// </summary>
        public List<IParametr> Add(byte parametr)
        {
            var existParametr = Parametr.Parametrs.FirstOrDefault(x => x.ConstValue == parametr);
            if (existParametr != null)
            {
                List.Add(existParametr);
            }
            else
            {
                List.Add(new Parametr(parametr.ToString(), parametr, null, null, 0, null, null));
            }

            return List;
        }

        public List<IParametr> Add(ushort parametr)
        {
            var existParametr = Parametr.Parametrs.FirstOrDefault(x => x.ConstValue == parametr);
            if (existParametr != null)
            {
                List.Add(existParametr);
            }
            else
            {
                List.Add(new Parametr(parametr.ToString(), parametr, null, null, 0, null, null));
            }

            return List;
        }

        /// <summary>
        /// Removes only the first matching occurrence, by List.Remove's equality. The byte and
        /// ushort overloads instead remove every entry with a matching ConstValue.
        /// </summary>
        public List<IParametr> Remove(IParametr parametr)
        {
            if (parametr != null)
            {
                List.Remove(parametr);
            }

            return List;
        }

        public List<IParametr> Remove(byte parametr)
        {
            List.RemoveAll(x => x.ConstValue == parametr);

            return List;
        }

        public List<IParametr> Remove(ushort parametr)
        {
            List.RemoveAll(x => x.ConstValue == parametr);

            return List;
        }

        /// <summary>
        /// A boxed int matches none of the handled types, so Check(5) returns false even when an
        /// entry has ConstValue 5; pass (byte)5 or (ushort)5 instead. An IParametr matches any
        /// entry with the same ConstValue, not only the same instance.
        /// </summary>
        public bool Check(object parametr)
        {
            if (parametr is byte param)
            {
                return List.FirstOrDefault(x => x.ConstValue == (byte)parametr) != null;
            }
            if(parametr is IParametr param1)
            {
                return List.FirstOrDefault(x => x.ConstValue == ((IParametr)parametr).ConstValue) != null;
            }
            if(parametr is ushort param2)
            {
                return List.FirstOrDefault(x => x.ConstValue == (ushort)parametr) != null;
            }

            return false;
        }
    }
}
