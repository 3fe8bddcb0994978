// Stand-in for the plug-in types the social scripts name; nothing calls their members.
namespace CytatecEventSystem
{
	public static class ExecuteEvents { }
	public interface ICytatecEventHandler { }
	public class CytatecAndroidEventData { }
}

public enum PLUGINS { }
