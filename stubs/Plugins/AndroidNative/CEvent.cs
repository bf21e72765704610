// Plain stand-in for UnionAssets.FLE's CEvent (Stan's Assets event library): the event object that the in-tree IDispatcher's data handlers receive; it only carries the event's name and data.
namespace UnionAssets.FLE
{
	public class CEvent
	{
		public CEvent(string name, object data)
		{
			this.name = name;
			this.data = data;
		}

		public string name { get; private set; }

		public object data { get; private set; }
	}
}
