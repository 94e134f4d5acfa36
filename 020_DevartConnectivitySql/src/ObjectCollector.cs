/*
 * Collects the distinct names of the tables referenced anywhere in a SQL tree, and can also
 * resolve those names to metadata objects. Each Perform call creates a Visitor, walks the tree,
 * reads the names and then disposes the visitor. Disposing clears the set, so the names must be
 * read inside the using block. Names are compared ordinally, ignoring case unless case-sensitive
 * names are requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  public static class ObjectCollector
  {
    /// <summary>
    /// The metadata must be a ServiceMetadataBase, because its CaseSensitiveNames flag is read
    /// through a cast. The method returns null when the tree references no table.
    /// </summary>
    public static IMetadataObject[] Perform(IServiceMetadata metadata, SqlNode select)
    {
      using (Visitor visitor = new Visitor(((ServiceMetadataBase)metadata).CaseSensitiveNames))
      {
        visitor.Visit(select);
        string[] objectNames = visitor.GetObjects();
        if (objectNames != null)
          return objectNames.Select(i => metadata.GetObject(i)).ToArray();
      }
      return null;
    }

    public static string[] Perform(SqlNode select, bool caseSensitiveNames = false)
    {
      using (Visitor visitor = new Visitor(caseSensitiveNames))
      {
        visitor.Visit(select);
        return visitor.GetObjects();
      }
    }

    sealed class Visitor : SqlVisitor
    {
      /// <summary>
      /// The set is created only when the first table is visited, so a tree with no tables yields
      /// null rather than an empty array.
      /// </summary>
      internal string[] GetObjects()
      {
        if (objects != null)
        {
          string[] retVal = new string[objects.Count];
          int i = 0;
          foreach (string tableName in objects)
            retVal[i++] = tableName;
          return retVal;
        }
        else
          return null;
      }

      public override void Dispose()
      {
        if (objects != null)
        {
          objects.Clear();
          objects = null;
        }
      }

      public override void VisitTable(SqlTable expr)
      {
        if (objects == null)
        {
          if (caseSensitive)
            objects = new HashSet<string>();
          else
            objects = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        objects.Add(expr.Name);
        base.VisitTable(expr);
      }

      private HashSet<string> objects;
      private bool caseSensitive;

      internal Visitor(bool caseSensitiveNames)
      {
        caseSensitive = caseSensitiveNames;
      }
    }
  }
}
