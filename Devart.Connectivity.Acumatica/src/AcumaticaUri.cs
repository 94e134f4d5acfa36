/*
 * Formats literal values for the two URIs that AcumaticaQuery builds. A primary key value, or any
 * value when the owning query targets attachments, keeps the base format. A FormatException there
 * sets MustReturnNothing on the owning query and yields null instead of failing. Other values get
 * type markers: an M suffix on decimals, single quotes around strings, DateTimeOffset'…' for dates
 * and guid'…' for Guids.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace Devart.Connectivity.Acumatica
{
	[DebuggerDisplay("{strValue}")]
	internal class AcumaticaUri : UriQuery
	{
		#region AcumaticaUri Fields
		private readonly AcumaticaQuery query;
		#endregion

		#region AcumaticaUri Constructors
		public AcumaticaUri(AcumaticaQuery query)
		{
			this.query = query;
		}
		#endregion

		#region Query Methods
		public override string DateTimeFormat => "yyyy-MM-ddTHH:mm:ss.fffZ";
		public override string DateFormat => "yyyy-MM-dd";
		public override string TimeFormat => "HH:mm:ss";

		protected override string FormatValue(object value, DbType type, IMetadataArgument mdArg)
		{
			// && binds tighter than ||, so the condition reads as a primary key field, or a query
			// whose object is attachments.
			if (mdArg is AcumaticaMetadataField field && field.Primary || query.Object != null && query.Object.IsAttachments)
			{
				try
				{
					return base.FormatValue(value, type, mdArg);
				}
				catch (FormatException)
				{
					// Only FormatException is caught here. Any other exception from the base
					// formatter propagates.
					query.MustReturnNothing = true;
					return null;
				}
			}
			string result = base.FormatValue(value, type, mdArg);
			// Types not listed, such as integers, keep the base text unchanged.
			switch (type)
			{
				case DbType.Decimal:
					result += 'M';
					break;
				case DbType.String:
					result = $"'{result}'";
					break;
				case DbType.Date:
				case DbType.DateTime:
					result = $@"DateTimeOffset'{result}'";
					break;
				case DbType.Guid:
					result = $"guid'{result}'";
					break;
			}
			return result;
		}
		#endregion
	}
}
