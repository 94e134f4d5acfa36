/*
 * Describes one provider method found by reflection: whether it returns a Task, the schema of its
 * result rows, the schema of its parameters, and whether every parameter can be supplied. The
 * constructor classifies the parameters. FillInvokeParameters later builds the argument array with
 * the same rules, so the two must be changed together. A CancellationToken and a bool named
 * disposeProvider come from the caller. A parameter named "parameters" that carries
 * ProviderParameterAttribute receives either an object built from the input reader or its JSON
 * text. Any other parameter must be optional.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza.Providers.Json;
using Devart.Obreza.Providers.SDK.Attributes;

namespace Devart.Obreza.Providers.SDK
{
	internal class ProviderActionInfo
	{
		public MethodInfo Method { get; }

		public bool IsAwaitable { get; }

		public ObjectReaderSchema ParametersSchema { get; }

		private readonly Type resultType;

		public ObjectReaderSchema ResultSchema { get; }

		public bool Supported { get; }

		public ProviderActionInfo(MethodInfo method)
		{
			Method = method ?? throw new ArgumentNullException(nameof(method));
			// True for Task, or for a type whose direct base is Task, such as Task<int>.
			IsAwaitable = Method.ReturnType == typeof(Task) || Method.ReturnType.BaseType == typeof(Task);
			// Task<List<Order>> gives Order, so ResultSchema describes one Order row. A void or
			// Task return gives a null ResultSchema.
			resultType = ObjectReaderSchemaGenerator.GetBaseParameterType(method.ReturnType);
			ResultSchema = resultType == typeof(void) ? null : ObjectReaderSchemaGenerator.GetSchema(resultType);
			Supported = true;
			// Supported stays true only if each parameter is a token, the disposeProvider bool, an
			// attributed "parameters" argument or optional. A "parameters" argument without the
			// attribute falls through to the optional check.
			foreach (var parameter in method.GetParameters())
			{
				if (parameter.ParameterType != typeof(CancellationToken))
				{
					if (parameter.Name != "disposeProvider" || parameter.ParameterType != typeof(bool))
					{
						if (parameter.Name == "parameters")
						{
							var fieldFormatAttribute = parameter.GetCustomAttributes(typeof(ProviderParameterAttribute), false).FirstOrDefault() as ProviderParameterAttribute;
							if (fieldFormatAttribute != null)
							{
								switch (fieldFormatAttribute.Kind)
								{
									case ParameterBinding.Class:
										ParametersSchema = ObjectReaderSchemaGenerator.GetSchema(parameter.ParameterType);
										// This continue applies to the foreach, so the optional
										// check is skipped for an attributed "parameters"
										// argument.
										continue;
									case ParameterBinding.Json:
										// With Json binding there is no parameter schema, so
										// BuildStructure reports none.
										ParametersSchema = null;
										continue;
									default:
										// Any other Kind value counts as supported here, but
										// FillInvokeParameters throws NotImplementedException for
										// it.
										continue;
								}
							}
						}

						if (!parameter.IsOptional)
						{
							Supported = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Produces one argument per declared parameter, in declaration order, as MethodInfo.Invoke
		/// requires.
		/// </summary>
		internal object[] FillInvokeParameters(IObjectReader parameters, CancellationToken cancellationToken, bool disposeProvider)
		{
			var list = new List<object>();
			foreach (var parameterInfo in Method.GetParameters())
			{
				if (parameterInfo.ParameterType == typeof(CancellationToken))
				{
					list.Add(cancellationToken);
				}
				else if (parameterInfo.Name == "disposeProvider" && parameterInfo.ParameterType == typeof(bool))
				{
					list.Add(disposeProvider);
				}
				else
				{
					if (parameterInfo.Name == "parameters")
					{
						var fieldFormatAttribute = parameterInfo.GetCustomAttributes(typeof(ProviderParameterAttribute), false).FirstOrDefault() as ProviderParameterAttribute;
						if (fieldFormatAttribute != null)
						{
							switch (fieldFormatAttribute.Kind)
							{
								case ParameterBinding.Class:
									list.Add(FillParameters(parameters, parameterInfo.ParameterType));
									continue;
								case ParameterBinding.Json:
									// The JSON form can only be passed as a string, so any other
									// parameter type is rejected.
									if (parameterInfo.ParameterType != typeof(string))
									{
										throw new ProviderException("String type expected for Json parameters.");
									}
									var parametersJson = parameters.ToJsonString(false, false);
									list.Add(parametersJson);
									continue;
								default:
									throw new NotImplementedException($"Parameters kind '{fieldFormatAttribute.Kind}' is not implemented.");
							}
						}
					}
					// Optional parameters get their declared default value.
					if (parameterInfo.IsOptional)
					{
						list.Add(parameterInfo.DefaultValue);
					}
					else
					{
						throw new NotSupportedException($"Parameter '{parameterInfo.Name}' of type '{parameterInfo.ParameterType.Name}' is not supported.");
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Needs a public parameterless constructor. Values are copied by property name from the
		/// reader's dictionary.
		/// </summary>
		private object FillParameters(IObjectReader parameters, Type parametersType)
		{
			var schema = ObjectReaderSchemaGenerator.GetSchema(parametersType);
			object parametersObject;
			try
			{
				// Any failure here, including the type check below, is reported as a
				// ProviderException that carries only the original message.
				parametersObject = Activator.CreateInstance(parametersType);
				if (parametersObject == null)
					throw new ProviderException("Instance is null");
				var type = parametersObject.GetType();
				if (type != parametersType)
					throw new ProviderException($"Constructor returned unexpected result: '{type.Name}' instead of '{parametersType.Name}'");
			}
			catch (Exception ex)
			{
				throw new ProviderException($"Error creating instance of '{parametersType.Name}': {ex.Message}");
			}
			// A null or empty input returns the default-constructed instance unchanged.
			var parametersMap = parameters?.ToDictionary();
			if (parametersMap == null || parametersMap.Count <= 0)
				return parametersObject;
			try
			{
				foreach (var field in schema.Fields.Where(field => parametersMap.ContainsKey(field.Name)))
				{
					try
					{
						// The raw value is tried first. If SetValue throws, for example because a
						// long is stored for an int property, the code falls through and converts
						// by the field type: 5L becomes Convert.ToInt32(5L) = 5. If no property
						// has that name, nothing is set and nothing is thrown.
						parametersType.GetProperty(field.Name)?.SetValue(parametersObject, parametersMap[field.Name], null);
		                continue;
					}
					catch (Exception)
					{
					}
					object value;
					if (field.Type == ObjectReaderFieldType.Int8)
					{
						value = Convert.ToByte(parametersMap[field.Name]);
					}
					else if (field.Type == ObjectReaderFieldType.Int16)
					{
						value = Convert.ToInt16(parametersMap[field.Name]);
					}
					else if (field.Type == ObjectReaderFieldType.Int32)
					{
						value = Convert.ToInt32(parametersMap[field.Name]);
					}
					else if (field.Type == ObjectReaderFieldType.Int64)
					{
						value = Convert.ToInt64(parametersMap[field.Name]);
					}
					else if (field.Type == ObjectReaderFieldType.Double)
					{
						value = Convert.ToDouble(parametersMap[field.Name]);
					}
					else if (field.Type == ObjectReaderFieldType.Float)
					{
						value = Convert.ToSingle(parametersMap[field.Name]);
					}
					else if (field.Type == ObjectReaderFieldType.Decimal)
					{
						value = Convert.ToDecimal(parametersMap[field.Name]);
					}
					else if (field.Type == ObjectReaderFieldType.Boolean)
					{
						value = Convert.ToBoolean(parametersMap[field.Name]);
					}
					else if (field.Type == ObjectReaderFieldType.Date || field.Type == ObjectReaderFieldType.DateTime || field.Type == ObjectReaderFieldType.Time)
					{
						value = Convert.ToDateTime(parametersMap[field.Name]);
					}
					else if (field.Type == ObjectReaderFieldType.DateTimeOffset)
					{
						// These casts need the dictionary to already hold a boxed value of that
						// exact type. A string value throws InvalidCastException, which is
						// reported as a ProviderException below.
						value = (DateTimeOffset)parametersMap[field.Name];
					}
					else if (field.Type == ObjectReaderFieldType.BinaryString)
					{
						value = (byte[])parametersMap[field.Name];
					}
					else if (field.Type == ObjectReaderFieldType.Guid)
					{
						value = (Guid)parametersMap[field.Name];
					}
					else if (field.Type == ObjectReaderFieldType.AnsiString || field.Type == ObjectReaderFieldType.String)
					{
						value = parametersMap[field.Name].ToString();
					}
					else 
					{
						// Object and Array fields have no conversion and stop the copy.
						throw new NotSupportedException($"Parameter with type '{field.Type}' is not supported.");
					}
					parametersType.GetProperty(field.Name)?.SetValue(parametersObject, value, null);
				}
			}
			catch (Exception ex)
			{
				// The first failing field aborts the whole copy, and only the message is kept.
				throw new ProviderException($"Retrieve parameters error: '{ex.Message}'");
			}

			return parametersObject;
		}
	}
}
