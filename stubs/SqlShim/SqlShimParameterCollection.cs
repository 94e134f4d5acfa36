// Stand-in (not the maker's code; see README.txt): the typed parameter list of a SQL-shim command.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Devart.Data
{
	public class SqlShimParameterCollection<T> : DbParameterCollection where T : SqlShimParameter, new()
	{
		private readonly List<T> items = new List<T>();

		protected SqlShimParameterCollection(SqlShimCommand command)
		{
			Command = command;
		}

		internal SqlShimCommand Command { get; }

		public new T this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public new T this[string parameterName]
		{
			get { return items[IndexOfExisting(parameterName)]; }
			set { items[IndexOfExisting(parameterName)] = value; }
		}

		public T Add(T parameter)
		{
			items.Add(parameter);
			return parameter;
		}

		public T Add(string parameterName, object value)
		{
			return Add(new T { ParameterName = parameterName, Value = value });
		}

		public override int Count => items.Count;

		public override object SyncRoot => ((ICollection)items).SyncRoot;

		public override bool IsFixedSize => false;

		public override bool IsReadOnly => false;

		public override bool IsSynchronized => false;

		public override int Add(object value)
		{
			items.Add((T)value);
			return items.Count - 1;
		}

		public override void AddRange(Array values)
		{
			foreach (object value in values)
				Add(value);
		}

		public override void Clear() => items.Clear();

		public override bool Contains(object value) => value is T p && items.Contains(p);

		public override bool Contains(string value) => IndexOf(value) >= 0;

		public override void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);

		public override IEnumerator GetEnumerator() => items.GetEnumerator();

		public override int IndexOf(object value) => value is T p ? items.IndexOf(p) : -1;

		// '@Name' and 'Name' name one parameter.
		public override int IndexOf(string parameterName)
		{
			string name = (parameterName ?? string.Empty).TrimStart('@', ':');
			return items.FindIndex(p => string.Equals(p.PlainName, name, StringComparison.OrdinalIgnoreCase));
		}

		private int IndexOfExisting(string parameterName)
		{
			int index = IndexOf(parameterName);
			if (index < 0)
				throw new IndexOutOfRangeException("Parameter '" + parameterName + "' not found.");
			return index;
		}

		public override void Insert(int index, object value) => items.Insert(index, (T)value);

		public override void Remove(object value) => items.Remove((T)value);

		public override void RemoveAt(int index) => items.RemoveAt(index);

		public override void RemoveAt(string parameterName) => items.RemoveAt(IndexOfExisting(parameterName));

		protected override DbParameter GetParameter(int index) => items[index];

		protected override DbParameter GetParameter(string parameterName) => items[IndexOfExisting(parameterName)];

		protected override void SetParameter(int index, DbParameter value) => items[index] = (T)value;

		protected override void SetParameter(string parameterName, DbParameter value) => items[IndexOfExisting(parameterName)] = (T)value;
	}
}
