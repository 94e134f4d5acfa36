// Stand-in (not the maker's code): whether a monitor event is reported before or after the traced call.
namespace Devart.Common
{
	public enum MonitorTracePoint
	{
		BeforeEvent,
		AfterEvent
	}
}
