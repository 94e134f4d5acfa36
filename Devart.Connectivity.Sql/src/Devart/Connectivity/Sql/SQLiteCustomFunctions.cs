/*
 * Keeps a process-wide registry of custom SQLite scalar functions grouped by service name, and
 * registers one service's group on a connection. AddDateTimeFn wraps a CustomDateTimeFn in a
 * function that takes one string argument and parses it as a SQLite date-time before the wrapped
 * Execute runs.
 */
using System;
using System.Collections.Generic;

using Devart.Common;
using Devart.Data.SQLite;

namespace Devart.Connectivity.Sql
{
  public static class SQLiteCustomFunctionsRegistrator
  {
    private readonly static Dictionary<string, List<SQLiteFunction>> functions;

    static SQLiteCustomFunctionsRegistrator()
    {
      functions = new Dictionary<string, List<SQLiteFunction>>();
    }

    /// <summary>
    /// Registers only what was added before this call; an unknown service name registers nothing.
    /// </summary>
    internal static void RegisterInSQLite(SQLiteConnection connection, string serviceName)
    {
      if (functions.ContainsKey(serviceName))
      {
        List<SQLiteFunction> fns = functions[serviceName];
        foreach (SQLiteFunction fn in fns)
        {
          connection.RegisterFunction(fn);
        }
      }
    }

    /// <summary>
    /// Adding the same name twice for one service appends a second wrapper instead of replacing the
    /// first.
    /// </summary>
    public static void AddDateTimeFn<T>(string serviceName, string name, CustomDateTimeFn<T> fucn1)
    {
      if (!functions.ContainsKey(serviceName))
        functions.Add(serviceName, new List<SQLiteFunction>());

      List<SQLiteFunction> fns = functions[serviceName];
      SQLiteDateTimeFnWrapper<T> wrapper = new SQLiteDateTimeFnWrapper<T>(name, fucn1);
      fns.Add(wrapper);
    }
  }

  public abstract class CustomDateTimeFn<T>
  {
    public abstract T Execute(DateTime arg);
  }

  internal class SQLiteDateTimeFnWrapper<T> : SQLiteScalarFunction<string, T>
  {
    CustomDateTimeFn<T> fn;

    internal SQLiteDateTimeFnWrapper(string name, CustomDateTimeFn<T> fn) : base(name)
    {
      this.fn = fn;
    }

    protected override T Execute(string arg1, SQLiteConnection connection)
    {
      // Null or empty text returns default(T) without calling the wrapped function, for example 0
      // when T is int.
      if (string.IsNullOrEmpty(arg1))
        return default(T);

      return Execute(SQLiteDateTime.Parse(arg1).Value);
    }

    protected T Execute(DateTime arg)
    {
      return fn.Execute(arg);
    }
  }
}
