// Stand-in (not the maker's code): the base of a provider's monitor component (see DbMonitor).
namespace Devart.Common
{
	public abstract class DbMonitorHelper : DbMonitor
	{
	}
}
