/*
 * Tests metadata caching. A service metadata subclass loads one object, Invoice, with two fields
 * and a parent relation, counting each load, and is backed by an in-memory string store. A second
 * instance on the same store reads everything back without loading. After one stored entry is
 * damaged, only that object is loaded again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Connectivity;
using Xunit;

namespace Connectivity.Tests
{
  public class MetadataStoreTests
  {
    private class MemoryStore : IMetadataStore
    {
      /// <summary>
      /// The test reads this dictionary directly to check the stored keys and to damage an entry.
      /// </summary>
      public readonly Dictionary<string, string> Values = new Dictionary<string, string>();

      public string GetString(string key)
      {
        // A missing key gives null.
        return Values.TryGetValue(key, out string value) ? value : null;
      }

      public void PutString(string key, string value)
      {
        Values[key] = value;
      }
    }

    /// <summary>
    /// Lists one object and loads its fields on demand, counting the loads; a store that answers spares them.
    /// </summary>
    private class Metadata : ServiceMetadataBase
    {
      /// <summary>
      /// Counts both the object-list load and each single-object load.
      /// </summary>
      public int Loads;

      public Metadata(IMetadataStore store) : base(store)
      {
      }

      protected override void LoadObjects()
      {
        Loads++;
        // Deletable is set to false so that the second instance can check that the flag survived
        // the store.
        AddObject("Invoice").Deletable = false;
      }

      protected override void LoadObject(MetadataObject mdObject)
      {
        Loads++;
        MetadataField id = mdObject.AddField("Id");
        id.Primary = true;
        id.DbType = DbType.Int64;
        MetadataField customer = mdObject.AddField("CustomerId");
        customer.DbType = DbType.String;
        customer.Length = 36;
        customer.DefaultValue = "none";
        customer.EnumValues = new IMetadataEnumValue[] { new MetadataEnumValue { Name = "Alpha", Value = "A" } };
        // The relation name contains a space; read back from the store it is expected as
        // Invoice_customer.
        MetadataRelation relation = mdObject.AddParentRelation("Invoice customer");
        relation.Field = customer;
        relation.RelatedObject = "Customer";
        relation.RelatedField = "Id";
      }
    }

    [Fact]
    public void MetadataLoadedOnceIsReadBackFromTheStore()
    {
      var store = new MemoryStore();
      var first = new Metadata(store);
      // Asking for "invoice" finds Invoice, so lookup ignores case. Two loads follow: the list,
      // then the fields.
      Assert.Equal(2, first.GetObject("invoice").Fields.Count);
      Assert.Equal(2, first.Loads);
      // The list is stored under objects and the object under objects.Invoice.
      Assert.Equal(new[] { "objects", "objects.Invoice" }, store.Values.Keys.OrderBy(k => k).ToArray());

      var second = new Metadata(store);
      IMetadataObject invoice = second.GetObject("INVOICE");
      Assert.False(invoice.Deletable);
      Assert.True(invoice.GetField("id").Primary);
      IMetadataObjectField customer = invoice.GetField("CustomerId");
      Assert.Equal(DbType.String, customer.DbType);
      Assert.Equal(36, customer.Length);
      Assert.Equal("none", customer.DefaultValue);
      Assert.Equal("A", customer.EnumValues.Single().Value);
      IMetadataRelation relation = invoice.ParentRelations.Single();
      Assert.Equal("Invoice_customer", relation.Name);
      // Assert.Same requires the relation's Field to be the very field object that GetField
      // returned.
      Assert.Same(customer, relation.Field);
      Assert.Equal("Customer", relation.RelatedObject);
      Assert.Equal(0, second.Loads);

      // A damaged entry fails its checksum and the object is loaded from the service again.
      store.Values["objects.Invoice"] = store.Values["objects.Invoice"].Substring(4) + "AAAA";
      // The string keeps its length but loses its first four characters.
      var third = new Metadata(store);
      Assert.Equal(2, third.GetObject("Invoice").Fields.Count);
      // A single load means only the object's fields were reloaded; the list still came from the
      // objects entry.
      Assert.Equal(1, third.Loads);
    }
  }
}
