/*
 * Event data for a row-updated event that returns the command as the provider's own command type.
 * The getter casts base.Command, so a command of another type throws InvalidCastException and a
 * null command stays null.
 */
namespace Devart.Data.QuickBooksDesktop
{
    using System.Data;
    using System.Data.Common;
    using System.Runtime.CompilerServices;

    public class QuickBooksDesktopRowUpdatedEventArgs : RowUpdatedEventArgs
    {
        public QuickBooksDesktopRowUpdatedEventArgs(DataRow row, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            : base(row, command, statementType, tableMapping)
        {
        }

        public new QuickBooksDesktopCommand Command
        {
            get
            {
                return (QuickBooksDesktopCommand)base.Command;
            }
        }
    }
}
