/*
 * Exposes an array of key/value pairs as a two-column result set, where ordinal 0 reads the pair's
 * key and ordinal 1 its value. Read walks the array once. After Read runs past the end, or after
 * Dispose, Eof is true and every getter throws InvalidOperationException. RecordsAffected equals
 * the array length.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity
{
	public sealed class PairIdResultSet<T1, T2> : ResultSetBase
	{
		private bool eof;

		private int position;

		private KeyValuePair<T1, T2> currentValue;

		private KeyValuePair<T1, T2>[] idValues;

		public PairIdResultSet(FieldInfoCollection fields, KeyValuePair<T1, T2>[] idValues) : base(fields, idValues.Length)
		{
			this.idValues = idValues;
		}

		public override bool Eof { get { return eof; } }

		public override bool HasRows { get { return idValues.Length != 0; } }

		/// <summary>
		/// position advances only when a pair is returned, so after the last pair every further
		/// call returns false and sets eof.
		/// </summary>
		public override bool Read()
		{
			if (position < idValues.Length)
			{
				currentValue = idValues[position++];
				return true;
			}
			else
			{
				eof = true;
				return false;
			}
		}

		public async override Task<bool> ReadAsync(CancellationToken cancellationToken = default)
		{
			// Runs the synchronous Read on a pool thread; the token can cancel the work only
			// before it starts.
			return await Task.Run(() => this.Read(), cancellationToken);
		}

		protected override void Dispose(bool disposing)
		{
			eof = true;
			base.Dispose(disposing);
		}

		public override string GetString(int i)
		{
			CheckState(i);
			object value = (i == 0) ? currentValue.Key : currentValue.Value;
			return value.ToString();
		}

        public override System.Guid GetGuid(int i)
        {
            CheckState(i);
            object value = (i == 0) ? currentValue.Key : currentValue.Value;
            return (System.Guid)value;
        }

        public override object GetValue(int i)
		{
			CheckState(i);
			object value = (i == 0) ? currentValue.Key : currentValue.Value;
			return value;
		}

		public override bool IsDBNull(int i)
		{
			CheckState(i);
			object value = (i == 0) ? currentValue.Key : currentValue.Value;
			return value == null || value is System.DBNull;
		}

		private void CheckState(int i)
		{
			if (eof)
				throw new InvalidOperationException();
			// Only ordinals above 1 are rejected here. The getters treat every ordinal other than
			// 0 as the value column, and before the first Read they see the default pair.
			if (i > 1)
				throw new IndexOutOfRangeException();
		}
	}
}
