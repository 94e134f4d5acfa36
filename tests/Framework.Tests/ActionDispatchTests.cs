/*
 * Tests how a Provider finds an action by name, binds string option values onto the action's
 * properties, and refuses options that a Required rule needs but that are missing. The same tests
 * check how ProviderConfigurationFactory describes actions and connection parameters for an
 * editor. EchoAction, EchoConnection and EchoProvider declare these rules through attributes.
 * QuietProvider inherits EchoProvider but withdraws its action, so the same name has to be refused
 * there. ExecuteAction gets the action already bound and hands its values back as one row, which
 * lets the tests read the binding back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza.Providers;
using Xunit;

namespace Framework.Tests
{
	/// <summary>
	/// The option value "loud" in lowercase is expected to bind to Loud.
	/// </summary>
	public enum EchoMode { Plain, Loud }

	[ActionDisplayName("Echo Text")]
	[ActionType(ActionType.Source, ActionType.Lookup)]
	public class EchoAction : IActionBase
	{
		/// <summary>
		/// Text is required whatever Mode is, and it is listed last for the editor because its
		/// order number, 2, is the highest.
		/// </summary>
		[Required(true)]
		[OrderNumber(2)]
		public string Text { get; set; }

		/// <summary>
		/// In the description this int property is expected to carry DefaultValue 1 and a "number"
		/// validator.
		/// </summary>
		[OrderNumber(1)]
		[DefaultValue(1)]
		public int Count { get; set; }

		public EchoMode Mode { get; set; }

		/// <summary>
		/// The editor sees this property as "cols", yet the option key "columns" still binds to it.
		/// Because of DependOn it is required only when Mode is Loud. With no order number it takes
		/// 1, the same as Count, and the expected list puts it after Count.
		/// </summary>
		[Property("cols")]
		[DependOn("Mode", EchoMode.Loud)]
		[Required(true)]
		public string[] Columns { get; set; }
	}

	/// <summary>
	/// The Value attributes give the strings that are listed and used as defaults, and the
	/// Browsable(false) member is left out of the listed values.
	/// </summary>
	public enum EchoConnectionMode { [Value("direct")] Direct, [Value("agent")] Agent, [Browsable(false)] Retired }

	public class EchoConnection : ConnectionPropertiesBase
	{
		[Display("Mode")]
		[DefaultValue(EchoConnectionMode.Agent)]
		[OrderNumber(1)]
		public EchoConnectionMode ConnectionMode { get; set; }

		/// <summary>
		/// AgentId is required, depends on ConnectionMode being agent, and is cleared when
		/// ConnectionMode changes. All three show up camel-cased in the description.
		/// </summary>
		[Display("Agent")]
		[Required]
		[DependOn("ConnectionMode", EchoConnectionMode.Agent)]
		[ClearOn("ConnectionMode")]
		[OrderNumber(2)]
		public string AgentId { get; set; }

		/// <summary>
		/// Browsable(false) keeps Secret out of the connection parameter list.
		/// </summary>
		[Browsable(false)]
		public string Secret { get; set; }

		/// <summary>
		/// An int property with no other attributes is still expected to get a "number" validator.
		/// </summary>
		[OrderNumber(3)]
		public int Port { get; set; }
	}

	// Test helper: a provider that runs EchoAction by giving back its bound options as one row.
	[ConnectionProperties(typeof(EchoConnection))]
	[ProviderAction(typeof(TestAction), ProviderActionType.Test)]
	[ProviderAction(typeof(EchoAction), 5)]
	public class EchoProvider : Provider
	{
		/// <summary>
		/// The action arrives already bound from the options. With Text "ab", Count 3, Mode Loud
		/// and columns "x,y", the row's Text is "ABABAB" and Columns is 2, so a comma-separated
		/// string binds as a two-element array. A null Columns counts as 0.
		/// </summary>
		protected override Task<IObjectReader> ExecuteAction(IActionBase action, IObjectReader parameters, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, bool disposeProvider)
		{
			var echo = (EchoAction)action;
			var text = echo.Mode == EchoMode.Loud ? echo.Text.ToUpperInvariant() : echo.Text;
			var row = new Dictionary<object, object> { { "Text", string.Concat(Enumerable.Repeat(text, echo.Count)) }, { "Columns", echo.Columns?.Length ?? 0 } };
			return Task.FromResult<IObjectReader>(new DictionaryObjectReader(row));
		}
	}

	// Test helper: takes the inherited echo action off its list.
	[ProviderAction(null, "Echo", 0)]
	public class QuietProvider : EchoProvider
	{
	}

	public class ActionDispatchTests
	{
		static Task<IObjectReader> Run(IProvider provider, string action, Dictionary<string, object> options)
		{
			// Run passes no input, asks for plain execution and keeps the provider.
			return provider.Execute(action, options, null, CancellationToken.None, ProviderActionBehaviour.Execute, false);
		}

		[Fact]
		public async Task Action_found_by_name_runs_with_its_options_bound()
		{
			var manager = new ProvidersManager();
			manager.Register("echo", parameters => new EchoProvider());
			// The provider is registered as "echo" but created as "Echo", and it is later run with
			// "ECHO", so names are expected to match regardless of case.
			var provider = manager.Create("Echo", new Dictionary<string, object>());

			var result = await Run(provider, "ECHO", new Dictionary<string, object> { { "text", "ab" }, { "count", "3" }, { "mode", "loud" }, { "columns", "x,y" } });

			var row = await result.ToDictionaryAsync();
			Assert.Equal("ABABAB", row["Text"]);
			Assert.Equal(2, row["Columns"]);
		}

		[Fact]
		public async Task Unknown_or_withdrawn_action_and_missing_required_option_are_refused()
		{
			await Assert.ThrowsAsync<NotSupportedException>(() => Run(new EchoProvider(), "Shout", new Dictionary<string, object>()));
			// QuietProvider's ProviderAction(null, "Echo", 0) withdraws the inherited action, so a
			// name that EchoProvider accepts is refused here with NotSupportedException.
			await Assert.ThrowsAsync<NotSupportedException>(() => Run(new QuietProvider(), "Echo", new Dictionary<string, object> { { "text", "a" } }));

			// With Mode left at Plain, Columns is not required, so only Text is named as missing.
			var missing = await Assert.ThrowsAsync<ArgumentException>(() => Run(new EchoProvider(), "Echo", new Dictionary<string, object> { { "text", null }, { "columns", null } }));
			Assert.Equal("Text", missing.ParamName);

			// Mode Loud makes Columns required, and an empty string counts as missing. Both names
			// come back in ParamName, joined with ", ".
			var loud = await Assert.ThrowsAsync<ArgumentException>(() => Run(new EchoProvider(), "Echo", new Dictionary<string, object> { { "text", null }, { "mode", "Loud" }, { "columns", "" } }));
			Assert.Equal("Text, Columns", loud.ParamName);
		}

		[Fact]
		public void Provider_describes_its_actions_for_the_editor()
		{
			var actions = ProviderConfigurationFactory.GetProviderActions(typeof(EchoProvider)).ToList();

			// Action names are lowercased, and the test action comes before echo.
			Assert.Equal(new[] { "test", "echo" }, actions.Select(a => a.Name).ToArray());
			var echo = actions[1];
			Assert.Equal("Echo Text", echo.DisplayName);
			// The two ActionType flags are combined with OR and compared as one byte.
			Assert.Equal((byte)(ActionType.Source | ActionType.Lookup), echo.ActionTypes.ToByteValue());
			// Properties without an order number take 0, 1, ... in declaration order.
			Assert.Equal(new[] { "mode", "count", "cols", "text" }, echo.Properties.Select(p => p.Property).ToArray());
			Assert.Equal(new[] { "number" }, echo.Properties[1].Validators);
			Assert.Equal(1, echo.Properties[1].DefaultValue);
			Assert.Equal(new[] { "required" }, echo.Properties[3].Validators);
		}

		[Fact]
		public void Provider_describes_its_connection_parameters()
		{
			var parameters = ProviderConfigurationFactory.GetProviderConfiguration("echo", typeof(EchoProvider)).ConnectionParameters.ToList();

			Assert.Equal(new[] { "connectionMode", "agentId", "port" }, parameters.Select(p => p.Property).ToArray());
			var mode = parameters[0];
			// The enum's default is described by its Value string, "agent", and not by its member
			// name.
			Assert.Equal(("Mode", "enum", "agent"), (mode.Name, mode.Type, (string)mode.DefaultValue));
			Assert.Equal(new object[] { "direct", "agent" }, mode.Values.Select(v => v.Value).ToArray());
			var agent = parameters[1];
			Assert.Equal(new[] { "required" }, agent.Validators);
			// ClearOn and DependOn name the camel-cased property, and DependOn lists the Value
			// string of the enum member.
			Assert.Equal(new[] { "connectionMode" }, agent.ClearOn);
			Assert.Equal("connectionMode", agent.DependOn.Single().Property);
			Assert.Equal(new object[] { "agent" }, agent.DependOn.Single().Values);
			Assert.Equal(new[] { "number" }, parameters[2].Validators);
		}
	}
}
