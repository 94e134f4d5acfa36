internal sealed class AppBootstrap {
}
