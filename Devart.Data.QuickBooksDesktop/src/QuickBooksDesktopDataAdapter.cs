/*
 * Adapts DbDataAdapter to QuickBooks Desktop commands. The four command properties hide the base
 * ones with typed versions that cast on read. During Update the base class calls the two
 * Create...Event overrides to build provider-specific event arguments. It then passes those
 * arguments to OnRowUpdating and OnRowUpdated, which cast them back and raise the typed events.
 */
using System.ComponentModel;
using System.Data;
using System.Data.Common;

namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// Fills a DataSet from QuickBooks Desktop and writes its changes back through <see cref="QuickBooksDesktopCommand"/>s.
	/// </summary>
	[DesignerCategory("Code")]
	public class QuickBooksDesktopDataAdapter : DbDataAdapter
	{
		public QuickBooksDesktopDataAdapter()
		{
		}

		public QuickBooksDesktopDataAdapter(QuickBooksDesktopCommand selectCommand)
		{
			SelectCommand = selectCommand;
		}

		public QuickBooksDesktopDataAdapter(string selectCommandText, QuickBooksDesktopConnection connection)
		{
			// Only the select command is built here; insert, update and delete stay null until
			// they are assigned.
			SelectCommand = new QuickBooksDesktopCommand(selectCommandText, connection);
		}

		public event QuickBooksDesktopRowUpdatingEventHandler RowUpdating;

		public event QuickBooksDesktopRowUpdatedEventHandler RowUpdated;

		public new QuickBooksDesktopCommand SelectCommand
		{
			// The cast throws InvalidCastException if a command of another type was stored through
			// a base-class reference to this adapter.
			get { return (QuickBooksDesktopCommand)base.SelectCommand; }
			set { base.SelectCommand = value; }
		}

		public new QuickBooksDesktopCommand InsertCommand
		{
			get { return (QuickBooksDesktopCommand)base.InsertCommand; }
			set { base.InsertCommand = value; }
		}

		public new QuickBooksDesktopCommand UpdateCommand
		{
			get { return (QuickBooksDesktopCommand)base.UpdateCommand; }
			set { base.UpdateCommand = value; }
		}

		public new QuickBooksDesktopCommand DeleteCommand
		{
			get { return (QuickBooksDesktopCommand)base.DeleteCommand; }
			set { base.DeleteCommand = value; }
		}

		protected override RowUpdatingEventArgs CreateRowUpdatingEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
		{
			return new QuickBooksDesktopRowUpdatingEventArgs(dataRow, command, statementType, tableMapping);
		}

		protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
		{
			return new QuickBooksDesktopRowUpdatedEventArgs(dataRow, command, statementType, tableMapping);
		}

		protected override void OnRowUpdating(RowUpdatingEventArgs value)
		{
			// The cast works because CreateRowUpdatingEvent built this argument object; with no
			// subscribers the null-conditional call does nothing.
			RowUpdating?.Invoke(this, (QuickBooksDesktopRowUpdatingEventArgs)value);
		}

		protected override void OnRowUpdated(RowUpdatedEventArgs value)
		{
			RowUpdated?.Invoke(this, (QuickBooksDesktopRowUpdatedEventArgs)value);
		}
	}
}
