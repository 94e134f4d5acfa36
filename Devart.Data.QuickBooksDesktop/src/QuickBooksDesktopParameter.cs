namespace Devart.Data.QuickBooksDesktop				
{
	/// <summary>
	/// Represents a parameter and its value in an instance of the <see cref="QuickBooksDesktopCommand"/> class.
	/// </summary>
	/// <example>
	/// <code>
	/// var connection = new QuickBooksDesktopConnection("User Id=admin;Password=;Data Source=127.0.0.1/QBFC16_1");
	/// connection.Authorize("", OpenConnectionWindows.No, "AppId");
	/// var command = new QuickBooksDesktopCommand("Update Account set Name = @Name where Id = 'id'", connection);
	/// command.Parameters.Add("@Name", "New account name");
	/// command.ExecuteNonQuery();
	/// </code>
	/// </example>
	/// <remarks>
	/// <para>
	/// The names of the <b>QuickBooksDesktopParameter</b> must include a <b>"@"</b> prefix.
	/// </para>
	/// </remarks>
    public sealed class QuickBooksDesktopParameter : SqlShimParameter
	{
		/// <summary>
		/// Initializes a new instance of the QuickBooksDesktopParameter class.
		/// </summary>
		/// <remarks>
		/// This constructor is identical to the default constructor. It has been included to support its use in Visual Basic.
		/// </remarks>
		public QuickBooksDesktopParameter()
	         : base() 
		{
		}
	}
}
