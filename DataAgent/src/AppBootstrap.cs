internal sealed class AppBootstrap {
	private static int Main(string[] args) {
		var logger = new AsyncLogger(new ColorWriter(new ConsoleTextSink()));
		ClientOptions options = CommandLineParser.ParseArguments(logger, args);
		if (options == null) {
			return -1;
		}
		int exitCode = 0;
		var stopped = new System.Threading.ManualResetEventSlim();
		var client = new RemoteHubClient(logger, options, code => { exitCode = code; stopped.Set(); });
		client.StartAsync().Wait();
		stopped.Wait();
		return exitCode;
	}
}
