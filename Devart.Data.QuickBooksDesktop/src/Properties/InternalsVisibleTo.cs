// The query generator sits below the connection (internal); its test reaches it here.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("QuickBooks.Tests")]
