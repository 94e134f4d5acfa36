/*
 * Serves as the base for SDK providers. It exposes methods marked with ProviderMethodAttribute as
 * callable functions. The constructor reflects over the concrete subclass and registers each
 * supported method under its attribute name or method name. Execute by name builds an action
 * through ProviderConfigurationFactory and passes it to the action overload, which runs a
 * connection test, lists the registered methods, or invokes one of them. For an invoked method,
 * the behaviour decides whether only the parameter schema, only the result schema, or the executed
 * result comes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.Models;
using Devart.Obreza.Providers.SDK.Actions;
using Devart.Obreza.Providers.SDK.Attributes;

namespace Devart.Obreza.Providers.SDK
{
	[ConnectionProperties(typeof(SDKProviderConnectionProperties))]
	[ProviderAction(typeof(TestAction), 1)]
	[ProviderAction(typeof(ExecuteFunctionAction), 2)]
	[ProviderAction(typeof(GetFunctionsAction), 3, Internal = true)]
	public abstract class SDKProvider : Provider, IActionProvider
	{
		protected PropertiesDto connectionProperties;

		protected abstract Task TestConnection(CancellationToken cancellationToken, bool disposeProvider);

		/// <summary>
		/// Keyed by the exposed function name and filled once, during construction.
		/// </summary>
		private readonly Dictionary<string, ProviderActionInfo> actions = new Dictionary<string, ProviderActionInfo>();

		public SDKProvider(IDictionary<string, object> parameters)
		{
			// Property names are looked up case-insensitively.
			connectionProperties = new PropertiesDto(parameters, StringComparer.OrdinalIgnoreCase);
			// Runs inside the base constructor, before any subclass constructor body. It only
			// reads type metadata.
			FillProviderActions();
		}

		private void FillProviderActions()
		{
			var thisType = GetType();
			// Only public methods declared on the runtime type itself count. Methods inherited
			// from an intermediate base class are not registered.
			foreach (var method in thisType.GetMethods().Where(m => m.DeclaringType == thisType))
			{
				var attribute = method.GetCustomAttributes(typeof(ProviderMethodAttribute), false).FirstOrDefault() as ProviderMethodAttribute;
				if (attribute != null)
				{
					var name = String.IsNullOrEmpty(attribute.Name) ? method.Name : attribute.Name;
					var actionInfo = new ProviderActionInfo(method);
					if (actionInfo.Supported)
					{
						// Add throws on a duplicate name, for example two overloads without
						// distinct attribute names, and that makes construction fail. Unsupported
						// methods are skipped without error.
						actions.Add(name, actionInfo);
					}
				}
			}
		}

		public override async Task<IObjectReader> Execute(string name, Dictionary<string, object> options, IObjectReader parameters, CancellationToken cancellationToken = default(CancellationToken), ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.Execute, bool disposeProvider = true)
		{
			return await Execute(ProviderConfigurationFactory.CreateAction(GetType(), name, options, true, true), parameters, cancellationToken, actionBehaviour, disposeProvider).ConfigureAwait(false);
		}

		public async Task<IObjectReader> Execute(IActionBase action, IObjectReader parameters, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.Execute, bool disposeProvider = true)
		{
			try
			{
                if (action == null)
                {
                    throw new InvalidDataException("Action is required.");
                }
                // Chooses the handler by the runtime type of the action.
                switch (action)
				{
					case TestAction _:
						await TestConnection(cancellationToken, disposeProvider).ConfigureAwait(false);
						// A passing test yields an empty reader.
						return new DictionaryObjectReader(new Dictionary<object, object>());
					case GetFunctionsAction _:
						return GetFunctions(actionBehaviour);
					case ExecuteFunctionAction ea:
						return await ExecuteFunction(ea.Name, parameters, actionBehaviour, cancellationToken, disposeProvider).ConfigureAwait(false);
					default:
						throw new NotImplementedException($"Action '{action.GetType().Name}' is not implemented.");
				}
			}
			catch (Exception ex)
			{
				// ProviderExceptions pass through unchanged. Anything else is wrapped as fatal,
				// with the original exception kept as the inner one.
				if (ex is ProviderException) throw;
				throw new ProviderException(ex.Message, ex) { IsFatal = true };
			}
		}

		protected IObjectReader GetFunctions(ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.Execute)
		{
			if (actionBehaviour == ProviderActionBehaviour.Execute)
			{
				List<Dictionary<object, object>> result = new List<Dictionary<object, object>>();
				foreach (var action in actions)
				{
					// "id" is the lookup key used by ExecuteFunction, and "name" is the CLR method
					// name. They differ when the attribute sets Name.
					result.Add(new Dictionary<object, object>() { { "id", action.Key }, { "name", action.Value.Method.Name } });
				}
				return new DictionaryObjectReader(result);
			}
			throw new NotSupportedException();
		}

		private async Task<IObjectReader> ExecuteFunction(string name, IObjectReader parameters, ProviderActionBehaviour actionBehaviour, CancellationToken cancellationToken, bool disposeProvider)
		{
			// Methods skipped as unsupported also end up here.
			if (String.IsNullOrEmpty(name) || !actions.ContainsKey(name))
			{
				throw new NotImplementedException($"Action '{name}' is not implemented.");
			}
			var ai = actions[name];
			switch (actionBehaviour)
			{
				// ParametersSchema
				case ProviderActionBehaviour.BuildStructure:
					// The schema is null when the method binds parameters as Json or has no
					// attributed "parameters" argument.
					return new DictionaryObjectReader(new List<Dictionary<object, object>>()) { Schema = ai.ParametersSchema };
				// ResultSchema
				case ProviderActionBehaviour.BuildMetadata:
					return new EnumerableObjectReader(null, ai.ResultSchema);
				case ProviderActionBehaviour.Execute:
					IEnumerable executionResult = null;
					// Exceptions thrown synchronously by MethodInfo.Invoke arrive wrapped in
					// TargetInvocationException, so even a ProviderException from the method is
					// reported as fatal. Exceptions from an awaited Task are rethrown unwrapped.
					var arguments = ai.FillInvokeParameters(parameters, cancellationToken, disposeProvider);
					if (ai.IsAwaitable)
					{
						// ResultSchema is null exactly when the return type reduced to void,
						// meaning a plain Task here.
						if (ai.ResultSchema == null)
						{
							await ((Task)ai.Method.Invoke(this, arguments))
								.ConfigureAwait(false);
						}
						else
						{
							var data = await ai.Method.InvokeAsync(this, arguments).ConfigureAwait(false);
							// A result that is not IEnumerable, such as a single object, becomes
							// null, and the reader has no rows.
							executionResult = data as IEnumerable;
						}
					}
					else if (ai.ResultSchema == null)
					{
						ai.Method.Invoke(this, arguments);
					}
					else
					{
						executionResult = ai.Method.Invoke(this, arguments) as IEnumerable;
					}
					return new EnumerableObjectReader(executionResult, ai.ResultSchema);
				default:
					throw new NotSupportedException();
			}
		}
	}
}
