using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Data.Common;
using Devart.Common;

namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// Represents an open connection to a data source.
	/// </summary>
	/// 
	[ToolboxItem(true)]
	[DesignTimeVisible(true)]
	[Designer("Devart.Data.QuickBooksDesktop.Design.QuickBooksDesktopConnectionDesigner, Devart.Data.QuickBooksDesktop.Design")]
	[System.Drawing.ToolboxBitmap(typeof(QuickBooksDesktopConnection), "Images.QuickBooksDesktopConnection.bmp")]
	[LicenseProvider(typeof(CRLicenseProvider))]
	[ResDescriptionAttribute("QuickBooksDesktopConnection_Description")]
	[DesignerSerializer("Devart.Data.QuickBooksDesktop.Design.QuickBooksDesktopConnectionSerializer, Devart.Data.QuickBooksDesktop.Design", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
	[TypeConverter("Devart.Common.Design.ParentTypeConverter, Devart.Data.Design")]
	public class QuickBooksDesktopConnection : SqlShimConnection, IDbConnection, ICloneable
	{
		#region Constructors

		/// <summary>
		/// constructor
		/// </summary>
		static QuickBooksDesktopConnection() {
			QuickBooksDesktopLicenseValidator instance = QuickBooksDesktopLicenseValidator.SingletoneInstance;
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="QuickBooksDesktopConnection"/> class.
		/// </summary>
		public QuickBooksDesktopConnection()
			: base(QuickBooksDesktopConnectionFactory.SingletonInstance) {
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
				LicenseManager.IsValid(typeof(QuickBooksDesktopConnection));
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="QuickBooksDesktopConnection"/> class when given a string that contains the connection string.
		/// </summary>
		public QuickBooksDesktopConnection(string connectionString)
			: this() {
			this.ConnectionString = connectionString;
		}

		internal QuickBooksDesktopConnection(QuickBooksDesktopConnection source) : base(source) {
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets the string used to connect to a data source.
		/// </summary>
		[DefaultValue("")]
		[Category("Data")]
		[ResDescription("DbConnectionString_ConnectionString")]
		[Editor("Devart.Data.QuickBooksDesktop.Design.QuickBooksDesktopConnectionStringEditor, Devart.Data.QuickBooksDesktop.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public new string ConnectionString
		{
			get {
				return base.ConnectionString;
			}
			set {
				if (ConnectionString.CompareTo(value) != 0) {
					this.Close();
					base.ConnectionString = value;
				}
			}
		}

		#endregion Properties

		#region Methods

		#region ICloneable

		public override void Open() {
			if (State != ConnectionState.Open) {
				System.ComponentModel.License license = CRLicenseProvider.SingletonInstance.GetLicense(LicenseManager.CurrentContext, typeof(QuickBooksDesktopConnection), this, false);
                if (license == null)
			        throw new QuickBooksDesktopException(string.Format(ResourceEncryptor.DecryptString(new byte[] { 236, 234, 44, 83, 224, 143, 74, 233, 194, 156, 230, 139, 26, 193, 161, 119, 0, 184, 241, 45, 195, 128, 98, 19, 94, 4, 253, 121, 37, 224, 78, 162, 80, 30, 133, 72, 136, 96, 118, 250, 216, 106, 33, 86, 98, 6, 157, 224, 249, 58, 105, 186, 23, 113, 239, 79, 55, 192, 88, 62, 205, 182, 28, 190, 36, 80, 50, 160, 23, 180, 206, 19, 149, 20, 168, 154, 26, 101, 45, 134, 134, 54, 87, 162, 243, 92, 124, 247, 88, 132, 45, 33, 188, 32, 225, 67, 131, 165, 60, 202, 0, 9, 182, 248, 41, 190, 129, 225, 217, 246, 244, 90, 82, 89, 194, 240, 197, 245, 108, 219 }), "QuickBooksDesktop"));

                CRLicense crLicense = license as CRLicense;
                if (crLicense != null && !string.IsNullOrEmpty(crLicense.ErrorMessage))
                    throw new QuickBooksDesktopException(crLicense.ErrorMessage);

				if (license != null) {
					license.Dispose();
					license = null;
				}

				base.Open();
			}
		}

		/// <summary>
		/// Creates and returns a copy of this instance.
		/// </summary>
		/// <returns>A CloneableClass that is a copy of the current instance.</returns>
		public QuickBooksDesktopConnection Clone() {
			return new QuickBooksDesktopConnection(this);
		}
		/// <summary>
		/// Creates and returns a copy of this instance.
		/// </summary>
		/// <returns>An Object that is a copy of the current instance. This method explicitly implements the ICloneable interface.</returns>
		Object ICloneable.Clone() {
			return this.Clone();
		}

		#endregion ICloneable

		/// <summary>
		/// Creates and returns a <see cref="QuickBooksDesktopCommand"/> object associated with the <see cref="QuickBooksDesktopConnection"/>.
		/// </summary>
		/// <returns>A <see cref="QuickBooksDesktopCommand"/> object.</returns>
		public new QuickBooksDesktopCommand CreateCommand() {
			return (QuickBooksDesktopCommand)CreateDbCommand();
		}

		protected override DbProviderFactory DbProviderFactory
		{
			get {
				return QuickBooksDesktopProviderFactory.Instance;
			}
		}

		#endregion Methods
	}
}
