// Stand-in for the Small Basic library's Primitive, written from the calls in src/_SmallBasicProgram.cs:
// a value that is text, a number (exact decimal, written with a decimal point) or an array.
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
    public struct Primitive
    {
        readonly string text;
        readonly Dictionary<string, Primitive> items;

        Primitive(string text, Dictionary<string, Primitive> items)
        {
            this.text = text;
            this.items = items;
        }

        public static implicit operator Primitive(string text) => new Primitive(text, null);
        public static implicit operator Primitive(int number) => Of(number);
        static Primitive Of(decimal number) => number.ToString("G29", CultureInfo.InvariantCulture);
        static Primitive Of(bool truth) => truth ? "True" : "False";

        internal bool IsNumber => decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
        internal decimal Number => decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : 0;
        internal int Count => items?.Count ?? 0;

        /// <summary>
        /// In this stub an array prints as empty text, whereas Small Basic writes an array out as
        /// its key=value pairs.
        /// </summary>
        public override string ToString() => text ?? "";

        public static Primitive operator +(Primitive a, Primitive b) =>
            a.IsNumber && b.IsNumber ? Of(a.Number + b.Number) : a.ToString() + b.ToString();
        public static Primitive operator -(Primitive a, Primitive b) => Of(a.Number - b.Number);
        public static Primitive operator *(Primitive a, Primitive b) => Of(a.Number * b.Number);
        public static Primitive operator /(Primitive a, Primitive b) => Of(a.Number / b.Number);
        public static Primitive operator <(Primitive a, Primitive b) => Of(a.Number < b.Number);
        public static Primitive operator >(Primitive a, Primitive b) => Of(a.Number > b.Number);
        public static Primitive operator <=(Primitive a, Primitive b) => Of(a.Number <= b.Number);
        public static Primitive operator >=(Primitive a, Primitive b) => Of(a.Number >= b.Number);
        public static Primitive operator ==(Primitive a, Primitive b) =>
            a.IsNumber && b.IsNumber ? Of(a.Number == b.Number) : Of(a.ToString() == b.ToString());
        public static Primitive operator !=(Primitive a, Primitive b) => Of(!ConvertToBoolean(a == b));

        public static bool ConvertToBoolean(Primitive value) => value.ToString() == "True";

        public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index)
        {
            var items = array.items == null ? new Dictionary<string, Primitive>() : new Dictionary<string, Primitive>(array.items);
            items[index.ToString()] = value;
            return new Primitive(null, items);
        }

        public static Primitive GetArrayValue(Primitive array, Primitive index) =>
            array.items != null && array.items.TryGetValue(index.ToString(), out var value) ? value : default;
    }
}
