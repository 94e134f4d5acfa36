/*
 * Provides the debug monitor for QuickBooks Desktop connections: at most one monitor is active at
 * a time, held in a static weak slot, and the static On* methods forward connection events to
 * DbMonitor together with whichever monitor currently occupies that slot.
 */
namespace Devart.Data.QuickBooksDesktop {
    using Devart.Common;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;

	/// <summary>
	/// Represents a client debugging console for the <see cref="QuickBooksDesktopConnection"/>.

	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(QuickBooksDesktopMonitor), "Images.QuickBooksDesktopMonitor.bmp")]
	[Designer("Devart.Common.Design.DbMonitorDesigner, Devart.Data.Design")]
	[DesignTimeVisible(true)]
	[ResDescription("DbMonitor_Description")]
	public sealed class QuickBooksDesktopMonitor : DbMonitorHelper 
	{
		#region Class Data


		private static WeakReference _singletonWeakReference;
		#endregion

		#region ClassConstructor

		public QuickBooksDesktopMonitor()
		{
		}

		#endregion

		internal static QuickBooksDesktopMonitor SingletonInstance
		{
			get { return (QuickBooksDesktopMonitor)Utils.GetWeakTarget(_singletonWeakReference); }
			set { Utils.SetWeakTarget(ref _singletonWeakReference, value); }
		}

		public override bool IsActive
		{
			// A monitor counts as active only while it is the one in the shared slot, so
			// activating another monitor makes this one read false.
			get { return SingletonInstance == this; }
			set
			{
				// Parsed as (SingletonInstance == this) != value, so the body runs only on a real
				// change; setting true on the already active monitor does nothing.
				if (SingletonInstance == this != value)
				{
					// The base is switched first, then the slot is set to this monitor or cleared
					// to null.
					SetMonitorActive(value);
					SingletonInstance = value ? this : null;
				}
			}
		}
		

		protected override string ProductName
		{
			get { return "QuickBooksDesktop"; }
		}

		protected override bool DbMonitorAppAvailable
		{
			get {
                return true;
            }
		}
		
		protected override void GetParameterInfo(IDbDataParameter parameter, out string name, out string dbType, out string direction, out string value)
		{
			base.GetParameterInfo(parameter, out name, out dbType, out direction, out value);
			// Keeps the base name, direction and value but replaces the type text with the
			// parameter's own DbType name; the cast throws for a parameter of another class.
			dbType = ((QuickBooksDesktopParameter)parameter).DbType.ToString();
		}

        #region Internal methods

		internal static void OnDisconnect(MonitorTracePoint tracePoint, object dbVersion)
		{
			DbMonitor.OnDisconnect(SingletonInstance, tracePoint, dbVersion);
		}

        internal static void OnExecute(MonitorTracePoint tracePoint, IDbCommand command, string sql, int rowsAffected)
		{
			DbMonitor.OnExecute(SingletonInstance, tracePoint, command, sql, rowsAffected);					
		}

		internal static void OnPrepare(MonitorTracePoint tracePoint, IDbCommand command, string sql)
		{
			DbMonitor.OnPrepare(SingletonInstance, tracePoint, command, sql);
		}

        internal static void OnError(Exception exception, SqlShimInternalConnection connection)
		{
			DbMonitor.OnError(SingletonInstance, exception, connection);
		}
		
		internal static void OnCommit(MonitorTracePoint tracePoint, QuickBooksDesktopConnection connection)
		{
			DbMonitor.OnCommit(SingletonInstance, tracePoint, connection);
		}

        internal static void OnRollback(MonitorTracePoint tracePoint, QuickBooksDesktopConnection connection)
		{
			DbMonitor.OnRollback(SingletonInstance, tracePoint, connection);
		}
		
		#endregion
	}
}
