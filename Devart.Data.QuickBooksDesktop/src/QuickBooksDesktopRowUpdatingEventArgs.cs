/*
 * Event data for a row-updating event that returns the command as the provider's command type. The
 * getter casts base.Command, and the setter writes the new command straight through to the base
 * event arguments, so a handler can replace the command used for the row.
 */
namespace Devart.Data.QuickBooksDesktop
{
    using System.Data;
    using System.Data.Common;
    using System.Runtime.CompilerServices;

    public class QuickBooksDesktopRowUpdatingEventArgs : RowUpdatingEventArgs
    {
        public QuickBooksDesktopRowUpdatingEventArgs(DataRow row, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            : base(row, command, statementType, tableMapping)
        {
        }

        public new QuickBooksDesktopCommand Command
        {
            get
            {
                return (QuickBooksDesktopCommand)base.Command;
            }
            set
            {
                base.Command = value;
            }
        }
    }
}
