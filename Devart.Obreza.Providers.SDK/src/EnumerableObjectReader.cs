/*
 * Turns an enumerable of objects into a forward-only token stream: StartArray, then for every item
 * a StartRow, one PrimitiveValue or NullValue per field and an EndRow, then a closing EndArray. An
 * item's fields come from its dictionary keys, its public properties, or the item itself when it
 * is a simple type. A field holding a list other than a byte array opens a nested StartArray. The
 * parent cursor is pushed onto a stack, the elements come from an element enumerator, and the
 * parent resumes after the matching EndArray. The typed getters convert whatever value the last
 * Read positioned on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.SDK
{
    public class EnumerableObjectReader : IObjectReader
    {
        /// <summary>
        /// Holds the parent cursors saved while a nested list is read; the top one is restored when
        /// that list ends.
        /// </summary>
        private Stack<State> states = new Stack<State>();
        /// <summary>
        /// State is a mutable struct, so its members are changed in place through this field, and
        /// PushState stores a copy of it.
        /// </summary>
        private State state;
        /// <summary>
        /// firstRead stays true until the first item is fetched; firstSecondRead then marks that
        /// the next Read must emit the first StartRow.
        /// </summary>
        private bool firstRead;
        private bool firstSecondRead;
        private string currentFieldName;
        private ObjectReaderField currentFieldSchema;
        /// <summary>
        /// Read position inside the current byte array for GetBlob; every Read resets it, so each
        /// new value is read from its start.
        /// </summary>
        private int dataOffset;

        private const string InvalidCastMessagePattern = "Cannot convert value '{0}' to value of type '{1}' for '{2}'.";

        /// <summary>
        /// An explicit schema wins; otherwise one is generated from the runtime type of data. With
        /// null data both the schema and the enumerator stay null, so the first Read returns false.
        /// </summary>
        public EnumerableObjectReader(IEnumerable data, ObjectReaderSchema schema = null)
        {
            if (schema != null)
                Schema = schema;
            else if (data != null)
                Schema = ObjectReaderSchemaGenerator.GetSchema(data.GetType());

            state = new State
            {
                Enumerator = data?.GetEnumerator(),
                Schema = this.Schema
            };

            firstRead = true;
            Token = ObjectReaderToken.None;
        }

        public ObjectReaderType RootType
        {
            get
            {
                return ObjectReaderType.Collection;
            }
        }

        public ObjectReaderToken Token { get; private set; }

        public ObjectReaderFieldType Type { get; private set; }

        public ObjectReaderSchema Schema { get; private set; }

        public ObjectReaderProperties Properties { get { return null; } }

        /// <summary>
        /// Disposes the active enumerator and every saved one, so a reader abandoned inside a
        /// nested list still releases its outer enumerator.
        /// </summary>
        public void Dispose()
        {
            (state.Enumerator as IDisposable)?.Dispose();
            foreach (var s in states)
                (s.Enumerator as IDisposable)?.Dispose();
        }

        public Task<bool> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // A cancelled token makes the read report the end of data rather than throw; the read
            // itself runs synchronously.
            return Task.FromResult(cancellationToken.IsCancellationRequested ? false : Read());
        }

        /// <summary>
        /// Depth follows the token just read. For one item with one field: StartArray gives 1
        /// (firstSecondRead is still set), StartRow 2, the field 2, EndRow 1, EndArray 0. Inside a
        /// nested list, each saved cursor adds one level, so the list's StartArray and its elements
        /// give 3 and its EndArray 2.
        /// </summary>
        public int Depth
        {
            get
            {
                if (Token == ObjectReaderToken.None || firstRead)
                    return 0;
                if (firstSecondRead)
                    return 1;
                if (RootType == ObjectReaderType.Collection)
                {
                    if (Token == ObjectReaderToken.EndArray && states.Count == 0)
                        return 0;
                    if (Token == ObjectReaderToken.EndRow || Token == ObjectReaderToken.EndArray)
                        return states.Count + 1;
                    return states.Count + 2;
                }
                else if (RootType == ObjectReaderType.Structure)
                {
                    if (Token == ObjectReaderToken.EndRow && states.Count == 0)
                        return 0;
                    if (Token == ObjectReaderToken.EndRow || Token == ObjectReaderToken.EndArray)
                        return states.Count;
                    return states.Count + 1;
                }
                return 0;
            }
        }

        public bool Read()
        {
            dataOffset = 0;
            // The first call fetches the first item before emitting anything, so an empty sequence
            // yields no StartArray and Read returns false at once.
            if (firstRead)
            {
                state.Schema = Schema;
                if (!MoveNext())
                {
                    Token = ObjectReaderToken.None;
                    Type = ObjectReaderFieldType.None;
                    return false;
                }

                firstRead = false;
                firstSecondRead = true;

                // With a collection root, StartArray is returned now and the pending StartRow on
                // the next call; the first item is already loaded into state.
                if (RootType == ObjectReaderType.Collection)
                {
                    Token = ObjectReaderToken.StartArray;
                    Type = ObjectReaderFieldType.Collection;
                    return true;
                }
            }

            if (firstSecondRead)
            {
                firstSecondRead = false;
                Token = ObjectReaderToken.StartRow;
                Type = ObjectReaderFieldType.Structure;
                return true;
            }

            // Only tokens that close a scope need handling here; after any other token, control
            // falls through to fetch the next value of the current cursor.
            switch (Token)
            {
                case ObjectReaderToken.EndRow:
                    // At the top level an EndRow advances the outer enumerator: another item
                    // starts a new row, otherwise the closing EndArray is emitted.
                    if (states.Count == 0)
                    {
                        if (RootType == ObjectReaderType.Structure)
                        {
                            // We've readed already first element.
                            Token = ObjectReaderToken.None;
                            Type = ObjectReaderFieldType.None;
                            return false;
                        }

                        if (MoveNext())
                        {
                            Token = ObjectReaderToken.StartRow;
                            Type = ObjectReaderFieldType.Structure;
                        }
                        else
                        {
                            Token = ObjectReaderToken.EndArray;
                            Type = ObjectReaderFieldType.Collection;
                        }
                        return true;
                    }
                    else
                        PopState();
                    break;
                case ObjectReaderToken.EndArray:
                    if (states.Count == 0)
                    {
                        Token = ObjectReaderToken.None;
                        Type = ObjectReaderFieldType.None;
                        return false;
                    }
                    else
                        PopState();
                    break;
            }

            object value = null;
            // A cursor with an element enumerator is walking a list. An exhausted list yields
            // EndArray and a null element yields NullValue; any other element is handled below as
            // a value.
            if (state.ArrayEnumerator != null)
            {
                if (!state.ArrayEnumerator.MoveNext())
                {
                    Token = ObjectReaderToken.EndArray;
                    Type = ObjectReaderFieldType.Collection;

                }
                else
                {
                    value = state.ArrayEnumerator.Current;
                    if (value == null)
                    {
                        state.Value = null;
                        Token = ObjectReaderToken.NullValue;
                        Type = ObjectReaderFieldType.None;
                    }
                }
            }
            else if (state.Property == state.PropertiesCount)
            {
                Token = ObjectReaderToken.EndRow;
                Type = ObjectReaderFieldType.Structure;
            }
            else
            {
                currentFieldName = state.GetName();
                // The schema entry is matched by exact, case-sensitive name against the top-level
                // schema; with no schema or an empty one, currentFieldSchema keeps its previous
                // entry.
                if (Schema != null && !Schema.IsEmpty)
                    currentFieldSchema = Schema.Fields.FirstOrDefault(f => string.Equals(f.Name, currentFieldName));

                value = state.Value = state.GetValue();
                // The index advances before any nested list is entered, so the pushed parent
                // resumes at the following field.
                state.Property++;

                // Both null and DBNull.Value are reported as NullValue.
                if (state.Value == null || state.Value == DBNull.Value)
                {
                    Token = ObjectReaderToken.NullValue;
                    Type = ObjectReaderFieldType.None;
                }
            }

            // Process parent object first (fields list)
            if (value != null)
            {
                // Any IList except byte[] is read as a nested array. A byte array stays a single
                // value for GetBytes or GetBlob, and enumerables that are not IList, such as sets,
                // are read as single values.
                if (value is IList && !(value is Byte[]))
                {
                    // Store parent object state
                    PushState();

                    // Prepare current state for parent object
                    state.ArrayEnumerator = ((IList)value).GetEnumerator();
                    // List elements are described by the Nested schema of the current field's
                    // entry, or by null when no entry was found.
                    state.Schema = GetField()?.Nested;

                    Token = ObjectReaderToken.StartArray;
                    Type = ObjectReaderFieldType.Collection;
                }
                else
                {
                    state.Value = value;
                    if (state.Value == null || state.Value == DBNull.Value)
                    {
                        Token = ObjectReaderToken.NullValue;
                        Type = ObjectReaderFieldType.None;
                    }
                    else
                    {
                        Token = ObjectReaderToken.PrimitiveValue;
                        // The field type comes from the schema entry when there is one, otherwise
                        // from the runtime type of the value.
                        Type = GetReaderType();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Advances the enumerator of the current cursor and loads the item into state, which
        /// computes its field list and resets the field index. A null item throws
        /// NotSupportedException, because the Current setter calls GetType on it; a null enumerator
        /// returns false.
        /// </summary>
        public bool MoveNext()
        {
            if (state.Enumerator != null && state.Enumerator.MoveNext())
            {
                state.Current = state.Enumerator.Current;
                if (state.Current == null)
                    throw new NotSupportedException("Null values are not supported in enumeration.");
                state.Property = 0;
                return true;
            }
            return false;
        }

        private void PushState()
        {
            // Leaves a default cursor with no enumerator, properties or schema; Read fills in
            // ArrayEnumerator and Schema right after.
            states.Push(state);
            state = default(State);
        }

        private void PopState()
        {
            // With an empty stack the current cursor is kept.
            if (states.Count == 0)
                return;
            state = states.Pop();
        }

        private ObjectReaderFieldType GetReaderType()
        {
            if (state.Value == null)
                return ObjectReaderFieldType.None;
            if (currentFieldSchema != null)
                return currentFieldSchema.Type;

            return ObjectReaderSchemaGenerator.TypeToObjectReaderFieldType(state.Value.GetType());
        }

        public string GetName()
        {
            return currentFieldName;
        }

        public ObjectReaderField GetField()
        {
            return currentFieldSchema;
        }

        /// <summary>
        /// Copies the next chunk of the current byte array into buffer at offset and returns its
        /// size, or 0 once the array is used up. For example, a 10-byte value read with length 4
        /// returns 4, 4, 2, then 0. A value that is not a byte array makes the cast throw.
        /// </summary>
        public int GetBlob(Byte[] buffer, int offset, int length)
        {
            Byte[] src = (Byte[])state.Value;

            int count = Math.Min(src.Length - dataOffset, length);
            if (count <= 0)
                return 0;
            Array.Copy(src, dataOffset, buffer, offset, count);
            dataOffset += count;

            return count;
        }

        /// <summary>
        /// Uses the same chunking as GetBlob and completes synchronously; both share dataOffset, so
        /// mixing the two calls continues where the other stopped.
        /// </summary>
        public Task<int> GetBlobAsync(Byte[] buffer, int offset, int length)
        {
            Byte[] src = (Byte[])state.Value;

            int count = Math.Min(src.Length - dataOffset, length);
            if (count <= 0)
                return Task.FromResult(0);
            Array.Copy(src, dataOffset, buffer, offset, count);
            dataOffset += count;

            return Task.FromResult(count);
        }

        /// <summary>
        /// One cursor: either an item walked field by field through Current and Property, or a list
        /// walked through ArrayEnumerator. Value holds the value last read from it.
        /// </summary>
        struct State
        {
            public IEnumerator Enumerator;
            public IEnumerator ArrayEnumerator;
            public ObjectReaderSchema Schema;

            private Type currentType;
            private int propertiesCount;
            private PropertyInfo[] currentTypeProperties;
            private object current;
            private List<object> dictionaryKeys;

            public int Property;
            public object Value;

            public object Current
            {
                get { return current; }
                // Setting Current builds the field list once per item. A dictionary contributes a
                // snapshot of its keys in enumeration order, a simple type (see IsSimpleType) a
                // single field, and anything else its public properties in the order GetProperties
                // returns. For example, an int gives one field named Item holding the int itself;
                // a DateTime is not simple, so its public properties become fields.
                set
                {
                    current = value;
                    CurrentType = current.GetType();
                    if (typeof(IDictionary).IsAssignableFrom(CurrentType))
                    {
                        IDictionary dict = current as IDictionary;
                        PropertiesCount = dict.Count;
                        currentTypeProperties = null;
                        dictionaryKeys = new List<object>();
                        foreach (var key in dict.Keys)
                            dictionaryKeys.Add(key);
                    }
                    else
                    {
                        dictionaryKeys = null;
                        if (CurrentType.IsSimpleType())
                        {
                            currentTypeProperties = null;
                            PropertiesCount = 1;
                        }
                        else
                        {
                            currentTypeProperties = CurrentType.GetProperties();
                            PropertiesCount = currentTypeProperties.Length;
                        }
                    }
                }
            }

            public Type CurrentType
            {
                get
                {
                    return currentType;
                }
                private set
                {
                    currentType = value;
                }
            }

            public int PropertiesCount
            {
                get
                {
                    return propertiesCount;
                }
                private set
                {
                    propertiesCount = value;
                }
            }

            /// <summary>
            /// Keys are turned into names with ToString, so distinct keys with the same text
            /// produce duplicate field names.
            /// </summary>
            public string GetName()
            {
                if (dictionaryKeys != null)
                    return dictionaryKeys[Property].ToString();
                if (currentTypeProperties != null)
                    return currentTypeProperties[Property].Name;
                return "Item";
            }

            public object GetValue()
            {
                if (dictionaryKeys != null)
                    return (current as IDictionary)[dictionaryKeys[Property]];
                // A simple-type item has no property list, so the value of its single field is the
                // item itself.
                if (currentTypeProperties == null)
                    return Current;
                return currentTypeProperties[Property].GetValue(Current);
            }
        }

        /// <summary>
        /// The Convert-based getters turn a null value into 0 and read strings with the current
        /// culture. They wrap any failure, including overflow such as 40000 for Int16, in an
        /// Exception that names the value, the target type and the field.
        /// </summary>
        public Int16 GetInt16()
        {
            try
            {
                return Convert.ToInt16(state.Value);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(InvalidCastMessagePattern, state.Value, "Int16", currentFieldName), e);
            }
        }

        public Int32 GetInt32()
        {
            try
            {
                return Convert.ToInt32(state.Value);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(InvalidCastMessagePattern, state.Value, "Int32", currentFieldName), e);
            }
        }

        public Int64 GetInt64()
        {
            try
            {
                return Convert.ToInt64(state.Value);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(InvalidCastMessagePattern, state.Value, "Int64", currentFieldName), e);
            }
        }

        /// <summary>
        /// Any value is rendered with ToString; null stays null.
        /// </summary>
        public string GetString()
        {
            return state.Value?.ToString();
        }

        /// <summary>
        /// Returns the whole string in one piece and clears the stored value, so a second call on
        /// the same field returns null; a value that is not a string makes the cast throw.
        /// </summary>
        public string GetText(int blockSize)
        {
            string value = (string)state.Value;
            state.Value = null;
            return value;
        }

        public Task<string> GetTextAsync(int blockSize)
        {
            return Task.FromResult(GetText(blockSize));
        }

        #region Data type accessors
        public bool GetBoolean()
        {
            try
            {
                return Convert.ToBoolean(state.Value);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(InvalidCastMessagePattern, state.Value, "Boolean", currentFieldName), e);
            }
        }

        public byte GetByte()
        {
            try
            {
                return Convert.ToByte(state.Value);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(InvalidCastMessagePattern, state.Value, "Byte", currentFieldName), e);
            }
        }

        /// <summary>
        /// A string value is decoded as Base64, so a text field can be read as binary; malformed
        /// text is wrapped like the other conversion errors.
        /// </summary>
        public byte[] GetBytes()
        {
            try
            {
                if (state.Value is string)
                    return Convert.FromBase64String((string)state.Value);
                return (byte[])state.Value;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(InvalidCastMessagePattern, state.Value, "Binary", currentFieldName), e);
            }
        }

        /// <summary>
        /// A DateTime passes through with its Kind and a DateTimeOffset converts to UTC. Anything
        /// else is parsed from its text with the invariant culture: a missing offset is taken as
        /// UTC and the result is a UTC DateTime.
        /// </summary>
        public DateTime GetDateTime()
        {
            if (state.Value is DateTime)
                return Convert.ToDateTime(state.Value);
            if (state.Value is DateTimeOffset)
            {
                DateTimeOffset value = (DateTimeOffset)state.Value;
                return value.UtcDateTime;
            }
            DateTime result;
            if (!DateTime.TryParse(state.Value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out result))
                throw new Exception(string.Format(InvalidCastMessagePattern, state.Value, "DateTime", currentFieldName));
            return result;
        }

        public DateTimeOffset GetDateTimeOffset()
        {
            // A DateTime takes its offset from its Kind: zero for Utc and the local offset
            // otherwise. Parsed text without an offset is taken as UTC.
            if (state.Value is DateTimeOffset)
                return (DateTimeOffset)state.Value;
            if (state.Value is DateTime)
                return new DateTimeOffset((DateTime)state.Value);
            DateTimeOffset result;
            if (!DateTimeOffset.TryParse(state.Value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out result))
                throw new Exception(string.Format(InvalidCastMessagePattern, state.Value, "DateTimeOffset", currentFieldName));
            return result;
        }

        public decimal GetDecimal()
        {
            try
            {
                // Only the decimal getter converts strings with the invariant culture, so "1.5"
                // parses the same on any machine; the other numeric getters use the current
                // culture.
                return Convert.ToDecimal(state.Value, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(InvalidCastMessagePattern, state.Value, "Decimal", currentFieldName), e);
            }
        }

        public double GetDouble()
        {
            try
            {
                return Convert.ToDouble(state.Value);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(InvalidCastMessagePattern, state.Value, "Double", currentFieldName), e);
            }
        }

        public float GetFloat()
        {
            try
            {
                return Convert.ToSingle(state.Value);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(InvalidCastMessagePattern, state.Value, "Single", currentFieldName), e);
            }
        }

        /// <summary>
        /// Strings and byte arrays go straight to the Guid constructors. A malformed string, or a
        /// byte array that is not 16 bytes long, throws the constructor's own exception rather than
        /// the wrapped message.
        /// </summary>
        public Guid GetGuid()
        {
            if (state.Value is string)
                return new Guid((string)state.Value);
            if (state.Value is Byte[])
                return new Guid((Byte[])state.Value);
            try
            {
                return (Guid)state.Value;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(InvalidCastMessagePattern, state.Value, "Guid", currentFieldName), e);
            }
        }

        /// <summary>
        /// A DateTime yields only its time of day, so a value at 14:30 gives 14:30:00; other values
        /// are parsed from their text with the invariant culture.
        /// </summary>
        public TimeSpan GetTimeSpan()
        {
            if (state.Value is TimeSpan)
                return (TimeSpan)state.Value;
            if (state.Value is DateTime)
            {
                DateTime dt = (DateTime)state.Value;
                var time = dt.TimeOfDay;
                return new TimeSpan(time.Ticks);
            }
            TimeSpan result;
            if (!TimeSpan.TryParse(state.Value.ToString(), CultureInfo.InvariantCulture, out result))
                throw new Exception(string.Format(InvalidCastMessagePattern, state.Value, "TimeSpan", currentFieldName));
            return result;
        }
        #endregion
    }
}
