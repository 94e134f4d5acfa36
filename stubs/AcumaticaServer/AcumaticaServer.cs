/*
 * STAND-IN, not the real product: a small replacement for the Acumatica ERP contract-based REST server, which is
 * outside code that can't be had here. Written from the calls of the project's Acumatica client (AcumaticaClient and
 * its queries): OAuth token exchange (identity/connect/token, with the ASP.NET_SessionId
 * cookie), logout, the endpoint list (entity), and under entity/{name}/{version}/: swagger.json built from the
 * entities defined here, {Entity}/$adHocSchema, entity lists with $filter/$select/$expand/$top/$skip, get and
 * delete by id, create or update by PUT, file upload (PUT {Entity}/{keys}/files/{name}) and download (files/{id}).
 * It keeps the records it is given in memory and answers from them. HttpListener on 127.0.0.1 only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AcumaticaStandIn
{
  public sealed class AcumaticaServer : IDisposable
  {
    private sealed class EntityDef
    {
      public string Name;
      public Dictionary<string, string> Fields = new Dictionary<string, string>(StringComparer.Ordinal); // name -> swagger value type
      public string[] Keys;
      public HashSet<string> NonFilterable = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      public List<JObject> Records = new List<JObject>();
    }

    internal sealed class ApiError : Exception
    {
      public readonly HttpStatusCode Status;
      public readonly string ExceptionType;

      public ApiError(HttpStatusCode status, string message, string exceptionType = null) : base(message)
      {
        Status = status;
        ExceptionType = exceptionType;
      }
    }

    private const string NoEntityException = "PX.Api.ContractBased.NoEntitySatisfiesTheConditionException";

    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, EntityDef> entities = new Dictionary<string, EntityDef>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<Guid, byte[]> files = new Dictionary<Guid, byte[]>();
    private readonly HashSet<string> accessTokens = new HashSet<string>();
    private readonly object sync = new object();
    private Thread thread;
    private int rowNumber;

    public AcumaticaServer(string baseUrl, string clientId, string clientSecret, string refreshToken,
      string endpointName = "Default", string endpointVersion = "22.200.001")
    {
      BaseUrl = baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/";
      ClientId = clientId;
      ClientSecret = clientSecret;
      RefreshToken = refreshToken;
      EndpointName = endpointName;
      EndpointVersion = endpointVersion;
      listener.Prefixes.Add(BaseUrl);
      Define("AttributeDefinition", new[] { "AttributeID" },
        ("AttributeID", "StringValue"), ("Description", "StringValue"), ("ControlType", "StringValue"));
    }

    public string BaseUrl { get; }
    public string ClientId { get; }
    public string ClientSecret { get; }
    public string RefreshToken { get; }
    public string EndpointName { get; }
    public string EndpointVersion { get; }

    /// <summary>Every request path the server was asked, with its query, in order.</summary>
    public List<string> RequestLog { get; } = new List<string>();

    /// <summary>
    /// Defines an entity of the endpoint. Field types are the endpoint's value types: StringValue, IntValue,
    /// DecimalValue, DoubleValue, BooleanValue, DateTimeValue, GuidValue. Fields named in nonFilterable are refused in $filter.
    /// </summary>
    public void Define(string name, string[] keys, params (string Name, string Type)[] fields)
    {
      Define(name, keys, new string[0], fields);
    }

    public void Define(string name, string[] keys, string[] nonFilterable, params (string Name, string Type)[] fields)
    {
      var def = new EntityDef { Name = name, Keys = keys };
      foreach (var f in fields)
        def.Fields[f.Name] = f.Type;
      foreach (string f in nonFilterable)
        def.NonFilterable.Add(f);
      lock (sync)
        entities[name] = def;
    }

    /// <summary>Stores a record as a PUT of the body would, e.g. to fill the server before a test.</summary>
    public JObject Save(string entity, JObject body)
    {
      lock (sync)
        return (JObject)Put(entities[entity], body).DeepClone();
    }

    /// <summary>A copy of the records of an entity as the server holds them.</summary>
    public List<JObject> Records(string entity)
    {
      lock (sync)
        return entities[entity].Records.Select(r => (JObject)r.DeepClone()).ToList();
    }

    public void Start()
    {
      listener.Start();
      thread = new Thread(Listen) { IsBackground = true, Name = "AcumaticaServer" };
      thread.Start();
    }

    public void Dispose()
    {
      try
      {
        listener.Stop();
        listener.Close();
      }
      catch (ObjectDisposedException)
      {
      }
    }

    private void Listen()
    {
      while (listener.IsListening)
      {
        HttpListenerContext context;
        try
        {
          context = listener.GetContext();
        }
        catch (Exception)
        {
          return;
        }
        ThreadPool.QueueUserWorkItem(_ => Handle(context));
      }
    }

    private void Handle(HttpListenerContext context)
    {
      HttpListenerRequest request = context.Request;
      HttpListenerResponse response = context.Response;
      try
      {
        string raw = request.RawUrl;
        int q = raw.IndexOf('?');
        string path = Uri.UnescapeDataString((q < 0 ? raw : raw.Substring(0, q)).Trim('/'));
        Dictionary<string, string> query = ParseQuery(q < 0 ? "" : raw.Substring(q + 1));
        byte[] body;
        using (var buffer = new MemoryStream())
        {
          request.InputStream.CopyTo(buffer);
          body = buffer.ToArray();
        }
        string basePath = new Uri(BaseUrl).AbsolutePath.Trim('/');
        if (basePath.Length > 0 && path.StartsWith(basePath + "/"))
          path = path.Substring(basePath.Length + 1);
        lock (sync)
        {
          RequestLog.Add(request.HttpMethod + " " + path + (q < 0 ? "" : "?" + Uri.UnescapeDataString(raw.Substring(q + 1))));
          Route(request, response, path, query, body);
        }
      }
      catch (ApiError e)
      {
        var error = new JObject
        {
          ["message"] = "An error has occurred.",
          ["exceptionMessage"] = e.Message,
          ["exceptionType"] = e.ExceptionType ?? "System.Exception"
        };
        WriteJson(response, error, e.Status);
      }
      catch (Exception e)
      {
        WriteJson(response, new JObject { ["message"] = "An error has occurred.", ["exceptionMessage"] = e.Message }, HttpStatusCode.InternalServerError);
      }
    }

    private void Route(HttpListenerRequest request, HttpListenerResponse response, string path, Dictionary<string, string> query, byte[] body)
    {
      string method = request.HttpMethod;
      if (path == "identity/connect/token" && method == "POST")
      {
        Token(response, ParseQuery(Encoding.UTF8.GetString(body), true));
        return;
      }
      // Every route but the token one needs a Bearer token issued by Token; Acumatica also accepts
      // the session cookie set by entity/auth/login, which this stub has no route for.
      if (!IsAuthorized(request))
        throw new ApiError(HttpStatusCode.Unauthorized, "You are not logged in.");
      if (path == "entity/auth/logout" && method == "POST")
      {
        accessTokens.Remove(BearerToken(request));
        WriteNoContent(response);
        return;
      }
      if (path == "entity" && method == "GET")
      {
        var endpoint = new JObject { ["name"] = EndpointName, ["version"] = EndpointVersion, ["href"] = "/entity/" + EndpointName + "/" + EndpointVersion + "/" };
        WriteJson(response, new JObject { ["endpoints"] = new JArray(endpoint) });
        return;
      }
      string prefix = "entity/" + EndpointName + "/" + EndpointVersion + "/";
      if (!path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
        throw new ApiError(HttpStatusCode.NotFound, "Endpoint '" + path + "' was not found.");
      string[] segments = path.Substring(prefix.Length).Split('/');

      if (segments.Length == 1 && segments[0] == "swagger.json" && method == "GET")
      {
        WriteJson(response, Swagger());
        return;
      }
      if (segments.Length == 2 && segments[0] == "files" && method == "GET")
      {
        Guid fileId;
        byte[] content;
        if (!Guid.TryParse(segments[1], out fileId) || !files.TryGetValue(fileId, out content))
          throw new ApiError(HttpStatusCode.NotFound, "The file '" + segments[1] + "' was not found.");
        response.ContentType = "application/octet-stream";
        response.ContentLength64 = content.Length;
        response.OutputStream.Write(content, 0, content.Length);
        response.Close();
        return;
      }

      EntityDef entity;
      if (!entities.TryGetValue(segments[0], out entity))
        throw new ApiError(HttpStatusCode.NotFound, "The entity '" + segments[0] + "' was not found.");

      if (segments.Length == 2 && segments[1] == "$adHocSchema" && method == "GET")
      {
        WriteJson(response, AdHocSchema());
        return;
      }
      int filesAt = Array.IndexOf(segments, "files");
      if (filesAt > 1 && filesAt == segments.Length - 2 && method == "PUT")
      {
        JObject parent = FindByKeys(entity, segments.Skip(1).Take(filesAt - 1).ToArray());
        AttachFile(entity, parent, segments[segments.Length - 1], body);
        WriteNoContent(response);
        return;
      }

      switch (method)
      {
        case "GET":
          if (segments.Length == 1)
            WriteJson(response, List(entity, query));
          else
          {
            JObject record = segments.Length == 2 ? FindById(entity, segments[1]) : FindByKeys(entity, segments.Skip(1).ToArray());
            WriteJson(response, Project(entity, record, query));
          }
          return;
        case "PUT":
          if (segments.Length != 1)
            break;
          JObject saved = Put(entity, JObject.Parse(Encoding.UTF8.GetString(body)));
          WriteJson(response, Project(entity, saved, query));
          return;
        case "DELETE":
          if (segments.Length != 2)
            break;
          entity.Records.Remove(FindById(entity, segments[1]));
          WriteNoContent(response);
          return;
      }
      throw new ApiError(HttpStatusCode.MethodNotAllowed, "The requested resource does not support http method '" + method + "'.");
    }

    #region sign-in

    private void Token(HttpListenerResponse response, Dictionary<string, string> form)
    {
      string value;
      // Only the refresh_token grant with this server's client id and secret is accepted, unlike
      // Acumatica, which also issues tokens for the password grant with a user name and password.
      bool valid = form.TryGetValue("client_id", out value) && value == ClientId
        && form.TryGetValue("client_secret", out value) && value == ClientSecret
        && form.TryGetValue("grant_type", out value) && value == "refresh_token"
        && form.TryGetValue("refresh_token", out value) && value == RefreshToken;
      if (!valid)
      {
        WriteJson(response, new JObject { ["error"] = "invalid_grant" }, HttpStatusCode.BadRequest);
        return;
      }
      string accessToken = Guid.NewGuid().ToString("N");
      accessTokens.Add(accessToken);
      response.SetCookie(new Cookie("ASP.NET_SessionId", Guid.NewGuid().ToString("N"), "/"));
      WriteJson(response, new JObject
      {
        ["access_token"] = accessToken,
        ["expires_in"] = 3600,
        ["token_type"] = "Bearer",
        ["refresh_token"] = RefreshToken
      });
    }

    private static string BearerToken(HttpListenerRequest request)
    {
      string header = request.Headers["Authorization"];
      return header != null && header.StartsWith("Bearer ") ? header.Substring(7) : null;
    }

    private bool IsAuthorized(HttpListenerRequest request)
    {
      string token = BearerToken(request);
      return token != null && accessTokens.Contains(token);
    }

    #endregion

    #region schema

    private JObject Swagger()
    {
      var definitions = new JObject();
      var paths = new JObject();
      foreach (string type in new[] { "StringValue", "IntValue", "DecimalValue", "DoubleValue", "BooleanValue", "DateTimeValue", "GuidValue" })
        definitions[type] = new JObject { ["type"] = "object", ["properties"] = new JObject { ["value"] = new JObject { ["type"] = JsonType(type) } } };
      definitions["FileLink"] = new JObject
      {
        ["type"] = "object",
        ["properties"] = new JObject { ["id"] = new JObject { ["type"] = "string" }, ["filename"] = new JObject { ["type"] = "string" }, ["href"] = new JObject { ["type"] = "string" } }
      };
      definitions["Entity"] = new JObject
      {
        ["type"] = "object",
        ["properties"] = new JObject
        {
          ["id"] = new JObject { ["type"] = "string", ["format"] = "uuid" },
          ["rowNumber"] = new JObject { ["type"] = "integer" },
          ["note"] = new JObject { ["$ref"] = "#/definitions/StringValue" },
          ["files"] = new JObject { ["type"] = "array", ["items"] = new JObject { ["$ref"] = "#/definitions/FileLink" } }
        }
      };
      foreach (EntityDef entity in entities.Values)
      {
        var properties = new JObject();
        foreach (var field in entity.Fields)
          properties[field.Key] = new JObject { ["$ref"] = "#/definitions/" + field.Value };
        definitions[entity.Name] = new JObject
        {
          ["allOf"] = new JArray(new JObject { ["$ref"] = "#/definitions/Entity" }, new JObject { ["type"] = "object", ["properties"] = properties })
        };
        var list = new JObject { ["200"] = new JObject { ["schema"] = new JObject { ["type"] = "array", ["items"] = new JObject { ["$ref"] = "#/definitions/" + entity.Name } } } };
        var single = new JObject { ["200"] = new JObject { ["schema"] = new JObject { ["$ref"] = "#/definitions/" + entity.Name } } };
        paths["/" + entity.Name] = new JObject { ["get"] = new JObject { ["responses"] = list }, ["put"] = new JObject { ["responses"] = single } };
        paths["/" + entity.Name + "/{id}"] = new JObject { ["get"] = new JObject { ["responses"] = single }, ["delete"] = new JObject() };
        paths["/" + entity.Name + "/$adHocSchema"] = new JObject { ["get"] = new JObject { ["responses"] = single } };
      }
      return new JObject { ["swagger"] = "2.0", ["info"] = new JObject { ["title"] = EndpointName, ["version"] = EndpointVersion }, ["paths"] = paths, ["definitions"] = definitions };
    }

    private static string JsonType(string valueType)
    {
      switch (valueType)
      {
        case "IntValue": return "integer";
        case "DecimalValue":
        case "DoubleValue": return "number";
        case "BooleanValue": return "boolean";
        default: return "string";
      }
    }

    // The attributes defined in AttributeDefinition are the custom fields of every entity.
    private JObject AdHocSchema()
    {
      var document = new JObject();
      foreach (JObject attribute in entities["AttributeDefinition"].Records)
        document["Attribute" + (string)attribute["AttributeID"]?["value"]] = new JObject { ["type"] = "CustomStringField", ["value"] = null };
      return new JObject { ["custom"] = document.Count == 0 ? new JObject() : new JObject { ["Document"] = document } };
    }

    #endregion

    #region records

    private JArray List(EntityDef entity, Dictionary<string, string> query)
    {
      IEnumerable<JObject> records = entity.Records;
      string text;
      if (query.TryGetValue("$filter", out text) && !string.IsNullOrWhiteSpace(text))
      {
        var filter = new ODataFilter(text, (recordPath) => CheckFilterField(entity, recordPath));
        records = records.Where(r => filter.Matches(r)).ToList();
      }
      int skip = query.TryGetValue("$skip", out text) ? ParseInt("$skip", text) : 0;
      records = records.Skip(skip);
      if (query.TryGetValue("$top", out text))
        records = records.Take(ParseInt("$top", text));
      return new JArray(records.Select(r => Project(entity, r, query)));
    }

    private static int ParseInt(string name, string text)
    {
      int value;
      if (!int.TryParse(text, out value) || value < 0)
        throw new ApiError(HttpStatusCode.BadRequest, "The value '" + text + "' of " + name + " is not valid.");
      return value;
    }

    private string CheckFilterField(EntityDef entity, string[] path)
    {
      string field = path[0];
      if (path.Length > 1 || !entity.Fields.ContainsKey(field))
        throw new ApiError(HttpStatusCode.BadRequest, "The field '" + string.Join("/", path) + "' was not found in the entity '" + entity.Name + "'.", "System.ArgumentException");
      if (entity.NonFilterable.Contains(field))
        throw new ApiError(HttpStatusCode.BadRequest, "Filtering by the field '" + field + "' of the entity '" + entity.Name + "' is not supported.", "System.NotSupportedException");
      return entity.Fields[field];
    }

    private static JObject Project(EntityDef entity, JObject record, Dictionary<string, string> query)
    {
      string select, expand, custom;
      query.TryGetValue("$select", out select);
      query.TryGetValue("$expand", out expand);
      query.TryGetValue("$custom", out custom);
      var expanded = new HashSet<string>((expand ?? "").Split(',').Select(x => x.Trim().Split('/')[0]), StringComparer.OrdinalIgnoreCase);
      var selected = select == null ? null : new HashSet<string>(select.Split(',').Select(x => x.Trim().Split('/')[0]), StringComparer.OrdinalIgnoreCase);
      var result = new JObject { ["id"] = record["id"], ["rowNumber"] = record["rowNumber"] };
      foreach (JProperty property in record.Properties())
      {
        if (property.Name == "id" || property.Name == "rowNumber")
          continue;
        if (property.Name == "files")
        {
          if (expanded.Contains("files"))
            result["files"] = property.Value.DeepClone();
        }
        else if (property.Name == "custom")
        {
          if (custom != null)
            result["custom"] = property.Value.DeepClone();
        }
        else if (selected == null || selected.Contains(property.Name))
          result[property.Name] = property.Value.DeepClone();
      }
      return result;
    }

    private static JObject FindById(EntityDef entity, string id)
    {
      Guid guid;
      JObject record = Guid.TryParse(id, out guid) ? entity.Records.FirstOrDefault(r => (Guid)r["id"] == guid) : null;
      if (record == null)
        throw new ApiError(HttpStatusCode.NotFound, "No entity satisfies the condition.", NoEntityException);
      return record;
    }

    private static JObject FindByKeys(EntityDef entity, string[] keyValues)
    {
      if (keyValues.Length != entity.Keys.Length)
        throw new ApiError(HttpStatusCode.BadRequest, "The entity '" + entity.Name + "' has " + entity.Keys.Length + " key field(s).");
      JObject record = entity.Records.FirstOrDefault(r => KeysEqual(entity, r, keyValues));
      if (record == null)
        throw new ApiError(HttpStatusCode.NotFound, "No entity satisfies the condition.", NoEntityException);
      return record;
    }

    private static bool KeysEqual(EntityDef entity, JObject record, string[] keyValues)
    {
      for (int i = 0; i < entity.Keys.Length; i++)
        if (!string.Equals((string)record[entity.Keys[i]]?["value"], keyValues[i], StringComparison.OrdinalIgnoreCase))
          return false;
      return true;
    }

    // PUT creates the record, or updates the one found by id or by its key fields.
    private JObject Put(EntityDef entity, JObject body)
    {
      JObject record = null;
      JToken id = body["id"];
      if (id != null && id.Type != JTokenType.Null)
        record = FindById(entity, (string)id);
      else if (entity.Keys.All(k => body[k]?["value"] != null))
        record = entity.Records.FirstOrDefault(r => KeysEqual(entity, r, entity.Keys.Select(k => (string)body[k]["value"]).ToArray()));

      var values = new Dictionary<string, JToken>();
      foreach (JProperty property in body.Properties())
      {
        string type;
        if (property.Name == "id" || property.Name == "rowNumber" || property.Name == "files")
          continue;
        if (property.Name == "note")
          values["note"] = new JObject { ["value"] = Convert(property, "StringValue") };
        else if (property.Name == "custom")
          values["custom"] = property.Value.DeepClone();
        else if (entity.Fields.TryGetValue(property.Name, out type))
          values[property.Name] = new JObject { ["value"] = Convert(property, type) };
        else
          throw new ApiError(HttpStatusCode.BadRequest, "The entity '" + entity.Name + "' has no field '" + property.Name + "'.", "System.ArgumentException");
      }

      DateTime now = DateTime.UtcNow;
      if (record == null)
      {
        foreach (string key in entity.Keys)
          if (!values.ContainsKey(key) || ((JObject)values[key])["value"].Type == JTokenType.Null)
            throw new ApiError(HttpStatusCode.BadRequest, "'" + key + "' cannot be empty.", "PX.Data.PXException");
        record = new JObject { ["id"] = Guid.NewGuid(), ["rowNumber"] = ++rowNumber, ["files"] = new JArray() };
        if (entity.Fields.ContainsKey("CreatedDateTime"))
          record["CreatedDateTime"] = new JObject { ["value"] = now };
        entity.Records.Add(record);
      }
      foreach (var value in values)
        record[value.Key] = value.Value;
      if (entity.Fields.ContainsKey("LastModifiedDateTime"))
        record["LastModifiedDateTime"] = new JObject { ["value"] = now };
      return record;
    }

    private static JToken Convert(JProperty property, string type)
    {
      JToken value = property.Value is JObject wrapped ? wrapped["value"] : property.Value;
      if (value == null || value.Type == JTokenType.Null)
        return JValue.CreateNull();
      try
      {
        switch (type)
        {
          case "IntValue": return new JValue(value.Value<long>());
          case "DecimalValue": return new JValue(value.Value<decimal>());
          case "DoubleValue": return new JValue(value.Value<double>());
          case "BooleanValue": return new JValue(value.Value<bool>());
          case "DateTimeValue": return new JValue(value.Type == JTokenType.Date ? value.Value<DateTime>() : DateTime.Parse((string)value, null, System.Globalization.DateTimeStyles.AdjustToUniversal));
          case "GuidValue": return new JValue(Guid.Parse((string)value));
          default: return new JValue(value.ToString());
        }
      }
      catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
      {
        throw new ApiError(HttpStatusCode.BadRequest, "The value of '" + property.Name + "' is not a valid " + type + ".", "System.FormatException");
      }
    }

    private void AttachFile(EntityDef entity, JObject record, string fileName, byte[] content)
    {
      var filesArray = (JArray)record["files"];
      // The full name is the record's path with backslashes, as the client cuts the file name after the last one.
      string fullName = entity.Name + "\\" + string.Join("\\", entity.Keys.Select(k => (string)record[k]["value"])) + "\\" + fileName;
      JToken existing = filesArray.FirstOrDefault(f => (string)f["filename"] == fullName);
      if (existing != null)
      {
        files[(Guid)existing["id"]] = content;
        return;
      }
      Guid fileId = Guid.NewGuid();
      files[fileId] = content;
      filesArray.Add(new JObject
      {
        ["id"] = fileId.ToString(),
        ["filename"] = fullName,
        ["href"] = "/entity/" + EndpointName + "/" + EndpointVersion + "/files/" + fileId
      });
    }

    #endregion

    private static Dictionary<string, string> ParseQuery(string text, bool form = false)
    {
      var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      foreach (string part in text.Split('&'))
      {
        if (part.Length == 0)
          continue;
        int eq = part.IndexOf('=');
        string name = Uri.UnescapeDataString(eq < 0 ? part : part.Substring(0, eq));
        string value = eq < 0 ? "" : part.Substring(eq + 1);
        value = Uri.UnescapeDataString(form ? value.Replace('+', ' ') : value);
        result[name] = value;
      }
      return result;
    }

    private static void WriteJson(HttpListenerResponse response, JToken json, HttpStatusCode status = HttpStatusCode.OK)
    {
      byte[] bytes = Encoding.UTF8.GetBytes(json.ToString(Formatting.None));
      response.StatusCode = (int)status;
      response.ContentType = "application/json; charset=utf-8";
      response.ContentLength64 = bytes.Length;
      response.OutputStream.Write(bytes, 0, bytes.Length);
      response.Close();
    }

    private static void WriteNoContent(HttpListenerResponse response)
    {
      response.StatusCode = (int)HttpStatusCode.NoContent;
      response.Close();
    }
  }
}
