/*
 * Supplies component licenses through the .NET LicenseProvider mechanism, using one shared
 * provider and one cached license. At design time, GetLicense gathers a license key and an
 * application name from several sources in turn: private members of the license context read by
 * reflection, command-line arguments or a response file, and context properties. It then asks
 * LicenseValidator for a runtime key, caches the result in runtimeLicense and saves the key into
 * the context. At run time, GetExistingLicense reuses the cached license or calls
 * CheckLicenseExists. CheckLicenseExists searches a license file beside the app domain, keys saved
 * in the context, and ".licenses" manifest resources. It reads each with a BinaryFormatter
 * restricted by LicenseDataBinder and validates any key it finds. A success returns at once;
 * otherwise the most recent failure other than "no license" is kept and reported once the search
 * ends.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections;
using System.Globalization;
using System.Security;
using System.Security.Permissions;

namespace Devart.Common
{
  /// <summary>
  /// Because runtimeLicense is static, every instance, not only SingletonInstance, reads and
  /// replaces the same cached license.
  /// </summary>
  internal class CRLicenseProvider: LicenseProvider
  {
    #region instance
    /// <summary>
    /// Created lazily on the first read of SingletonInstance and never replaced afterwards.
    /// </summary>
    private static CRLicenseProvider singletonInstance;
    /// <summary>
    /// Written by the design-time branch of GetLicense and by GetExistingLicense. Both read it
    /// first to decide whether to reuse an earlier result instead of validating again.
    /// </summary>
    private static CRLicense runtimeLicense;

    public static CRLicenseProvider SingletonInstance
    {
      get 
      {
        // Locking on the type object keeps two threads from each seeing null and creating separate
        // providers.
        lock (typeof(CRLicenseProvider))
        {
          if (singletonInstance == null)
          {
            singletonInstance = new CRLicenseProvider();
          }
          return singletonInstance;
        }
      }
    }
    #endregion

    #region private methods
    /// <summary>
    /// Reads the command line, and only when the entry assembly's simple name, upper-cased, equals
    /// the literal shown. args[0] is the program path, so scanning starts at index 1. The first
    /// argument ending in ".XML" stops the scan and is treated as a response file; earlier
    /// "-label:" and "-license:" arguments fill the outputs, and a later match replaces an earlier
    /// one.
    /// </summary>
    private void GetFileNames(out string applicationName, out string licenseFile)
    {
      applicationName = null;
      licenseFile = null;
      string responseFile = null;

      string[] args = Environment.GetCommandLineArgs();

      // With fewer than two entries there is only the program path, so both outputs stay null.
      if (args == null || args.Length < 2)
        return;

      Assembly entryAssembly = Assembly.GetEntryAssembly();
      if (entryAssembly == null || entryAssembly.GetName().Name.ToUpper() != "DEVART.DATA.QUICKBOOKSDESKTOP")
        return;

      int argsCount = args.Length;
      for (int i = 1; i < argsCount; i++)
      {
        string arg = args[i].Trim();
        // EndsWith here is case-sensitive, so an argument ending in lower-case ".xml" is not taken
        // as a response file.
        if (arg.EndsWith(".XML"))
        {
          responseFile = arg;
          break;
        }

        // key records which output the value is for (0 is label, 1 is license); offset is where
        // parsing resumes, just past the prefix.
        int key = -1;
        int offset = 7;
        if (arg.Length >= 7 && arg.Substring(0, 7) == "-label:")
        {
          key = 0;
          offset = 7;
        }
        else if (arg.Length >= 9 && arg.Substring(0, 9) == "-license:")
        {
          key = 1;
          offset = 9;
        }
        else
          continue;
        // A small state machine: state 0 skips spaces, state 1 requires a ':' at the next
        // character, state 2 skips spaces again, and state 3 takes the rest of the argument. If
        // state 1 sees any other character, finished is set and value stays null. For example,
        // "-label: :app.exe" yields "app.exe", while "-label:app.exe" yields nothing.
        int state = 0;
        string value = null;
        bool finished = false;

        for (; offset < arg.Length; offset++)
        {
          if (finished)
            break;
          switch (state)
          {
            case 0:
              if (arg[offset] == ' ')
                continue;
              else
              {
                state++;
                // Stepping offset back makes the loop increment revisit the same character under
                // the next state.
                offset--;
                continue;
              }
            case 1:
              if (arg[offset] != ':')
                finished = true;
              state++;
              continue;
            case 2:
              if (arg[offset] == ' ')
                continue;
              else
              {
                state++;
                offset--;
                continue;
              }
            case 3:
              value = arg.Substring(offset);
              finished = true;
              // This break only leaves the switch; the finished flag ends the loop on the next
              // pass.
              break;
          }
        }
        if (value == null)
          continue;
        switch (key)
        {
          case 0:
            // Only the bare file name is kept, e.g. "C:\bin\MyApp.exe" becomes "MyApp".
            applicationName = Path.GetFileNameWithoutExtension(value);
            break;
          case 1:
            // A relative value is resolved against the current directory; Path.Combine returns a
            // rooted value unchanged.
            licenseFile = Path.Combine(Directory.GetCurrentDirectory(), value);
            break;
        }
      }
      if (responseFile != null)
      {
        // A leading '@', the usual response-file marker, is dropped before the file is read. Any
        // exception from File.ReadAllText is not caught here.
        if (responseFile[0] == '@')
          responseFile = responseFile.Substring(1);
        string line = File.ReadAllText(responseFile);       
        for(int k = 0; k < 2; k++)
        {
          int index = -1 ;
          // The first pass looks for " -license:" (with its leading space) and stores its value as
          // the application name; the second looks for "-label:" and stores its value as the
          // license file. Only the first occurrence of each is used.
          string licenseSubstr = (k == 0) ? " -license:" : "-label:";
          index = line.IndexOf(licenseSubstr);
          if(index != -1)
          {
            index += licenseSubstr.Length;
            int start = index;            
            int quoteCount = 0;
            bool noSpace = false;
            String value = null;
            // The value runs until a space that follows at least one non-quote character while the
            // quote count is even, so spaces inside a quoted value are kept. Quote characters are
            // then trimmed from both ends.
            for(; start < line.Length; start++)
            {
              if(line[start] == ' ' && noSpace && quoteCount%2 == 0)
                break;
              if(line[start] == '\"')
                quoteCount++;
              else
                noSpace = true;
            }
            value = line.Substring(index, start-index);
            if(quoteCount > 0)
              value = value.Trim(new char[]{'\"'});
            if(k == 0) // application name
              applicationName = Path.GetFileNameWithoutExtension(value);
            else // license file
              licenseFile = Path.Combine(Directory.GetCurrentDirectory(), value);
          }           
        }
      }
    }

    /// <summary>
    /// Finds a product name in a reflected object of type t. It walks the array in its
    /// "ItemsElementName" property by calling GetValue with indices 1 through Length. It handles
    /// the first element whose Name is "productname" (case-insensitive), or any element when the
    /// element type has no Name property. For that element it reads the "symptomatic" entries: the
    /// Value of "chardata" is the name, and the Value of "type" is an int. The name is returned
    /// only when that int equals 3; in every other case the result is null.
    /// </summary>
    private string GetProperty(object obj, Type t)
    {
      PropertyInfo propInfo;
      MethodInfo method;


      propInfo = t.GetProperty("ItemsElementName");
      if (propInfo != null)
      {
        object ItemsElementName = propInfo.GetValue(obj, null);
        PropertyInfo count = propInfo.PropertyType.GetProperty("Length");
        if (count != null)
        {
          int iCount = (int)count.GetValue(ItemsElementName, null);
          for (int i = 1; i <= iCount; i++)
          {
            method = propInfo.PropertyType.GetMethod("GetValue");
            if (method != null)
            {
              object ItemsChoiceType = method.Invoke(ItemsElementName, new object[] {i});
              PropertyInfo name = method.ReturnType.GetProperty("Name");
              if (name == null
                || string.Compare((String)name.GetValue(ItemsChoiceType, null), "productname", true, CultureInfo.InvariantCulture) == 0)
              {
                string productname = null;

                int simptomatic = -1;
                PropertyInfo p_symptomatic = method.ReturnType.GetProperty("symptomatic");
                if (p_symptomatic != null)
                {
                  object symptomatic = p_symptomatic.GetValue(ItemsChoiceType, null);

                  PropertyInfo count_symptomatic = p_symptomatic.PropertyType.GetProperty("Length");
                  if (count_symptomatic != null)
                  {
                    int iCount_symptomatic = (int)count_symptomatic.GetValue(symptomatic, null);
                    for (int j = 1; j <= iCount_symptomatic; j++)
                    {
                      // The inner scan stops once both the name and the type number have been
                      // found.
                      if (productname != null && simptomatic != -1)
                        break;
                      MethodInfo method_symptomatic = p_symptomatic.PropertyType.GetMethod("GetValue");
                      if (method_symptomatic != null)
                      {
                        object M_symptomatic = method_symptomatic.Invoke(symptomatic, new object[] { j });

                        PropertyInfo name_symptomatic = method_symptomatic.ReturnType.GetProperty("Name");
                        if (name_symptomatic != null)
                        {
                          String temp_str_symptomatic = (String)name_symptomatic.GetValue(M_symptomatic, null);
                          if (temp_str_symptomatic == "chardata")
                          {
                            PropertyInfo value_symptomatic = method_symptomatic.ReturnType.GetProperty("Value");
                            if (value_symptomatic != null)
                            {
                              productname = (String)value_symptomatic.GetValue(M_symptomatic, null);
                            }
                          }
                          else if (temp_str_symptomatic == "type")
                          {
                            PropertyInfo value_symptomatic = method_symptomatic.ReturnType.GetProperty("Value");
                            if (value_symptomatic != null)
                            {
                              simptomatic = (int)value_symptomatic.GetValue(M_symptomatic, null);
                            }
                          }
                        }
                      }
                    }
                    if (simptomatic != 3)
                      productname = null;
                  }
                }                 
                // Returns after the first matching element, even when the result is null, so later
                // elements are never examined.
                return productname;
              }
            }            
          }
        }
      }
      return null;
    }
    #endregion Private Methods

    #region public methods
    /// <summary>
    /// Only Designtime and Runtime usage modes are handled; any other mode yields null. The
    /// design-time branch builds a new license and caches it. The runtime branch defers to
    /// GetExistingLicense.
    /// </summary>
    public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
    {
      if (context.UsageMode == LicenseUsageMode.Designtime)
      {
        CRLicense license = null;

        string licenseKey = null;
        string applicationName = null;
        string runtimeKey = null;
        string exceptionMessage = null;
        object ProductDetails = null;

        #region GetProductDetailsFromContext
          // Reflects on private fields of the runtime context type. If "providerContext" or its
          // "gdiStoreRef" field is absent, the lookup falls back to a "gdiStoreRef" field on the
          // context itself. If neither exists, ProductDetails stays null and the HybridDictionary
          // search below runs instead.
          FieldInfo fieldInfo = context.GetType().GetField("providerContext", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
          if (fieldInfo != null)
          {
            object providerContext = fieldInfo.GetValue(context);
            if (providerContext != null)
            {
              fieldInfo = providerContext.GetType().GetField("gdiStoreRef", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
              if (fieldInfo != null)
              {
                ProductDetails = fieldInfo.GetValue(providerContext);
              }
            }
          }
          if (ProductDetails == null)
          {
            fieldInfo = context.GetType().GetField("gdiStoreRef", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
            if (fieldInfo != null)
            {
              ProductDetails = fieldInfo.GetValue(context);
            }
          }
        #endregion

        if (ProductDetails != null)
        {
          // applicationName comes from GetProperty on the CachedAuthorsDescrD value. licenseKey is
          // the Value of a "symptomatic" entry named "Authors.Author(0)"; the loop does not break,
          // so the last such entry wins.
          PropertyInfo pi = ProductDetails.GetType().GetProperty("CachedAuthorsDescrD", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty);
          if (pi != null)
          {
            object authors = pi.GetValue(ProductDetails, null);
            applicationName = GetProperty(authors, pi.PropertyType);

            PropertyInfo itemsProperty = pi.PropertyType.GetProperty("symptomatic");
            if (itemsProperty != null)
            {
              object items = itemsProperty.GetValue(authors, null);
              int iCount = (int)itemsProperty.PropertyType.GetProperty("Length").GetValue(items, null);
              MethodInfo method = itemsProperty.PropertyType.GetMethod("GetValue");
              for (int i = 1; i <= iCount; i++)
              {
                object M = method.Invoke(items, new object[] { i });
                if ((method.ReturnType.GetProperty("Name").GetValue(M, null) as string) == "Authors.Author(0)")
                {
                  licenseKey = method.ReturnType.GetProperty("Value").GetValue(M, null) as string;
                }
              }
            }
          }
        }
        else
        {
          // Uses the first private instance field whose type name is "HybridDictionary". The AppId
          // of its List property, without directory or extension, becomes the license key.
          FieldInfo appIdField = null;
          FieldInfo[] context_fields = context.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
          for (int i = 0; i < context_fields.Length; i++)
          {
            if (context_fields[i].FieldType.Name == "HybridDictionary")
            {
              appIdField = context_fields[i];
              break;
            }
          }
          if (appIdField != null)
          {
            object appIdHybridDictionary = appIdField.GetValue(context);
            if (appIdHybridDictionary != null)
            {
            PropertyInfo p_list = appIdField.FieldType.GetProperty("List");
              if (p_list != null)
              {
                object listObject = p_list.GetValue(appIdHybridDictionary, null);
                PropertyInfo p_AppId = p_list.PropertyType.GetProperty("AppId");
                if (p_AppId != null)
                {
                  licenseKey = Path.GetFileNameWithoutExtension((string)p_AppId.GetValue(listObject, null));
                }
              }
            }
          }
        }
        // Command-line parsing is tried only when reflection produced no key.
        if (licenseKey == null)
        {
          GetFileNames(out licenseKey, out applicationName);
        }

        // Nulls become empty strings so the checks below can compare with string.Empty alone.
        if (licenseKey == null)
          licenseKey = string.Empty;
        if (applicationName == null)
          applicationName = string.Empty;

        // When both values are still empty, the context's own "App" and "LicPath" properties are
        // tried, if its type has them.
        if (licenseKey == string.Empty && applicationName == string.Empty)
        {
          PropertyInfo pApp = context.GetType().GetProperty("App");
          if (pApp != null) 
          {
            licenseKey = pApp.GetValue(context, null) as string;
            if (licenseKey == null)
              licenseKey = string.Empty;
            licenseKey = Path.GetFileNameWithoutExtension(licenseKey);
          }
          PropertyInfo pLicPath = context.GetType().GetProperty("LicPath");
          if (pLicPath != null) 
          {
            applicationName = pLicPath.GetValue(context, null) as string;
            if (applicationName == null)
              applicationName = string.Empty;
          }
        }

        // The context's string fields are scanned only before any license has been cached, so this
        // search runs at most until the first success.
        if (licenseKey == string.Empty && applicationName == string.Empty && runtimeLicense == null)
        {
          GetFileNames(context, out licenseKey, out applicationName);
        }
 
        // With no key found and a cached runtime license, that license and its key are reused.
        // Otherwise LicenseValidator generates a runtime key, and the new license, with its error
        // code and message, replaces the cache.
        if (licenseKey == string.Empty && runtimeLicense != null && runtimeLicense.IsRunTimeLicense)
        {
          runtimeKey = runtimeLicense.LicenseKey;
          license = runtimeLicense;
        }
        else
        {
          int error_code = LicenseValidator.SingletoneInstance.GenerateRunTimeLicense(licenseKey, applicationName, out runtimeKey, out exceptionMessage);
          runtimeLicense = license = new CRLicense(runtimeKey, licenseKey, true, error_code, exceptionMessage);
        }
        // Stores the runtime key in the context's saved-key table, which CheckLicenseExists reads
        // back at run time through GetSavedLicenseKey.
        context.SetSavedLicenseKey(type, runtimeKey);

        return license;
      }
      else if (context.UsageMode == LicenseUsageMode.Runtime)
      {
        // allowExceptions is passed as true here whatever the caller supplied.
        return GetExistingLicense(context, type, true);
      }
      return null;
    }

    public License GetExistingLicense(LicenseContext context, Type type, bool allowExceptions)
    {
      // Locks the provider instance, so concurrent runtime checks through SingletonInstance run
      // one at a time.
      lock (this)
      {
        int errorCode;
        string appName = null;

        CRLicense license = null;

        // A cached failure other than "no license" is returned as is, so a failed search is not
        // repeated.
        if (runtimeLicense != null &&
          runtimeLicense.errorCode != Error.ERROR_OK && runtimeLicense.errorCode != Error.ERROR_NO_LICENSE)
        {
          //license is already created and invalid
          license = runtimeLicense;
        }
        else
        {
          errorCode = Error.ERROR_OK;
          string key = null;
          string message = null;
          bool isRunTimeLicense;

          // A cached license whose code is not "no license" keeps its key, application name and
          // runtime flag; it is still checked again by CheckLicense below.
          if (runtimeLicense != null && runtimeLicense.errorCode != Error.ERROR_NO_LICENSE)
          {
              key = runtimeLicense.LicenseKey;
              appName = runtimeLicense.ApplicationName;
              isRunTimeLicense = runtimeLicense.IsRunTimeLicense;
          }
          else
          {
              errorCode = CheckLicenseExists(context, type, out key, out isRunTimeLicense, out appName, out message);
              if (allowExceptions)
              {
                  // When the search reports "no license" or code 8 and found no key, a design-time
                  // license from LicenseValidator is used instead, and it is marked as not a
                  // runtime license.
                  if (errorCode == Error.ERROR_NO_LICENSE || errorCode == 8)
                  {
                      if (key == null || key == string.Empty)
                      {
                          errorCode = LicenseValidator.SingletoneInstance.GetDesignTimeLicense(out key, out message);
                          isRunTimeLicense = false;
                      }
                  }
              }
          }

          // CheckLicense runs only when no earlier step has already set an error, so an earlier
          // failure code is kept unchanged.
          if (errorCode == Error.ERROR_OK)
            errorCode = LicenseValidator.SingletoneInstance.CheckLicense(key, appName, isRunTimeLicense, out message);

          // Failures are cached as well, which is what lets the check above return a failed
          // license without searching again.
          runtimeLicense = license = new CRLicense(key, appName, isRunTimeLicense, errorCode, message);
        }

        return license;
      }
    }
    #endregion

    #region private methods
    private string GetFileNameFromUrl(string url)
    {
      Uri uri = new Uri(url);
      return uri.LocalPath + uri.Fragment;
    }

    /// <summary>
    /// Looks for a resource named licenseFileName (compared case-insensitively), or one named after
    /// the assembly plus ".licenses.licx" or ".licenses.dll" (compared case-sensitively). The first
    /// match is used; with no match, the name passed in is opened, and GetManifestResourceStream
    /// returns null if it does not exist.
    /// </summary>
    private Stream GetEmbeddedLicenseFromResource(Assembly assembly, string licenseFileName)
    {
      CompareInfo ci = CultureInfo.InvariantCulture.CompareInfo;
      string aseemblyname = assembly.GetName().Name;
      foreach (string fn in assembly.GetManifestResourceNames())
      {
        if (ci.Compare(fn, licenseFileName, CompareOptions.IgnoreCase) == 0
            || ci.Compare(fn, aseemblyname + ".licenses.licx") == 0
            || ci.Compare(fn, aseemblyname + ".licenses.dll") == 0
            )
        {
          licenseFileName = fn;
          break;
        }
      }

      return assembly.GetManifestResourceStream(licenseFileName);
    }

    /// <summary>
    /// Limits deserialization to Hashtable, object[] and string from mscorlib. Any other type
    /// throws SerializationException, which DeserializeFromStream turns into ERROR_INVALID_FILE.
    /// </summary>
    private sealed class LicenseDataBinder : SerializationBinder
    {
      public override Type BindToType(string assemblyName, string typeName)
      {
        if (assemblyName != null && assemblyName.StartsWith("mscorlib", StringComparison.Ordinal))
        {
          if (typeName == typeof(Hashtable).FullName)
            return typeof(Hashtable);
          if (typeName == typeof(object[]).FullName)
            return typeof(object[]);
          if (typeName == typeof(string).FullName)
            return typeof(string);
        }
        throw new SerializationException("Unexpected type in license data: " + typeName);
      }
    }

    /// <summary>
    /// Expects the stream to hold an object[] whose element 0 is a file name and element 1 is a
    /// Hashtable mapping type names to keys. assemblyName must equal the file name exactly, and
    /// callers pass it upper-cased. productName is the type's assembly-qualified name, trimmed
    /// before matching. Returns ERROR_OK with the key on success.
    /// </summary>
    internal int DeserializeFromStream(Stream inputStream, string assemblyName, string productName, out string key, out string message)
    {
      key = null;
      message = null;

      IFormatter formatter = new BinaryFormatter();
      formatter.Binder = new LicenseDataBinder();
      object options;
      try
      {
        try
        {
          // Exceptions from these permission calls are swallowed, so deserialization goes ahead
          // whether or not they succeed.
          new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).PermitOnly();
          new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).Assert();
        }
        catch
        {
        }
        try
        {
          options = formatter.Deserialize(inputStream);
        }
        finally
        {
          try
          {
            // Reverts the permission changes in finally, so they are undone even when Deserialize
            // throws.
            CodeAccessPermission.RevertAssert();
            CodeAccessPermission.RevertPermitOnly();
          }
          catch
          {
          }
        }
      }
      catch (Exception e)
      {
        // Every deserialization failure becomes ERROR_INVALID_FILE; the callers stop searching
        // entirely on this code.
        message = e.Message;
        return Error.ERROR_INVALID_FILE;
      }

      if (!(options is object[])) 
      {
        return Error.ERROR_NO_LICENSE;
      }

      // Removes text from "Version=" up to two characters past the last space in the name.
      int index = productName.IndexOf("Version=", StringComparison.Ordinal);
      if (index != -1)
      {
        int lastIndex = productName.LastIndexOf(" ", StringComparison.Ordinal);
        productName = productName.Remove(index, lastIndex - index + 2);
      }

      object[] obj = (object[])options;

      if (!((object)obj[0] is string))
      {
        return Error.ERROR_NO_LICENSE;
      }
      // Only Path.GetFileName of element 0 is compared, so a directory stored with it does not
      // matter.
      if (Path.GetFileName((string)obj[0]) != assemblyName)
      { 
        return Error.ERROR_NO_LICENSE;
      }
      
      // Both productName and each table key are normalized the same way: cut at the first '.'
      // after ", PublicKeyToken", keeping any ", Culture" tail.
      index = productName.IndexOf(", PublicKeyToken"); 
      index = productName.IndexOf('.', index);
      int lastIndex2 = productName.IndexOf(", Culture", index);
      if (lastIndex2 != -1)
      {
        productName = productName.Substring(0, index) + productName.Substring(lastIndex2);
      }
      else
        productName = productName.Substring(0, index); 

      IDictionaryEnumerator enumerator = ((Hashtable)((object[])obj)[1]).GetEnumerator();
      while (enumerator.MoveNext())
      {
        string key_name = (string)enumerator.Key;
        index = key_name.IndexOf(", PublicKeyToken"); 
        index = key_name.IndexOf('.', index);
        lastIndex2 = key_name.IndexOf(", Culture", index);
        if (lastIndex2 != -1)
        {
          key_name = key_name.Substring(0, index) + key_name.Substring(lastIndex2);
        }
        else
          key_name = key_name.Substring(0, index); 
        
        if (key_name == productName)
        {
          key = (string)enumerator.Value;
          // A matching entry with a null value ends the search with ERROR_BAD_APP.
          if (key == null) return Error.ERROR_BAD_APP;
          break;
        }
      }

      // The second pass compares names only up to ", Culture". A match here overwrites any key
      // from the first pass.
      index = productName.IndexOf(", Culture");
      if (index != -1)
        productName = productName.Substring(0, index);
      enumerator.Reset();
      while (enumerator.MoveNext())
      {
        string key_name = (string)enumerator.Key;
        index = key_name.IndexOf(", Culture");
        if (index != -1)
          key_name = key_name.Substring(0, index);
        if (key_name == productName)
        {
          key = (string)enumerator.Value;
          break;
        }
      }
      if (key == null)
        return Error.ERROR_NO_LICENSE;
      else
        return Error.ERROR_OK;
    }

   /// <summary>
   /// Applies only to contexts whose base type is DesigntimeLicenseContext and whose type name is
   /// not "FileResourceLicenseInfo" (case-insensitive). It scans the type's own private string
   /// fields: a ".xml" path becomes licenseFile, and an ".exe" or ".dll" path becomes
   /// applicationName without its extension. The scan stops once both are set. Both outputs default
   /// to empty, not null.
   /// </summary>
   private void GetFileNames(LicenseContext context, out string applicationName, out string licenseFile)
    {
      applicationName = string.Empty;
      licenseFile = string.Empty;

      if (context.GetType().BaseType == typeof(DesigntimeLicenseContext) 
        && string.Compare(context.GetType().Name, "FileResourceLicenseInfo", true) != 0)
      {
        FieldInfo[] fi = context.GetType().GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (FieldInfo info in fi)
        {
          if (info.FieldType == typeof(string))
          {
            string value = info.GetValue(context) as string;
            if (!string.IsNullOrEmpty(value) && Path.HasExtension(value))
            {
              if (Path.GetExtension(value).ToLower() == ".xml")
                licenseFile = value;
              else if (Path.GetExtension(value).ToLower() == ".exe" || Path.GetExtension(value).ToLower() == ".dll" )
                applicationName = Path.GetFileNameWithoutExtension(value);

              if (!string.IsNullOrEmpty(licenseFile) && !string.IsNullOrEmpty(applicationName))
                break;
            }
          }
        }
      }
    }

    /// <summary>
    /// isRunTimeLicense stays true unless the search fails with no key and there is no entry
    /// assembly. GetEntryAssembly returns null when the process was started from unmanaged code; in
    /// that case a design-time license from LicenseValidator is used.
    /// </summary>
    private int CheckLicenseExists(LicenseContext context, Type type, out string licenseKey, out bool isRunTimeLicense, 
      out string appName, out string message)
    {
      isRunTimeLicense = true;
      int errorCode = CheckLicenseExists(context, type, out licenseKey, out appName, out message);
      if (errorCode == Error.ERROR_OK)
        return errorCode;
      if (licenseKey == null || licenseKey == string.Empty)
      {
        if (Assembly.GetEntryAssembly() == null)
        {
          errorCode = LicenseValidator.SingletoneInstance.GetDesignTimeLicense(out licenseKey, out message);
          isRunTimeLicense = false;
        }
      }
      return errorCode;
    }

    /// <summary>
    /// Tries sources in this order: the app domain's license file; the entry assembly's saved key
    /// and ".licenses" resources; the saved keys and ".licenses" resources of loaded assemblies
    /// whose full name starts with the product prefix; and finally each loaded assembly's own
    /// "{name}.licenses" resource. Any ERROR_OK returns at once, and ERROR_INVALID_FILE aborts the
    /// whole search.
    /// </summary>
    private int CheckLicenseExists(LicenseContext context, Type type, out string licenseKey,
      out string appName, out string message)
    {
      int errorCode = Error.ERROR_NO_LICENSE;
      Assembly entryAssembly;

      int errorCodeAssembly = Error.ERROR_NO_LICENSE;
      message = null;
      string savedMessage = null;
      appName = null;
      string savedAppName = null;
      licenseKey = null;
      Stream stream;

        string currLicFile = null;
        string appName0 = null;
        try
        {
            // Exceptions while reading setup information are ignored, and both values then stay
            // null.
            currLicFile = AppDomain.CurrentDomain.SetupInformation.LicenseFile;
            appName0 = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        }
        catch
        {
        }

        string licPath = null;
          if (currLicFile != null && appName0 != null)
            licPath = Path.Combine(appName0, currLicFile);
          if (licPath != null && File.Exists(licPath))
          {
            stream = new FileStream(licPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            // The file name without its last extension is the name expected inside the data; for
            // example, "MyApp.exe.licenses" gives "MYAPP.EXE".
            appName0 = Path.GetFileName(licPath);
            appName0 = appName0.Substring(0, appName0.LastIndexOf("."));
            errorCodeAssembly = DeserializeFromStream(stream, appName0.ToUpper(CultureInfo.InvariantCulture), type.AssemblyQualifiedName, out licenseKey, out message);
            if (errorCodeAssembly == Error.ERROR_INVALID_FILE)
              return errorCodeAssembly;
            if (errorCodeAssembly == Error.ERROR_OK)
            {
              // This validation passes no assembly.
              errorCodeAssembly = LicenseValidator.SingletoneInstance.CheckLicense(licenseKey, null, true, out appName, out message);
              if (errorCodeAssembly == Error.ERROR_OK)
                return Error.ERROR_OK;
              else if (errorCodeAssembly != Error.ERROR_NO_LICENSE)
              {
                // Each later non-"no license" failure replaces these saved values, so the most
                // recent one is what gets reported.
                savedAppName = appName;
                savedMessage = message;
                errorCode = errorCodeAssembly;
              }
            }
          }

        entryAssembly = Assembly.GetEntryAssembly();
        // An entry assembly whose runtime type name contains the literal marker is skipped.
        if (entryAssembly != null && !entryAssembly.GetType().Name.Contains("__CassiniDynamicAssembly17K2BA92daDC"))
        {
          if (context != null)
          {
            // Reads back a key stored through SetSavedLicenseKey, as GetLicense does at design
            // time.
            licenseKey = context.GetSavedLicenseKey(type, entryAssembly);
            if (licenseKey != null)
            {
              errorCodeAssembly = LicenseValidator.SingletoneInstance.CheckLicense(licenseKey, entryAssembly, true, out appName, out message);
              if (errorCodeAssembly == Error.ERROR_OK)
                return Error.ERROR_OK;
              else if (errorCodeAssembly != Error.ERROR_NO_LICENSE)
              {
                savedAppName = appName;
                savedMessage = message;
                errorCode = errorCodeAssembly;
              }
            }
          }

          // firstly, look for a "NameSpace.FileName.exe.licenses" resource
          string assemblyName = LicenseValidator.GetAssemblyName(entryAssembly);
          string baseName = Path.GetFileNameWithoutExtension(assemblyName);
          string extensionName = Path.GetExtension(assemblyName).ToUpper();
          string extName;
          // A name without an ".exe" or ".dll" extension is tried first with ".exe" and then with
          // ".dll"; for example, "MyApp" gives "MyApp.exe.licenses", then "MyApp.dll.licenses".
          // assemblyName keeps whichever form was tried last and is reused below.
          if (extensionName == ".EXE" || extensionName == ".DLL")
          {
           extName = assemblyName + ".licenses";
            stream = entryAssembly.GetManifestResourceStream(extName);
          }
          else
          {
            assemblyName = baseName + ".exe"; 
            extName = assemblyName + ".licenses";
            stream = entryAssembly.GetManifestResourceStream(extName);
            if (stream == null)
            {
              assemblyName = baseName + ".dll"; 
              extName = assemblyName + ".licenses";
              stream = entryAssembly.GetManifestResourceStream(extName);
            }
          }


          if (stream != null)
          {
            errorCodeAssembly = DeserializeFromStream(stream, assemblyName.ToUpper(CultureInfo.InvariantCulture), type.AssemblyQualifiedName, out licenseKey, out message);
            if (errorCodeAssembly == Error.ERROR_INVALID_FILE)
              return errorCodeAssembly;
            // Unlike the other sources, any result other than "no license" goes on to validation
            // here, not only ERROR_OK.
            if (errorCodeAssembly != Error.ERROR_NO_LICENSE)
            {
              errorCodeAssembly = LicenseValidator.SingletoneInstance.CheckLicense(licenseKey, entryAssembly, true, out appName, out message);
              if (errorCodeAssembly == Error.ERROR_OK)
                return Error.ERROR_OK;
              else if (errorCodeAssembly != Error.ERROR_NO_LICENSE)
              {
                savedAppName = appName;
                savedMessage = message;
                errorCode = errorCodeAssembly;
              }
            }
          }

          // then, look for any other "{x}.licenses" resource (case-insensitive)
          string baseName1 = entryAssembly.GetName().Name;
          // Resource names are compared upper-cased by suffix, so a resource name with any prefix
          // matches.
          string ext11 = extName.ToUpper(CultureInfo.InvariantCulture);
          string ext12 = (baseName1 + ".licenses.licx").ToUpper(CultureInfo.InvariantCulture);
          string ext13 = (baseName1 + ".licenses.dll").ToUpper(CultureInfo.InvariantCulture);
          string resourceName;
          foreach (string fn in entryAssembly.GetManifestResourceNames())
          {
            resourceName = fn.ToUpper(CultureInfo.InvariantCulture);
            if (resourceName.EndsWith(ext11) || resourceName.EndsWith(ext12) || resourceName.EndsWith(ext13))
            {
              stream = entryAssembly.GetManifestResourceStream(fn);
              if (stream != null)
              {
                errorCodeAssembly = DeserializeFromStream(stream, assemblyName.ToUpper(CultureInfo.InvariantCulture), type.AssemblyQualifiedName, out licenseKey, out message);
                if (errorCodeAssembly == Error.ERROR_INVALID_FILE)
                  return errorCodeAssembly;
                if (errorCodeAssembly == Error.ERROR_OK)
                {
                  errorCodeAssembly = LicenseValidator.SingletoneInstance.CheckLicense(licenseKey, entryAssembly, true, out appName, out message);
                  if (errorCodeAssembly == Error.ERROR_OK)
                    return Error.ERROR_OK;
                  else if (errorCodeAssembly != Error.ERROR_NO_LICENSE)
                  {
                    savedAppName = appName;
                    savedMessage = message;
                    errorCode = errorCodeAssembly;
                  }
                }
              }
            }
          }
        }

      // next, look for ".licenses" resources in the product's own loaded assemblies

      Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
      CultureInfo cultureInfo = CultureInfo.InvariantCulture;
      foreach (Assembly assembly in assemblies)
      {
        // Only assemblies whose full name starts with the literal prefix are searched. Their
        // license data must name the fixed file passed to DeserializeFromStream below.
        if (assembly != null && !assembly.GetType().Name.Contains("__CassiniDynamicAssembly17K2BA92daDC")
          && assembly.FullName.StartsWith("QuickBooksDesktop"))
        {
          if (context != null)
          {
            licenseKey = context.GetSavedLicenseKey(type, assembly);
            if (licenseKey != null)
            {
              errorCodeAssembly = LicenseValidator.SingletoneInstance.CheckLicense(licenseKey, assembly, true, out appName, out message);
              if (errorCodeAssembly == Error.ERROR_OK)
                return Error.ERROR_OK;
              else if (errorCodeAssembly != Error.ERROR_NO_LICENSE)
              {
                savedAppName = appName;
                savedMessage = message;
                errorCode = errorCodeAssembly;
              }
            }
          }

          string ext11 = ".licenses";
          foreach (String fn in assembly.GetManifestResourceNames())
          {
            if (fn.ToUpper(cultureInfo).EndsWith(ext11))
            {
              stream = assembly.GetManifestResourceStream(fn);
              // If the direct lookup fails, GetEmbeddedLicenseFromResource retries with its
              // alternate resource names.
              if (stream == null)
              {
                stream = GetEmbeddedLicenseFromResource(assembly, fn);
              }
              if (stream != null)
              {
                errorCodeAssembly = DeserializeFromStream(stream, "QUICKBOOKSDESKTOPLICENSE.XML", type.AssemblyQualifiedName, out licenseKey, out message);
                if (errorCodeAssembly == Error.ERROR_INVALID_FILE)
                  return errorCodeAssembly;
                if (errorCodeAssembly == Error.ERROR_OK)
                {
                  errorCodeAssembly = LicenseValidator.SingletoneInstance.CheckLicense(licenseKey, assembly, true, out appName, out message);
                  if (errorCodeAssembly == Error.ERROR_OK)
                    return Error.ERROR_OK;
                  else if (errorCodeAssembly != Error.ERROR_NO_LICENSE)
                  {
                    savedAppName = appName;
                    savedMessage = message;
                    errorCode = errorCodeAssembly;
                  }
                }
              }
            }
          }
        }
      }

      // finally, look for an "{assembly}.licenses" resource in all loaded assemblies
      foreach (Assembly assembly in assemblies)
      {
        // Dynamic assemblies are skipped; GetManifestResourceNames is not supported on them.
        if (assembly != null && !assembly.IsDynamic && !assembly.GetType().Name.Contains("__CassiniDynamicAssembly17K2BA92daDC"))
        {
          string assemblyName = LicenseValidator.GetAssemblyName(assembly);

          String extName = assemblyName + ".licenses";
          extName = extName.ToUpper(cultureInfo);
          foreach (String fn in assembly.GetManifestResourceNames())
            if (fn.ToUpper(cultureInfo).EndsWith(extName))
            {
              stream = assembly.GetManifestResourceStream(fn);
              if (stream == null)
              {
                stream = GetEmbeddedLicenseFromResource(assembly, fn);
              }
              if (stream != null)
              {
                errorCodeAssembly = DeserializeFromStream(stream, assemblyName.ToUpper(cultureInfo), type.AssemblyQualifiedName, out licenseKey, out message);
                if (errorCodeAssembly == Error.ERROR_INVALID_FILE)
                  return errorCodeAssembly;
                if (errorCodeAssembly == Error.ERROR_OK)
                {
                  errorCodeAssembly = LicenseValidator.SingletoneInstance.CheckLicense(licenseKey, assembly, true, out appName, out message);
                  if (errorCodeAssembly == Error.ERROR_OK)
                    return Error.ERROR_OK;
                  else if (errorCodeAssembly != Error.ERROR_NO_LICENSE)
                  {
                    savedAppName = appName;
                    savedMessage = message;
                    errorCode = errorCodeAssembly;
                  }
                }
              }
            }
        }
      }

      // When some source failed with a code other than "no license", that saved code, application
      // name and message are returned. Otherwise the result of the last step is returned as is.
      if (errorCode != Error.ERROR_NO_LICENSE)
      {
        appName = savedAppName;
        message = savedMessage;
        errorCodeAssembly = errorCode;
      }
      return errorCodeAssembly;
    }
    #endregion Private Methods
  }

}
