/*
 * Small helpers over System.Xml that every Save/Load of the program uses. A value is kept as an
 * attribute of a named child element (<Name attr="value"/>), or as an attribute of the element
 * itself. Numbers and dates are written with the invariant culture unless the caller asks for
 * the current one; arrays are written as one attribute of space-separated numbers. Readers return
 * false and leave the target at its default (out) or unchanged (ref) when the element or attribute
 * is missing or its text does not parse. The members that callers use on an XmlDocument instance
 * are declared as extension methods, so both call forms reach the same code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Utilities.LogFileOutput;

namespace Utilities
{
    public static class XMLUtilities
    {
        #region Conversion helpers

        /// <summary>
        /// Text of one value. Doubles use "R" so that a written value reads back unchanged; dates use
        /// the round-trip pattern "o".
        /// </summary>
        private static string ValueToString(object value, bool bInvariant)
        {
            if (value == null)
                return string.Empty;

            IFormatProvider culture = bInvariant ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
            if (value is double)
                return ((double)value).ToString("R", culture);
            if (value is float)
                return ((float)value).ToString("R", culture);
            if (value is DateTime)
                return ((DateTime)value).ToString("o", culture);
            if (value is bool)
                return ((bool)value) ? "true" : "false";
            if (value is Enum)
                return value.ToString();
            if (value is double[])
                return ArrayToString((double[])value, -1, bInvariant);
            if (value is bool[])
                return ArrayToString((bool[])value);
            if (value is IFormattable)
                return ((IFormattable)value).ToString(null, culture);
            return value.ToString();
        }

        private static string ArrayToString(double[] values, int digits, bool bInvariant)
        {
            if (values == null)
                return string.Empty;

            IFormatProvider culture = bInvariant ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
            string format = digits >= 0 ? "F" + digits.ToString(CultureInfo.InvariantCulture) : "R";
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                if (i > 0)
                    sb.Append(' ');
                sb.Append(values[i].ToString(format, culture));
            }
            return sb.ToString();
        }

        private static string ArrayToString(bool[] values)
        {
            if (values == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                if (i > 0)
                    sb.Append(' ');
                sb.Append(values[i] ? "true" : "false");
            }
            return sb.ToString();
        }

        private static string[] SplitArray(string text)
        {
            return text.Split(new char[] { ' ', '\t', '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Parses text into the given type: string, the numeric types, bool, DateTime, enums (by name
        /// or number), double[] and bool[]. Numbers are tried invariant first, then in the current
        /// culture, so files written by older versions in a local culture still load.
        /// </summary>
        private static bool TryParse(Type type, string text, out object result)
        {
            result = null;
            if (text == null)
                return false;

            if (type == typeof(string))
            {
                result = text;
                return true;
            }

            string trimmed = text.Trim();
            if (type == typeof(double))
            {
                double d;
                if (double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ||
                    double.TryParse(trimmed, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
                {
                    result = d;
                    return true;
                }
                return false;
            }
            if (type == typeof(float))
            {
                float f;
                if (float.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ||
                    float.TryParse(trimmed, NumberStyles.Float, CultureInfo.CurrentCulture, out f))
                {
                    result = f;
                    return true;
                }
                return false;
            }
            if (type == typeof(int))
            {
                int i;
                if (int.TryParse(trimmed, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                {
                    result = i;
                    return true;
                }
                return false;
            }
            if (type == typeof(uint))
            {
                uint u;
                if (uint.TryParse(trimmed, NumberStyles.Integer, CultureInfo.InvariantCulture, out u))
                {
                    result = u;
                    return true;
                }
                return false;
            }
            if (type == typeof(long))
            {
                long l;
                if (long.TryParse(trimmed, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                {
                    result = l;
                    return true;
                }
                return false;
            }
            if (type == typeof(short))
            {
                short s;
                if (short.TryParse(trimmed, NumberStyles.Integer, CultureInfo.InvariantCulture, out s))
                {
                    result = s;
                    return true;
                }
                return false;
            }
            if (type == typeof(bool))
            {
                bool b;
                if (bool.TryParse(trimmed, out b))
                {
                    result = b;
                    return true;
                }
                // Older files store flags as 0/1.
                if (trimmed == "1" || trimmed == "0")
                {
                    result = trimmed == "1";
                    return true;
                }
                return false;
            }
            if (type == typeof(DateTime))
            {
                DateTime dt;
                if (DateTime.TryParse(trimmed, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dt) ||
                    DateTime.TryParse(trimmed, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
                {
                    result = dt;
                    return true;
                }
                return false;
            }
            if (type.IsEnum)
            {
                try
                {
                    result = Enum.Parse(type, trimmed, true);
                    return true;
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }
            if (type == typeof(double[]))
            {
                string[] parts = SplitArray(trimmed);
                double[] values = new double[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    object o;
                    if (!TryParse(typeof(double), parts[i], out o))
                        return false;
                    values[i] = (double)o;
                }
                result = values;
                return true;
            }
            if (type == typeof(bool[]))
            {
                string[] parts = SplitArray(trimmed);
                bool[] values = new bool[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    object o;
                    if (!TryParse(typeof(bool), parts[i], out o))
                        return false;
                    values[i] = (bool)o;
                }
                result = values;
                return true;
            }

            try
            {
                result = Convert.ChangeType(trimmed, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the parsed numbers into an existing array: at most count (or the array's length when
        /// count is negative) values are taken, and a null array is replaced by one of that size.
        /// </summary>
        private static bool FillArray(string text, ref double[] values, int count)
        {
            object o;
            if (!TryParse(typeof(double[]), text, out o))
                return false;

            double[] parsed = (double[])o;
            if (count < 0)
                count = values != null ? values.Length : parsed.Length;
            if (values == null || values.Length < count)
                values = new double[count];
            int n = Math.Min(count, parsed.Length);
            for (int i = 0; i < n; i++)
                values[i] = parsed[i];
            return parsed.Length >= count;
        }

        private static bool FillArray(string text, ref bool[] values, int count)
        {
            object o;
            if (!TryParse(typeof(bool[]), text, out o))
                return false;

            bool[] parsed = (bool[])o;
            if (count < 0)
                count = values != null ? values.Length : parsed.Length;
            if (values == null || values.Length < count)
                values = new bool[count];
            int n = Math.Min(count, parsed.Length);
            for (int i = 0; i < n; i++)
                values[i] = parsed[i];
            return parsed.Length >= count;
        }

        /// <summary>
        /// Text of the attribute, or null when the node, the element or the attribute is missing.
        /// </summary>
        private static string GetAttributeText(XmlNode elem, string attr)
        {
            if (elem == null || elem.Attributes == null)
                return null;
            XmlAttribute a = elem.Attributes[attr];
            return a == null ? null : a.Value;
        }

        private static string GetElementAttributeText(XmlDocument xmlDoc, XmlNode parent, string name, string attr)
        {
            return GetAttributeText(GetElement(xmlDoc, parent, name), attr);
        }

        #endregion

        #region Elements

        /// <summary>
        /// Appends an empty element named name to parent and returns it.
        /// </summary>
        public static XmlElement AddElement(XmlDocument xmlDoc, XmlNode parent, string name)
        {
            XmlElement elem = xmlDoc.CreateElement(name);
            parent.AppendChild(elem);
            return elem;
        }

        /// <summary>
        /// Same as AddElement.
        /// </summary>
        public static XmlElement CreateElement(XmlDocument xmlDoc, XmlNode parent, string name)
        {
            return AddElement(xmlDoc, parent, name);
        }

        /// <summary>
        /// Appends &lt;name attr="value"/&gt; to parent and returns the new element.
        /// </summary>
        public static XmlElement CreateElement(XmlDocument xmlDoc, XmlNode parent, string name, string attr, object value)
        {
            XmlElement elem = AddElement(xmlDoc, parent, name);
            AddAttribute(xmlDoc, elem, attr, value, true);
            return elem;
        }

        /// <summary>
        /// Appends &lt;name X=".." Y=".." Z=".."/&gt; from the first three values.
        /// </summary>
        public static void CreateElementXYZ(XmlDocument xmlDoc, XmlNode parent, string name, double[] xyz)
        {
            XmlElement elem = AddElement(xmlDoc, parent, name);
            AddAttribute(xmlDoc, elem, "X", xyz[0], true);
            AddAttribute(xmlDoc, elem, "Y", xyz[1], true);
            AddAttribute(xmlDoc, elem, "Z", xyz[2], true);
        }

        /// <summary>
        /// Appends &lt;name I=".." J=".." K=".."/&gt; from the first three values.
        /// </summary>
        public static void CreateElementIJK(XmlDocument xmlDoc, XmlNode parent, string name, double[] ijk)
        {
            XmlElement elem = AddElement(xmlDoc, parent, name);
            AddAttribute(xmlDoc, elem, "I", ijk[0], true);
            AddAttribute(xmlDoc, elem, "J", ijk[1], true);
            AddAttribute(xmlDoc, elem, "K", ijk[2], true);
        }

        /// <summary>
        /// Appends &lt;Property Name="name" Value="value"/&gt; to parent.
        /// </summary>
        public static void AddProperty(XmlDocument xmlDoc, XmlNode parent, string name, string value)
        {
            XmlElement elem = AddElement(xmlDoc, parent, "Property");
            AddAttribute(xmlDoc, elem, "Name", name, true);
            AddAttribute(xmlDoc, elem, "Value", value, true);
        }

        /// <summary>
        /// Appends &lt;DataField Type="type" Name="name"/&gt; to parent and returns it, so the caller
        /// can add the field's properties.
        /// </summary>
        public static XmlElement AddDataField(XmlDocument xmlDoc, XmlNode parent, PCDDataTypes type, string name)
        {
            XmlElement elem = AddElement(xmlDoc, parent, "DataField");
            AddAttribute(xmlDoc, elem, "Type", type, true);
            AddAttribute(xmlDoc, elem, "Name", name, true);
            return elem;
        }

        /// <summary>
        /// Appends one reported dimension of a feature to parent: a FeatureCmd element of the given
        /// type holding the axis or dimension name, the feature it belongs to, nominal, actual and
        /// the plus/minus tolerances, and the reference feature name.
        /// </summary>
        public static void AddLocationOutput(XmlDocument xmlDoc, XmlNode parent, PCDObjectTypes type, string axis, string featureName,
            double nominal, double actual, double plusTol, double minusTol, string reference)
        {
            AddLocationOutput(xmlDoc, parent, type, axis, featureName, nominal, actual, plusTol, minusTol, reference, null);
        }

        /// <summary>
        /// As the other overload, with a second reference (e.g. the datum of a relation) written when
        /// it is not null.
        /// </summary>
        public static void AddLocationOutput(XmlDocument xmlDoc, XmlNode parent, PCDObjectTypes type, string axis, string featureName,
            double nominal, double actual, double plusTol, double minusTol, string reference, string reference2)
        {
            XmlElement elem = CreateElement(xmlDoc, parent, "FeatureCmd", "Type", type);
            AddProperty(xmlDoc, elem, "ID", featureName);
            AddProperty(xmlDoc, elem, "Axis", axis);
            XmlElement dim = AddElement(xmlDoc, elem, "Dimension");
            AddAttribute(xmlDoc, dim, "Nominal", nominal, true);
            AddAttribute(xmlDoc, dim, "Actual", actual, true);
            // An angle deviation past a turn is folded back by 360, as GlobalUtility.getEvaluation
            // folds an ANGLE entry: nominal 360 against actual 0 deviates by 0, not -360.
            double deviation = actual - nominal;
            if (axis == "Angle" && Math.Abs(deviation) > 359)
                deviation -= Math.Sign(deviation) * 360.0;
            AddAttribute(xmlDoc, dim, "Deviation", deviation, true);
            AddAttribute(xmlDoc, dim, "PlusTol", plusTol, true);
            AddAttribute(xmlDoc, dim, "MinusTol", minusTol, true);
            AddProperty(xmlDoc, elem, "Reference", reference);
            if (reference2 != null)
                AddProperty(xmlDoc, elem, "Reference2", reference2);
        }

        /// <summary>
        /// The document element when its name is name, otherwise the first element of that name
        /// anywhere in the document; null when there is none.
        /// </summary>
        public static XmlElement GetRootElement(this XmlDocument xmlDoc, string name)
        {
            if (xmlDoc == null)
                return null;
            XmlElement root = xmlDoc.DocumentElement;
            if (root != null && root.Name == name)
                return root;
            XmlNodeList list = xmlDoc.GetElementsByTagName(name);
            return list.Count > 0 ? list[0] as XmlElement : null;
        }

        /// <summary>
        /// First direct child element of parent named name, or null (also for a null parent).
        /// </summary>
        public static XmlElement GetElement(this XmlDocument xmlDoc, XmlNode parent, string name)
        {
            if (parent == null)
                return null;
            foreach (XmlNode node in parent.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == name)
                    return (XmlElement)node;
            }
            return null;
        }

        /// <summary>
        /// As GetElement; with bCreate the element is appended when it is missing.
        /// </summary>
        public static XmlElement GetElement(this XmlDocument xmlDoc, XmlNode parent, string name, bool bCreate)
        {
            XmlElement elem = GetElement(xmlDoc, parent, name);
            if (elem == null && bCreate && parent != null)
                elem = AddElement(xmlDoc, parent, name);
            return elem;
        }

        #endregion

        #region Attributes - write

        /// <summary>
        /// Sets attribute attr of elem to the text of value (replacing an attribute of that name).
        /// With bInvariant false numbers and dates use the current culture.
        /// </summary>
        public static void AddAttribute(XmlDocument xmlDoc, XmlNode elem, string attr, object value, bool bInvariant = true)
        {
            XmlAttribute a = elem.Attributes[attr];
            if (a == null)
            {
                a = xmlDoc.CreateAttribute(attr);
                elem.Attributes.Append(a);
            }
            a.Value = ValueToString(value, bInvariant);
        }

        /// <summary>
        /// Writes a number with a fixed number of decimals.
        /// </summary>
        public static void AddAttribute(XmlDocument xmlDoc, XmlNode elem, string attr, double value, bool bInvariant, int digits)
        {
            AddAttribute(xmlDoc, elem, attr, new double[] { value }, bInvariant, digits);
        }

        /// <summary>
        /// Writes the numbers space-separated, each with digits decimals.
        /// </summary>
        public static void AddAttribute(XmlDocument xmlDoc, XmlNode elem, string attr, double[] values, bool bInvariant, int digits)
        {
            AddAttribute(xmlDoc, elem, attr, (object)ArrayToString(values, digits, bInvariant), bInvariant);
        }

        /// <summary>
        /// Writes the flags space-separated; digits is not used for flags.
        /// </summary>
        public static void AddAttribute(XmlDocument xmlDoc, XmlNode elem, string attr, bool[] values, bool bInvariant, int digits)
        {
            AddAttribute(xmlDoc, elem, attr, (object)ArrayToString(values), bInvariant);
        }

        /// <summary>
        /// Sets an attribute of elem itself, adding it when missing.
        /// </summary>
        public static void ReplaceAttribute(XmlDocument xmlDoc, XmlNode elem, string attr, object value)
        {
            AddAttribute(xmlDoc, elem, attr, value, true);
        }

        /// <summary>
        /// Sets attribute attr of the child element name of parent, creating the child when missing.
        /// </summary>
        public static void ReplaceElementAttribute(this XmlDocument xmlDoc, XmlNode parent, string name, string attr, object value)
        {
            XmlElement elem = GetElement(xmlDoc, parent, name, true);
            if (value is List<double>)
                value = ((List<double>)value).ToArray();
            AddAttribute(xmlDoc, elem, attr, value, true);
        }

        /// <summary>
        /// As ReplaceElementAttribute, numbers written with digits decimals.
        /// </summary>
        public static void ReplaceElementAttribute(this XmlDocument xmlDoc, XmlNode parent, string name, string attr, double[] values, int digits)
        {
            XmlElement elem = GetElement(xmlDoc, parent, name, true);
            AddAttribute(xmlDoc, elem, attr, values, true, digits);
        }

        #endregion

        #region Attributes - read

        /// <summary>
        /// The attribute node itself (its Value can be changed in place), or null.
        /// </summary>
        public static XmlNode GetAttribute(this XmlDocument xmlDoc, XmlNode elem, string attr)
        {
            if (elem == null || elem.Attributes == null)
                return null;
            return elem.Attributes[attr];
        }

        /// <summary>
        /// Reads attribute attr of elem as T; false and default(T) when missing or not parsable.
        /// </summary>
        public static bool GetAttribute<T>(this XmlDocument xmlDoc, XmlNode elem, string attr, out T value)
        {
            value = default(T);
            object o;
            if (!TryParse(typeof(T), GetAttributeText(elem, attr), out o))
                return false;
            value = (T)o;
            return true;
        }

        private static bool GetAttributeRef<T>(XmlNode elem, string attr, ref T value)
        {
            object o;
            if (!TryParse(typeof(T), GetAttributeText(elem, attr), out o))
                return false;
            value = (T)o;
            return true;
        }

        /// <summary>
        /// The ref forms keep the caller's value when the attribute is missing or does not parse.
        /// </summary>
        public static bool GetAttribute(this XmlDocument xmlDoc, XmlNode elem, string attr, ref string value)
        {
            return GetAttributeRef(elem, attr, ref value);
        }

        public static bool GetAttribute(this XmlDocument xmlDoc, XmlNode elem, string attr, ref int value)
        {
            return GetAttributeRef(elem, attr, ref value);
        }

        public static bool GetAttribute(this XmlDocument xmlDoc, XmlNode elem, string attr, ref uint value)
        {
            return GetAttributeRef(elem, attr, ref value);
        }

        public static bool GetAttribute(this XmlDocument xmlDoc, XmlNode elem, string attr, ref double value)
        {
            return GetAttributeRef(elem, attr, ref value);
        }

        public static bool GetAttribute(this XmlDocument xmlDoc, XmlNode elem, string attr, ref bool value)
        {
            return GetAttributeRef(elem, attr, ref value);
        }

        public static bool GetAttribute(this XmlDocument xmlDoc, XmlNode elem, string attr, ref DateTime value)
        {
            return GetAttributeRef(elem, attr, ref value);
        }

        public static bool GetAttribute(this XmlDocument xmlDoc, XmlNode elem, string attr, ref double[] value)
        {
            return GetAttribute(xmlDoc, elem, attr, ref value, -1);
        }

        /// <summary>
        /// Reads "X,Y" (as written by System.Drawing.Point.ToString() "{X=..,Y=..}" or "x y").
        /// </summary>
        public static bool GetAttribute(this XmlDocument xmlDoc, XmlNode elem, string attr, ref System.Drawing.Point value)
        {
            int[] v;
            if (!ParseIntPair(GetAttributeText(elem, attr), out v))
                return false;
            value = new System.Drawing.Point(v[0], v[1]);
            return true;
        }

        /// <summary>
        /// Reads "Width,Height" (as written by Size.ToString() "{Width=..,Height=..}" or "w h").
        /// </summary>
        public static bool GetAttribute(this XmlDocument xmlDoc, XmlNode elem, string attr, ref System.Drawing.Size value)
        {
            int[] v;
            if (!ParseIntPair(GetAttributeText(elem, attr), out v))
                return false;
            value = new System.Drawing.Size(v[0], v[1]);
            return true;
        }

        private static bool ParseIntPair(string text, out int[] values)
        {
            values = null;
            if (text == null)
                return false;
            List<int> found = new List<int>();
            string[] parts = text.Split(new char[] { ' ', ',', ';', '{', '}', '=' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string p in parts)
            {
                int i;
                if (int.TryParse(p, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                    found.Add(i);
            }
            if (found.Count < 2)
                return false;
            values = new int[] { found[0], found[1] };
            return true;
        }

        /// <summary>
        /// Reads count numbers (the array's length when count is negative) into values.
        /// </summary>
        public static bool GetAttribute(this XmlDocument xmlDoc, XmlNode elem, string attr, ref double[] values, int count)
        {
            string text = GetAttributeText(elem, attr);
            if (text == null)
                return false;
            return FillArray(text, ref values, count);
        }

        public static bool GetAttribute(this XmlDocument xmlDoc, XmlNode elem, string attr, ref bool[] values, int count)
        {
            string text = GetAttributeText(elem, attr);
            if (text == null)
                return false;
            return FillArray(text, ref values, count);
        }

        #endregion

        #region Element values

        /// <summary>
        /// Reads attribute attr of the child element name of parent as T; false and default(T) when
        /// the child or attribute is missing or the text does not parse.
        /// </summary>
        public static bool GetElementValue<T>(this XmlDocument xmlDoc, XmlNode parent, string name, string attr, out T value)
        {
            value = default(T);
            object o;
            if (!TryParse(typeof(T), GetElementAttributeText(xmlDoc, parent, name, attr), out o))
                return false;
            value = (T)o;
            return true;
        }

        /// <summary>
        /// Ref form for arrays: the numbers are copied into the caller's array (keeping its length).
        /// </summary>
        public static bool GetElementValue(this XmlDocument xmlDoc, XmlNode parent, string name, string attr, ref double[] values)
        {
            return GetElementValue(xmlDoc, parent, name, attr, ref values, -1);
        }

        public static bool GetElementValue(this XmlDocument xmlDoc, XmlNode parent, string name, string attr, ref double[] values, int count)
        {
            string text = GetElementAttributeText(xmlDoc, parent, name, attr);
            if (text == null)
                return false;
            return FillArray(text, ref values, count);
        }

        /// <summary>
        /// Replaces the list's content with count numbers (all numbers when count is negative).
        /// </summary>
        public static bool GetElementValue(this XmlDocument xmlDoc, XmlNode parent, string name, string attr, ref List<double> values, int count)
        {
            string text = GetElementAttributeText(xmlDoc, parent, name, attr);
            object o;
            if (!TryParse(typeof(double[]), text, out o))
                return false;
            double[] parsed = (double[])o;
            if (count < 0 || count > parsed.Length)
                count = parsed.Length;
            if (values == null)
                values = new List<double>();
            values.Clear();
            for (int i = 0; i < count; i++)
                values.Add(parsed[i]);
            return true;
        }

        /// <summary>
        /// Reads all numbers of the text of the child element name (space-separated) into the list.
        /// </summary>
        public static bool GetElementValue(this XmlDocument xmlDoc, XmlNode parent, string name, ref List<double> values)
        {
            XmlElement elem = GetElement(xmlDoc, parent, name);
            if (elem == null)
                return false;
            object o;
            if (!TryParse(typeof(double[]), elem.InnerText, out o))
                return false;
            if (values == null)
                values = new List<double>();
            values.Clear();
            values.AddRange((double[])o);
            return true;
        }

        public static bool GetElementValue(this XmlDocument xmlDoc, XmlNode parent, string name, string attr, ref DateTime value)
        {
            object o;
            if (!TryParse(typeof(DateTime), GetElementAttributeText(xmlDoc, parent, name, attr), out o))
                return false;
            value = (DateTime)o;
            return true;
        }

        public static bool GetElementValue(this XmlDocument xmlDoc, XmlNode parent, string name, string attr, ref double value)
        {
            object o;
            if (!TryParse(typeof(double), GetElementAttributeText(xmlDoc, parent, name, attr), out o))
                return false;
            value = (double)o;
            return true;
        }

        public static bool GetElementValue(this XmlDocument xmlDoc, XmlNode parent, string name, string attr, ref int value)
        {
            object o;
            if (!TryParse(typeof(int), GetElementAttributeText(xmlDoc, parent, name, attr), out o))
                return false;
            value = (int)o;
            return true;
        }

        public static bool GetElementValue(this XmlDocument xmlDoc, XmlNode parent, string name, string attr, ref bool value)
        {
            object o;
            if (!TryParse(typeof(bool), GetElementAttributeText(xmlDoc, parent, name, attr), out o))
                return false;
            value = (bool)o;
            return true;
        }

        public static bool GetElementValue(this XmlDocument xmlDoc, XmlNode parent, string name, string attr, ref string value)
        {
            string text = GetElementAttributeText(xmlDoc, parent, name, attr);
            if (text == null)
                return false;
            value = text;
            return true;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Validates the XML in the stream against the schema file xsdPath. The stream is set back to
        /// where it started, so the caller can deserialize it next. False when the schema is missing,
        /// the XML is not well formed or any validation error is found (each is logged).
        /// </summary>
        public static bool Validate(Stream xmlStream, string xsdPath)
        {
            long start = xmlStream.CanSeek ? xmlStream.Position : 0;
            bool valid = true;
            try
            {
                if (!File.Exists(xsdPath))
                {
                    Bugout.WriteFile(DebugLevels.Error, "XML validation: schema {0} not found", xsdPath);
                    return false;
                }

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.XmlResolver = null;
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.ValidationType = ValidationType.Schema;
                using (XmlReader xsdReader = XmlReader.Create(xsdPath, new XmlReaderSettings { XmlResolver = null, DtdProcessing = DtdProcessing.Prohibit }))
                {
                    settings.Schemas.Add(null, xsdReader);
                }
                settings.ValidationEventHandler += delegate (object sender, ValidationEventArgs e)
                {
                    if (e.Severity == XmlSeverityType.Error)
                    {
                        valid = false;
                        Bugout.WriteFile(DebugLevels.Error, "XML validation: {0}", e.Message);
                    }
                };

                XmlReader reader = XmlReader.Create(new NonClosingStream(xmlStream), settings);
                while (reader.Read())
                {
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Bugout.WriteFile(DebugLevels.Error, "XML validation: {0}", ex.Message);
                valid = false;
            }
            finally
            {
                if (xmlStream.CanSeek)
                    xmlStream.Position = start;
            }
            return valid;
        }

        /// <summary>
        /// Lets the validating reader be closed without closing the caller's stream.
        /// </summary>
        private class NonClosingStream : Stream
        {
            private readonly Stream m_inner;

            public NonClosingStream(Stream inner)
            {
                m_inner = inner;
            }

            public override bool CanRead { get { return m_inner.CanRead; } }
            public override bool CanSeek { get { return m_inner.CanSeek; } }
            public override bool CanWrite { get { return false; } }
            public override long Length { get { return m_inner.Length; } }
            public override long Position
            {
                get { return m_inner.Position; }
                set { m_inner.Position = value; }
            }
            public override void Flush() { }
            public override int Read(byte[] buffer, int offset, int count) { return m_inner.Read(buffer, offset, count); }
            public override long Seek(long offset, SeekOrigin origin) { return m_inner.Seek(offset, origin); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
            public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
            protected override void Dispose(bool disposing) { }
        }

        #endregion
    }
}
