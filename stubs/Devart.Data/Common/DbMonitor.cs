// Stand-in (not the maker's code) for the maker's database monitor, which hands connection and command events to
// its separate monitor program. That program is not rebuilt: the active monitor raises TraceEvent with a short
// description of each event instead.
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;

namespace Devart.Common
{
	public abstract class DbMonitor : Component
	{
		public event EventHandler<DbMonitorEventArgs> TraceEvent;

		public abstract bool IsActive { get; set; }

		protected abstract string ProductName { get; }

		protected virtual bool DbMonitorAppAvailable => false;

		/// <summary>
		/// This body is empty, so IsActive only gates the TraceEvent calls in Trace. No connection
		/// to the separate monitor program is ever made.
		/// </summary>
		protected virtual void SetMonitorActive(bool value)
		{
		}

		protected virtual void GetParameterInfo(IDbDataParameter parameter, out string name, out string dbType, out string direction, out string value)
		{
			name = parameter.ParameterName;
			dbType = parameter.DbType.ToString();
			direction = parameter.Direction.ToString();
			value = parameter.Value == null || parameter.Value == DBNull.Value ? "null" : Convert.ToString(parameter.Value);
		}

		private void Trace(MonitorTracePoint tracePoint, string eventName, string text)
		{
			if (!IsActive)
				return;
			TraceEvent?.Invoke(this, new DbMonitorEventArgs(tracePoint, ProductName + " " + eventName, text));
		}

		private static string DescribeCommand(DbMonitor monitor, IDbCommand command, string sql)
		{
			if (command == null)
				return sql;
			var text = new System.Text.StringBuilder(sql ?? command.CommandText);
			foreach (IDbDataParameter p in command.Parameters)
			{
				monitor.GetParameterInfo(p, out string name, out string dbType, out string direction, out string value);
				text.AppendFormat("{0}{1} {2} {3} = {4}", Environment.NewLine, name, dbType, direction, value);
			}
			return text.ToString();
		}

		public static void OnDisconnect(DbMonitor monitor, MonitorTracePoint tracePoint, object dbVersion)
		{
			monitor?.Trace(tracePoint, "Disconnect", Convert.ToString(dbVersion));
		}

		public static void OnExecute(DbMonitor monitor, MonitorTracePoint tracePoint, IDbCommand command, string sql, int rowsAffected)
		{
			if (monitor != null)
				monitor.Trace(tracePoint, "Execute", DescribeCommand(monitor, command, sql) + (tracePoint == MonitorTracePoint.AfterEvent ? Environment.NewLine + "Rows affected: " + rowsAffected : ""));
		}

		public static void OnPrepare(DbMonitor monitor, MonitorTracePoint tracePoint, IDbCommand command, string sql)
		{
			if (monitor != null)
				monitor.Trace(tracePoint, "Prepare", DescribeCommand(monitor, command, sql));
		}

		public static void OnError(DbMonitor monitor, Exception exception, object connection)
		{
			monitor?.Trace(MonitorTracePoint.AfterEvent, "Error", exception?.Message);
		}

		public static void OnCommit(DbMonitor monitor, MonitorTracePoint tracePoint, DbConnection connection)
		{
			monitor?.Trace(tracePoint, "Commit", null);
		}

		public static void OnRollback(DbMonitor monitor, MonitorTracePoint tracePoint, DbConnection connection)
		{
			monitor?.Trace(tracePoint, "Rollback", null);
		}
	}

	public sealed class DbMonitorEventArgs : EventArgs
	{
		public DbMonitorEventArgs(MonitorTracePoint tracePoint, string eventName, string text)
		{
			TracePoint = tracePoint;
			EventName = eventName;
			Text = text;
		}

		public MonitorTracePoint TracePoint { get; }

		public string EventName { get; }

		public string Text { get; }
	}
}
