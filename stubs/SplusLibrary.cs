// Stand-in for the Crestron control processor's runtime (Crestron.Logos.SplusLibrary): only what the module calls.
using System;
using System.Text.RegularExpressions;
using Crestron.Logos.SplusObjects;

namespace Crestron.Logos.SplusLibrary
{
    public static class Functions
    {
        public static bool TestForTrue(int value) { return value != 0; }

        // Blocks until the delimiter is in the buffer, then cuts everything up to and including it out.
        public static string Gather(string delimiter, BufferInput input) { return input.Gather(delimiter); }

        // 1-based position of the first match, 0 if none.
        public static int Find(string match, CrestronString source)
        {
            return source.Text.IndexOf(match, StringComparison.Ordinal) + 1;
        }

        public static int FindNoCase(string match, CrestronString source)
        {
            return source.Text.IndexOf(match, StringComparison.OrdinalIgnoreCase) + 1;
        }

        public static string Left(CrestronString source, int count)
        {
            return source.Text.Substring(0, Math.Min(count, source.Text.Length));
        }

        // Cuts the first count characters off source and returns them; source keeps the rest.
        public static string Remove(int count, CrestronString source)
        {
            count = Math.Min(count, source.Text.Length);
            string removed = source.Text.Substring(0, count);
            source.Text = source.Text.Substring(count);
            return removed;
        }

        // Cuts everything up to and including the first match off source and returns it.
        public static string Remove(string match, CrestronString source)
        {
            int position = Find(match, source);
            return position == 0 ? "" : Remove(position - 1 + match.Length, source);
        }

        // The value of the first run of digits, 0 if none.
        public static int Atoi(CrestronString source)
        {
            Match digits = Regex.Match(source.Text, "[0-9]+");
            return digits.Success ? int.Parse(digits.Value) : 0;
        }
    }
}
