/*
 * Turns the process arguments into a ClientOptions object, or returns null when the run should
 * stop. The token is first read from a file and can be replaced by a command-line value. If it is
 * still blank, ConfigReader.getToken() is tried, and a blank result after that aborts. Proxy
 * settings are then read from configuration. Options that take a value consume the argument after
 * them, and unrecognised arguments are logged and skipped. ParseTraceLevel maps the same level
 * names to TraceLevels on its own and throws for anything else.
 */
using Microsoft.AspNet.SignalR.Client;
using System;

static class CommandLineParser {
	public static ClientOptions ParseArguments(AsyncLogger logger, String[] args) {
		logger.Debug(StringResolver.Lookup(-1800884472), false);

		ClientOptions commandLineArgs = new ClientOptions();
		commandLineArgs.setToken(ConfigReader.getTokenFromFile());
		for (Int32 i = 0; i < args.Length; i++) {
			// Each argument is lowercased before it is compared with the resolved option names.
			String argument = args[i].ToLowerInvariant();
			if (argument == StringResolver.Lookup(-1800884343) || argument == StringResolver.Lookup(-1800884346) ||
			    argument == StringResolver.Lookup(-1800884225) || argument == StringResolver.Lookup(-1800884245)) {
				logger.Debug(StringResolver.Lookup(-1800884733) + StringResolver.Lookup(-1800884611) + StringResolver.Lookup(-1800884641), false);
				// Any of these four options ends parsing at once with null, ignores the remaining
				// arguments and skips the token checks below.
				return null;
			}
			if (argument == StringResolver.Lookup(-1800884249) || argument == StringResolver.Lookup(-1800884270)) {
				// The value is the next argument; a trailing option with no value leaves the
				// earlier token in place.
				i++;
				if (i < args.Length) {
					commandLineArgs.setToken(args[i]);
				}
				continue;
			}
			if (argument == StringResolver.Lookup(-1800884279) || argument == StringResolver.Lookup(-1800884685)) {
				i++;
				Int32 idle;
				// The value argument is consumed even when it fails to parse, so a non-numeric
				// value is dropped rather than read as an option.
				if (i < args.Length && Int32.TryParse(args[i], out idle)) {
					commandLineArgs.setIdleShutdown(idle);
				}
				continue;
			}
			if (argument == StringResolver.Lookup(-1800884699) || argument == StringResolver.Lookup(-1800884714)) {
				i++;
				if (i < args.Length) {
					String level = args[i].ToLowerInvariant();
					if (level == StringResolver.Lookup(-1800884491)) {
						commandLineArgs.setTraceLevel(TraceLevels.All);
					} else if (level == StringResolver.Lookup(-1800884509)) {
						commandLineArgs.setTraceLevel(TraceLevels.StateChanges);
					} else if (level == StringResolver.Lookup(-1800884522)) {
						commandLineArgs.setTraceLevel(TraceLevels.Events);
					} else if (level == StringResolver.Lookup(-1800884541)) {
						commandLineArgs.setTraceLevel(TraceLevels.Messages);
					} else if (level == StringResolver.Lookup(-1800884942)) {
						commandLineArgs.setTraceLevel(TraceLevels.None);
					} else {
						logger.Debug(StringResolver.Lookup(-1800884951) + args[i] + StringResolver.Lookup(-1800886207), false);
					}
				}
				// After the level, one more argument is peeked if it exists, and
				// setConsoleApplication gets whether it matches. A non-matching argument resets
				// the flag to false and is parsed on the next iteration, while a match is consumed
				// by the i++ below.
				if (i + 1 >= args.Length) {
					continue;
				}
				String next = args[i + 1].ToLowerInvariant();
				commandLineArgs.setConsoleApplication(next == StringResolver.Lookup(-1800884992));
				if (!commandLineArgs.isConsoleApplication()) {
					continue;
				}
				i++;
				continue;
			}
			logger.Debug(StringResolver.Lookup(-1800884951) + argument + StringResolver.Lookup(-1800886207), false);
		}

		// A command-line token wins over the file token, and only a blank result falls back to
		// ConfigReader.getToken().
		if (String.IsNullOrWhiteSpace(commandLineArgs.getToken())) {
			commandLineArgs.setToken(ConfigReader.getToken());
		}
		if (String.IsNullOrWhiteSpace(commandLineArgs.getToken())) {
			logger.Error(StringResolver.Lookup(-1800884877), false);
			System.Threading.Thread.Sleep(3000);
			return null;
		}
		commandLineArgs.setProxyConfiguration(ConfigReader.getProxyConfiguration());
		if (commandLineArgs.getProxyConfiguration() != null) {
			logger.Debug(StringResolver.Lookup(-1800885186), false);
		}

		logger.Debug(StringResolver.Lookup(-1800885964) + maskToken(commandLineArgs.getToken()) + StringResolver.Lookup(-1800885992), false);
		logger.Debug(StringResolver.Lookup(-1800885210), false);
		return commandLineArgs;
	}

	private static String maskToken(String token) {
		// Only the last four characters stay visible, so "abcdefgh" becomes "****efgh". Null,
		// empty, or four-or-fewer-character tokens all become a fixed "****".
		if (String.IsNullOrEmpty(token) || token.Length <= 4) {
			return "****";
		}
		return new String('*', token.Length - 4) + token.Substring(token.Length - 4);
	}

	/// <summary>
	/// Unlike the loop, this compares value as given without lowercasing, and an unknown name
	/// throws instead of being logged.
	/// </summary>
	public static TraceLevels ParseTraceLevel(String value) {
		if (value == StringResolver.Lookup(-1800884491)) {
			return TraceLevels.All;
		}
		if (value == StringResolver.Lookup(-1800884509)) {
			return TraceLevels.StateChanges;
		}
		if (value == StringResolver.Lookup(-1800884522)) {
			return TraceLevels.Events;
		}
		if (value == StringResolver.Lookup(-1800884541)) {
			return TraceLevels.Messages;
		}
		if (value == StringResolver.Lookup(-1800884942)) {
			return TraceLevels.None;
		}
		throw new ArgumentOutOfRangeException(StringResolver.Lookup(-1800885239) + value);
	}
}
