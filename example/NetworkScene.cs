// Build index 5, "NetworkTest": the host/connect screen (servertest), the networked test object
// (serialize: its animator, a network view observing it and the prefab it spawns, a networked
// object) and the value sync test (seri, observed by its network view). Run two programs: one
// presses "Create server", the other "Connect".
using UnityEngine;

public static class NetworkScene
{
	public static void Build()
	{
		Scenes.Make("servertest").AddComponent<servertest>();

		GameObject ins = Host.Prefab(Scenes.Make("ins"));
		ins.AddComponent<NetworkView>();

		GameObject test = Scenes.Make("serialize");
		test.AddComponent<Animator>();
		NetworkView view = test.AddComponent<NetworkView>();
		serialize s = test.AddComponent<serialize>();
		s.ins = ins;
		view.observed = s;

		GameObject sync = Scenes.Make("seri");
		NetworkView syncView = sync.AddComponent<NetworkView>();
		syncView.observed = sync.AddComponent<seri>();
	}
}
