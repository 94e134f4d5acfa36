namespace Devart.Data.QuickBooksDesktop
{
    using System.Data.SqlTypes;
    using System.ComponentModel;
	using System.Data.Common;    
	
	/// <summary>
	/// <para>Represents a collection of parameters associated with a <see cref="QuickBooksDesktopCommand"/>.</para>
	/// </summary>
	/// <remarks>
	/// <para>
	/// The .NET Framework does not support the setting of default values for parameters.
	/// </para>
	/// <para>
	/// Instances of <see cref="QuickBooksDesktopParameter"/> must be unique to a particular instance of a collection.
	/// </para>
	/// </remarks>
    [ListBindable(false)]
    public sealed class QuickBooksDesktopParameterCollection : SqlShimParameterCollection<QuickBooksDesktopParameter>
	{
        internal QuickBooksDesktopParameterCollection(QuickBooksDesktopCommand command)
            : base(command)
		{
		}
	}
}
