// Stand-in for AdkNetWrapper, Visma's ADK (a Windows library bound to the Visma program): only the
// members that the VismaSPCS plugin calls. AdkOpen reads the company's records from the file
// adkdata.txt in the company folder: one record a line, its data type first, then "field=value"
// pairs, all separated by tabs. Records are kept in file order, whatever the sort order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace AdkNetWrapper
{
    public static class Api
    {
        public struct ADKERROR
        {
            public int lRc;
        }

        public enum ADK_SORT_ORDER { ADK_SORT_PRIMARY = 1, ADK_SORT_SECONDARY = 2, ADK_SORT_FIFTH = 5 }

        private const int OpenFailed = 1, NoRecord = 78, EndOfData = 79, NotFound = 115;

        private class Cursor
        {
            public List<Dictionary<int, string>> Records;
            public int Position;
            public int KeyField;
            public double Key;
        }

        private static List<KeyValuePair<int, Dictionary<int, string>>> _records;
        private static readonly Dictionary<int, Cursor> _cursors = new Dictionary<int, Cursor>();
        private static int _lastHandle;
        private static string _errorText = "";

        private static ADKERROR Rc(int rc)
        {
            return new ADKERROR { lRc = rc };
        }

        public static ADKERROR AdkOpen(ref string systemPath, ref string companyPath)
        {
            var file = Path.Combine(companyPath ?? "", "adkdata.txt");
            if (!Directory.Exists(systemPath) || !File.Exists(file))
            {
                _errorText = "Kunde inte öppna företaget: " + (Directory.Exists(systemPath) ? file : systemPath) + " saknas.";
                return Rc(OpenFailed);
            }
            _records = new List<KeyValuePair<int, Dictionary<int, string>>>();
            foreach (var line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
            {
                var parts = line.Split('\t');
                var fields = parts.Skip(1).Select(p => p.Split(new[] { '=' }, 2))
                    .ToDictionary(p => int.Parse(p[0]), p => p.Length > 1 ? p[1] : "");
                _records.Add(new KeyValuePair<int, Dictionary<int, string>>(int.Parse(parts[0]), fields));
            }
            return Rc(0);
        }

        /// <summary>
        /// The error and type arguments are ignored here, and the text is always that of the last
        /// failed AdkOpen, whereas the ADK describes the error it is given.
        /// </summary>
        public static void AdkGetErrorText(ref ADKERROR error, int type, ref string text, int length)
        {
            text = _errorText.Length < length ? _errorText : _errorText.Substring(0, length - 1);
        }

        public static void AdkClose()
        {
            _records = null;
            _cursors.Clear();
        }

        public static int AdkCreateData(int dataType)
        {
            _cursors[++_lastHandle] = new Cursor { Records = _records.Where(r => r.Key == dataType).Select(r => r.Value).ToList() };
            return _lastHandle;
        }

        public static ADKERROR AdkDelete(int data)
        {
            _cursors.Remove(data);
            return Rc(0);
        }

        public static ADKERROR AdkSetSortOrder(int data, ADK_SORT_ORDER order)
        {
            return Rc(0);
        }

        public static ADKERROR AdkFirst(int data)
        {
            var cursor = _cursors[data];
            cursor.Position = 0;
            return Rc(cursor.Records.Count > 0 ? 0 : NoRecord);
        }

        public static ADKERROR AdkNext(int data)
        {
            var cursor = _cursors[data];
            if (cursor.Position + 1 >= cursor.Records.Count)
                return Rc(EndOfData);
            cursor.Position++;
            return Rc(0);
        }

        private static string Field(int data, int field)
        {
            var cursor = _cursors[data];
            string value;
            if (cursor.Position >= cursor.Records.Count || !cursor.Records[cursor.Position].TryGetValue(field, out value))
                return "";
            return value;
        }

        public static ADKERROR AdkGetStr(int data, int field, ref string value, int length)
        {
            var text = Field(data, field);
            value = text.Length < length ? text : text.Substring(0, length - 1);
            return Rc(0);
        }

        public static ADKERROR AdkGetDouble(int data, int field, ref double value)
        {
            var text = Field(data, field);
            value = text.Length > 0 ? double.Parse(text, CultureInfo.InvariantCulture) : 0;
            return Rc(0);
        }

        /// <summary>
        /// The ADK sets the field's value in the data object, but this stub only stores the value
        /// as the key that AdkFind looks for. It keeps one key field at a time, and a later call
        /// replaces the earlier one.
        /// </summary>
        public static ADKERROR AdkSetDouble(int data, int field, double value)
        {
            _cursors[data].KeyField = field;
            _cursors[data].Key = value;
            return Rc(0);
        }

        public static ADKERROR AdkFind(int data)
        {
            var cursor = _cursors[data];
            var index = cursor.Records.FindIndex(r => r.ContainsKey(cursor.KeyField)
                && double.Parse(r[cursor.KeyField], CultureInfo.InvariantCulture) == cursor.Key);
            if (index < 0)
                return Rc(NotFound);
            cursor.Position = index;
            return Rc(0);
        }
    }
}
