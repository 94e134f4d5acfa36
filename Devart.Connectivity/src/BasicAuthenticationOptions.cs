/*
 * Holds a user name and password as a plain settable pair with no defaults or validation, so both
 * stay null until set; an instance fits the object-typed AuthenticationOptions property.
 */
using Devart.Connectivity.RestClient;

using Newtonsoft.Json;

#pragma warning disable 649 // Unused fields.
#pragma warning disable 168 // Unused variables.
#pragma warning disable 169 // Unused private members.
#pragma warning disable 108 // Hides inherited member.
#pragma warning disable 105 // has conflict with the using directive.
#pragma warning disable 109 // Redefining a specified member.

namespace Devart.Connectivity
{
	public class BasicAuthenticationOptions
	{
		public string User { get; set; }
		public string Password { get; set; }
	}
}
