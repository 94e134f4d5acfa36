/*
 * Gives code in this assembly named text entries from its Devart.Data.QuickBooksDesktop.Strings
 * resources, looked up through a shared ResourceManager and an optional culture.
 */
namespace Devart.Data.QuickBooksDesktop
{
	[global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0"), global::System.Diagnostics.DebuggerNonUserCode]
	internal class Strings
	{
		/// <summary>
		/// The manager is created on the first read of ResourceManager and reused for every later
		/// lookup.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// While this is null, ResourceManager.GetString resolves entries for the current UI
		/// culture.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;

		internal Strings()
		{
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(Strings.resourceMan, null))
				{
					Strings.resourceMan = new global::System.Resources.ResourceManager("Devart.Data.QuickBooksDesktop.Strings", typeof(Strings).Assembly);
				}
				return Strings.resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return Strings.resourceCulture;
			}
			set
			{
				Strings.resourceCulture = value;
			}
		}

		/// <summary>
		/// Each property looks up its key on every read, so a change to Culture applies to the next
		/// read.
		/// </summary>
		internal static string QuickBooksDesktopConnection_Description
		{
			get
			{
				return global::Devart.Data.QuickBooksDesktop.Strings.ResourceManager.GetString("QuickBooksDesktopConnection_Description", global::Devart.Data.QuickBooksDesktop.Strings.resourceCulture);
			}
		}

		internal static string QuickBooksDesktopConnectionString_AppName
		{
			get
			{
				return global::Devart.Data.QuickBooksDesktop.Strings.ResourceManager.GetString("QuickBooksDesktopConnectionString_AppName", global::Devart.Data.QuickBooksDesktop.Strings.resourceCulture);
			}
		}

		internal static string QuickBooksDesktopConnectionString_CompanyFile
		{
			get
			{
				return global::Devart.Data.QuickBooksDesktop.Strings.ResourceManager.GetString("QuickBooksDesktopConnectionString_CompanyFile", global::Devart.Data.QuickBooksDesktop.Strings.resourceCulture);
			}
		}

		internal static string QuickBooksDesktopConnectionString_IgnoreWarning
		{
			get
			{
				return global::Devart.Data.QuickBooksDesktop.Strings.ResourceManager.GetString("QuickBooksDesktopConnectionString_IgnoreWarning", global::Devart.Data.QuickBooksDesktop.Strings.resourceCulture);
			}
		}
	}
}
