/*
 * Holds the ordered field descriptors of a result set and can be frozen. After Lock sets the
 * read-only flag, every insert, replace, remove or clear passes through CheckReadOnly and throws
 * InvalidOperationException. Empty is a shared instance that is already locked.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

namespace Devart.Connectivity
{
	public sealed class FieldInfoCollection: Collection<FieldInfo>
	{
		public static readonly FieldInfoCollection Empty = new FieldInfoCollection().Lock();

		private bool isReadOnly;

		public FieldInfoCollection Lock()
		{
			this.isReadOnly = true;
			return this;
		}

		/// <summary>
		/// A null or empty alias falls back to the field name, so alias-based ordinal lookup still
		/// finds the column.
		/// </summary>
		public void Add(string name, string tableName, string alias, DbType dbType)
		{
			if (string.IsNullOrEmpty(alias))
				alias = name;

			this.Add(new FieldInfo { Name = name, DbType = dbType, Table = tableName, Alias = alias });
		}

		protected override void ClearItems()
		{
			this.CheckReadOnly();
			base.ClearItems();
		}

		protected override void InsertItem(int index, FieldInfo item)
		{
			this.CheckReadOnly();
			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			this.CheckReadOnly();
			base.RemoveItem(index);
		}

		protected override void SetItem(int index, FieldInfo item)
		{
			this.CheckReadOnly();
			base.SetItem(index, item);
		}

		private void CheckReadOnly()
		{
			// Lock returns the same instance, so a collection can be built and frozen in one
			// expression, as Empty is.
			if (this.isReadOnly)
				throw new InvalidOperationException("Collection is read-only.");
		}
	}
}
