/*
 * Serializes objects to JSON text or BSON bytes with full .NET type names embedded. Every type
 * name goes through one shared DefaultSerializationBinderEx, so the registration methods here
 * change how all later calls name and resolve types. The text path uses one static settings object
 * that also collects polymorphic converters. The binary path builds a fresh serializer on each
 * call, with a BigInteger converter instead. Also resolves IPv4 addresses, parses
 * "host:port:interval" strings and flattens exception chains into text for logs.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Devart.Obreza.Net
{
  /// <summary>
  /// Defines utilities for net operations.
  /// </summary>
  public static class NetUtils
  {
    /// <summary>
    /// Shared by the text and binary paths; its maps are plain Dictionary objects, so registrations
    /// belong before serialization runs on several threads.
    /// </summary>
    private static readonly DefaultSerializationBinderEx binder = new DefaultSerializationBinderEx();

    /// <summary>
    /// Used only by the JSON text methods. TypeNameHandling.All embeds a type entry for every
    /// object and collection, so DeserializeString can rebuild the original types without being
    /// given a target type.
    /// </summary>
    private static readonly JsonSerializerSettings settingsBson = new JsonSerializerSettings
    {
      SerializationBinder = binder,
      TypeNameHandling = TypeNameHandling.All
    };

    /// <summary>
    /// Passes through to the binder, switching whether incoming ClientHandshakeDto names are
    /// redirected.
    /// </summary>
    public static bool BindToTypeClientHandshake
    {
      get { return binder.BindToTypeClientHandshake; }
      set { binder.BindToTypeClientHandshake = value; }
    }

    /// <summary>
    /// Fills both directions so the type round-trips. Registering the same type again overwrites
    /// its name, but the old name-to-type entry stays in the other map.
    /// </summary>
    public static void RegisterTypeToNameBinding(Type type, string assemblyName, string typeName)
    {
      var data = new System.Collections.Generic.KeyValuePair<string, string>(assemblyName, typeName);
      binder.bindToNameMap[type] = data;
      binder.bindToTypeMap[data] = type;
    }

    /// <summary>
    /// Same effect as RegisterTypeToNameBinding; only the argument order differs.
    /// </summary>
    public static void RegisterNameToTypeBinding(string assemblyName, string typeName, Type type)
    {
      var data = new System.Collections.Generic.KeyValuePair<string, string>(assemblyName, typeName);
      binder.bindToNameMap[type] = data;
      binder.bindToTypeMap[data] = type;
    }

    public static void RegisterPolymorphicNameBinding(Type type, Func<string, object> creator)
    {
      // Converters added here apply only to the text methods; SerializeBinary and
      // DeserializeBinary build their own serializers without them.
      settingsBson.Converters.Add(new JsonPolymorphicConverter(type, creator));
    }

    /// <summary>
    /// Gets local ip address.
    /// </summary>
    public static string GetLocalIPAddress()
    {
      var host = Dns.GetHostEntry(Dns.GetHostName());

      // Stays empty if the host has no IPv4 address; the first IPv4 address in DNS order wins.
      string ipAddress = string.Empty;
      foreach (var ip in host.AddressList)
      {
        if (ip.AddressFamily == AddressFamily.InterNetwork)
        {
          ipAddress = ip.ToString();

          break;
        }
      }

      return ipAddress;
    }

    /// <summary>
    /// Serializes data.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <returns>Serialized data.</returns>
    public static string Serialize(object data)
    {
      return SerializeString(data);
    }

    /// <summary>
    /// Deserializes data.
    /// </summary>
    /// <param name="str">String.</param>
    /// <returns>Deserialized data.</returns>
    public static object Deserialize(string str)
    {
      return DeserializeString(str);
    }

    /// <summary>
    /// Serializes data to string.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <returns>Serialized data.</returns>
    public static string SerializeString(object data)
    {
      string result = JsonConvert.SerializeObject(data, settingsBson);
      return result;
    }

    /// <summary>
    /// Deserializes string to data.
    /// </summary>
    /// <param name="str">String.</param>
    /// <returns>Deserialized data.</returns>
    public static object DeserializeString(string str)
    {
      var result = JsonConvert.DeserializeObject(str, settingsBson);
      return result;
    }

    /// <summary>
    /// Serializes data to bson format
    /// </summary>
    public static byte[] SerializeBinary(object data)
    {
      // Byte arrays are returned as is, not wrapped in BSON.
      if (data is byte[]) return (byte[]) data;

      using (MemoryStream ms = new MemoryStream())
      using (BsonWriter writer = new BsonWriter(ms))
      {
        // DateTime values are written as UTC; DeserializeBinary reads with the same setting.
        writer.DateTimeKindHandling = DateTimeKind.Utc;

        var serializer = new JsonSerializer
        {
          SerializationBinder = binder,
          TypeNameHandling = TypeNameHandling.All
        };

        // BSON has no arbitrary-precision number, so BigInteger values are written as strings.
        serializer.Converters.Add(new BigIntegerToJsonNumberConverter());

        serializer.Serialize(writer, data);

        var result = ms.ToArray();

        return result;
      }
    }

    /// <summary>
    /// Deserializes bson data to otiginal notation.
    /// </summary>
    /// <param name="data">Bson data.</param>
    /// <returns>Deserializes data.(JObject)</returns>
    public static object DeserializeBinary(byte[] data)
    {
      using (var ms = new MemoryStream(data))
      using (var reader = new BsonReader(ms))
      {
        reader.DateTimeKindHandling = DateTimeKind.Utc;

        var serializer = new JsonSerializer
        {
          SerializationBinder = binder,
          TypeNameHandling = TypeNameHandling.All
        };

        serializer.Converters.Add(new BigIntegerToJsonNumberConverter());

        // With no target type, the result type comes from the embedded type names through the
        // binder.
        var result = serializer.Deserialize(reader);

        return result;
      }
    }

    public static IPAddress ResolveIpAddress(string hostOrAddress)
    {
      // Only IPv4 addresses are accepted, so a host with only IPv6 addresses reaches the exception
      // below.
      IPAddress[] ips = Dns.GetHostAddresses(hostOrAddress);

      if (ips != null && ips.Length > 0)
      {
        foreach (var ip in ips)
          if (ip.AddressFamily == AddressFamily.InterNetwork)
            return ip;
      }
      throw new Exception(string.Format("Failed to resolve ip address for '{0}'", hostOrAddress));
    }

    /// <summary>
    /// Example: "srv:8080" gives srv and 8080; "srv" or "srv:abc" keeps port 80; "srv:8080:30" also
    /// gives srv and 8080, since only the first two parts are read.
    /// </summary>
    public static void ParseHostString(string hostString, out string hostName, out int port)
    {
      hostName = hostString;
      port = 80;

      if (hostString.Contains(":"))
      {
        var data = hostString.Split(':');

        if (data.Length > 1)
        {
          hostName = data[0];

          int parsedPort;
          if (int.TryParse(data[1], out parsedPort))
            port = parsedPort;
        }
      }
    }

    /// <summary>
    /// Example: "srv:8080:30" gives 30. Fewer than three parts or an unparsable third part gives 0,
    /// because TryParse writes 0 on failure.
    /// </summary>
    public static int ParsePingInterval(string hostString)
    {
      int interval = 0;

      if (hostString != null && hostString.Contains(":"))
      {
        var data = hostString.Split(':');

        if (data.Length > 2)
        {
          int.TryParse(data[2], out interval);
        }
      }

      return interval;
    }

    public static string TraceException(Exception ex)
    {
      var sb = new StringBuilder();

      // Walks the InnerException chain from the outermost exception inward, adding message, type
      // name and stack trace at each level, plus SQL or web status where present.
      while (ex != null)
      {
        sb.AppendLine(ex.Message);
        sb.AppendLine(ex.GetType().Name);
        sb.AppendLine(ex.StackTrace);
        if (ex is SqlException)
        {
          sb.AppendLine(string.Format("ErrorCode: {0}", (ex as SqlException).ErrorCode));
          sb.AppendLine(string.Format("Number: {0}", (ex as SqlException).Number));
        }
        else if (ex is WebException)
        {
          var webex = (WebException) ex;
          // Response is set only when a server answered, so HttpStatus appears only then, while
          // WebStatus is written for every WebException.
          if (webex.Response != null && webex.Response is HttpWebResponse)
          {
            sb.Append("HttpStatus: ").AppendLine(((HttpWebResponse) webex.Response).StatusCode.ToString());
          }
          sb.Append("WebStatus: ").AppendLine(webex.Status.ToString());
        }

        ex = ex.InnerException;
      }

      return sb.ToString();
    }

    private sealed class BigIntegerToJsonNumberConverter : JsonConverter
    {
      public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
      {
        // Writes the decimal text, so the value is stored as a BSON string.
        writer.WriteValue(value.ToString());
      }

      public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
        JsonSerializer serializer)
      {
        JToken token = JToken.Load(reader);
        // Parses the stored text back; text that is not an integer makes BigInteger.Parse throw
        // FormatException.
        return BigInteger.Parse(token.ToString());
      }

      public override bool CanConvert(Type objectType)
      {
        return objectType == typeof (BigInteger);
      }
    }

    private sealed class JsonPolymorphicConverter : JsonConverter
    {
      /// <summary>
      /// Base type; CanConvert accepts it and any type assignable to it.
      /// </summary>
      private Type converterType;
      private Func<string, object> typeCreator;

      public JsonPolymorphicConverter(Type converterType, Func<string, object> typeCreator)
      {
        this.converterType = converterType;
        this.typeCreator = typeCreator;
      }

      private static JsonSerializer SerializerForProxy = new JsonSerializer
      {
        ContractResolver = new CamelCasePropertyNamesContractResolver()
      };

      public override bool CanConvert(Type objectType)
      {
        return this.converterType.IsAssignableFrom(objectType);
      }

      public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
        JsonSerializer serializer)
      {
        if (reader.TokenType == JsonToken.Null)
          return null;

        var jObject = JObject.Load(reader);

        // Each object must carry "$AssemblyName". The creator receives its value and returns an
        // instance to fill, not a Type, and that instance is what ReadJson returns.
        var type = typeCreator.Invoke(jObject["$AssemblyName"].ToString());
        // Removed before Populate so the marker is not applied to a member.
        jObject.Remove("$AssemblyName");

        // If the creator returns null, the result is null and the remaining properties are left
        // unread.
        if (type != null)
          serializer.Populate(jObject.CreateReader(), type);
        return type;
      }

      public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
      {
        // CanWrite keeps its default of true, so serializing a matching type through these
        // settings throws NotSupportedException.
        throw new NotSupportedException();
      }
    }
  }
}
