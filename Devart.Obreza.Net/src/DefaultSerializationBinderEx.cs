/*
 * Maps .NET types to and from the assembly and type name pairs that Json.NET writes as type
 * metadata, so handshake and request objects travel under fixed wire names. BindToName first fixes
 * the names of three known types, then looks in bindToNameMap, then falls back to the default
 * binder. BindToType first redirects several incoming names to types in a "Model" assembly, then
 * looks in bindToTypeMap, then falls back. NetUtils holds one shared instance and fills both maps
 * in pairs through its registration methods.
 */
using System;
using Devart.Obreza.Net.Dto;

namespace Devart.Obreza.Net
{
	using System.Collections.Generic;
	using Newtonsoft.Json.Serialization;
	public class DefaultSerializationBinderEx : DefaultSerializationBinder
	{
		/// <summary>
		/// Outgoing overrides keyed by type; they are consulted only after the three fixed types,
		/// so an entry for one of those types has no effect.
		/// </summary>
		public Dictionary<Type, KeyValuePair<string, string>> bindToNameMap =
			new Dictionary<Type, KeyValuePair<string, string>>();

		public Dictionary<KeyValuePair<string, string>, Type> bindToTypeMap =
			new Dictionary<KeyValuePair<string, string>, Type>();

		/// <summary>
		/// When false, an incoming ClientHandshakeDto name is not redirected; it goes on to
		/// bindToTypeMap and then the default binder.
		/// </summary>
		public bool BindToTypeClientHandshake = true;

		public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
		{
			KeyValuePair<string, string> data = default(KeyValuePair<string, string>);
			if (serializedType == typeof(ClientHandshakeDto))
			{
				assemblyName = "Shared";
				typeName = "Devart.Obreza.Net.Dto.ClientHandshakeDto";
			}
			else if (serializedType == typeof(ServerHandshakeDto))
			{
				assemblyName = "Shared";
				typeName = "Devart.Obreza.Net.Dto.ServerHandshakeDto";
			}
			else if (serializedType == typeof(BufferedChannel.Request))
			{
				assemblyName = "NetLibrary";
				typeName = "NetLibrary.BufferedChannel+Request";
			}
			else if (bindToNameMap.TryGetValue(serializedType, out data))
			{
				assemblyName = data.Key;
				typeName = data.Value;
			}
			else
				base.BindToName(serializedType, out assemblyName, out typeName);
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			Type val = null;
			// The fixed redirects are checked before bindToTypeMap, so a registered pair with the
			// same names is never reached.
			if (assemblyName == "Shared" && typeName == "Devart.Obreza.Net.Dto.ServerHandshakeDto")
				return base.BindToType("Model", "Devart.Obreza.Model.ClientHandshakeDto");
			if (BindToTypeClientHandshake && assemblyName == "Shared" && typeName == "Devart.Obreza.Net.Dto.ClientHandshakeDto")
				return base.BindToType("Model", "Devart.Obreza.Model.HostHandshakeDto");
			if (assemblyName == "NetLibrary" && typeName == "NetLibrary.BufferedChannel+Ping")
				return base.BindToType("Model", "Devart.Obreza.Model.Request+DataCollectionPinpointMessageDto");
			if (assemblyName == "NetLibrary" && typeName == "NetLibrary.BufferedChannel+Request")
				return base.BindToType("Model", "Devart.Obreza.Model.Request");
			if (assemblyName == "Shared" && typeName == "Devart.Obreza.Net.Dto.SingleActionWaitingResultDto")
				return base.BindToType("Model", "Devart.Obreza.Model.AutoImport.Architectures.Common.AutoImportConnector.AutoImportStartedDto");
			else if (bindToTypeMap.TryGetValue(new KeyValuePair<string, string>(assemblyName, typeName), out val))
				return val;
			// Unmatched names are resolved by the default binder, which loads the named assembly
			// and type.
			return base.BindToType(assemblyName, typeName);
		}
	}
}
