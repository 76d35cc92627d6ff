/*
 * Exercises the demo's components against the stubbed engine and network, sending their messages
 * by hand and checking positions, colours, console text and the lines a second raw TCP client
 * hears. The static field initializers start the server before the static constructor points
 * PHOTON_SERVER at its port and connects, so mine (this player's actor ID × 1000) is ready in
 * every instance. DispatchUntil pumps incoming commands until a condition holds, failing after
 * five seconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using ExitGames.Client.DemoParticle;
using UnityEngine;
using Xunit;

// The stand-in server runs here and this process joins its room as one player; the test does the engine's part.
public class ComponentTests
{
	static Stopwatch sinceServerStart = Stopwatch.StartNew();
	/// <summary>
	/// Port 0 lets the OS choose a free port, and PhotonServer reads back the port it got.
	/// </summary>
	static PhotonServer server = new PhotonServer(0);
	StringWriter output = new StringWriter();
	int mine = PhotonNetwork.player.ID * 1000;

	static ComponentTests()
	{
		Environment.SetEnvironmentVariable("PHOTON_SERVER", "localhost:" + server.Port);
		PhotonNetwork.ConnectUsingSettings("1.0");
		PhotonNetwork.CreateRoom("test");
		DispatchUntil(() => PhotonNetwork.player != null);
	}

	public ComponentTests()
	{
		Console.SetOut(output);
		Console.SetError(output);
	}

	static GameObject WithView(int viewID)
	{
		GameObject go = new GameObject();
		go.AddComponent<PhotonView>().viewID = viewID;
		return go;
	}

	static void DispatchUntil(Func<bool> done)
	{
		// Each pass checks the condition, then the time limit, then dispatches.
		for (Stopwatch time = Stopwatch.StartNew(); !done(); PhotonNetwork.networkingPeer.DispatchIncomingCommands())
			Assert.True(time.ElapsedMilliseconds < 5000);
	}

	[Fact]
	public void AllocatorGivesEveryPlayerACopyAndOnClickDestroyRemovesIt()
	{
		GameObject prefab = WithView(0);
		prefab.AddComponent<OnClickDestroy>();
		ManualPhotonViewAllocator allocator = WithView(5).AddComponent<ManualPhotonViewAllocator>();
		allocator.Prefab = prefab;
		InputToEvent.inputHitPos = new Vector3(1, 2, 3);
		allocator.gameObject.SendMessage("AllocateManualPhotonView");
		// The first ID this player allocates is owner × 1000 + 1. The copy is expected at the hit
		// point raised by 5 on y.
		PhotonView copy = PhotonView.Find(mine + 1);
		Assert.Equal(new Vector3(1, 7, 3), copy.transform.position);

		NetworkStream later = new TcpClient("localhost", server.Port).GetStream();  // joins later
		later.ReadTimeout = 5000;
		StreamReader heard = new StreamReader(later);
		new StreamWriter(later) {AutoFlush = true}.Write("join\ndestroy 5\n");
		// This skips the "joined" reply, so the next line read is the buffered instantiation.
		heard.ReadLine();
		Assert.Equal("B 5 InstantiateRpc i" + (mine + 1), heard.ReadLine());
		DispatchUntil(() => PhotonView.Find(5) == null);

		copy.gameObject.SendMessage("OnClick");
		// The freed ID is handed out again below.
		Assert.Equal("B " + (mine + 1) + " DestroyRpc", heard.ReadLine());
		Assert.Null(PhotonView.Find(mine + 1));
		Assert.Equal(mine + 1, PhotonNetwork.AllocateViewID());
		WithView(3).AddComponent<OnClickDestroy>().gameObject.SendMessage("OnClick");
		Assert.Equal("destroy 3", heard.ReadLine());
		Assert.Null(PhotonView.Find(3));

		new GameObject().AddComponent<ManualPhotonViewAllocator>().gameObject.SendMessage("AllocateManualPhotonView");
		Assert.StartsWith("Can't do", output.ToString());
	}

	[Fact]
	public void LoadingALevelKeepsOnlyWhatDontDestroyOnLoadKeptAndAWebAddressIsOpened()
	{
		GameObject kept = new GameObject();
		kept.AddComponent<TestDontDestroyOnLoad>();
		kept.SendMessage("Awake");
		OnClickLoadSomething load = new GameObject().AddComponent<OnClickLoadSomething>();
		load.gameObject.SendMessage("OnClick");
		Assert.Equal(new[] {kept}, UnityEngine.Object.FindObjectsOfType(typeof(GameObject)));

		load.ResourceTypeToLoad = OnClickLoadSomething.ResourceTypeOption.Web;
		load.ResourceToLoad = "http://localhost/";
		load.gameObject.SendMessage("OnClick");
		Assert.Equal("http://localhost/\n", output.ToString());
	}

	[Fact]
	public void MoveByKeysMovesOnlyThisPlayersObject()
	{
		// Dividing by 1000, mine + 50 has this player's owner ID and mine + 1050 has owner ID one
		// higher.
		MoveByKeys move = WithView(mine + 50).AddComponent<MoveByKeys>(), theirs = WithView(mine + 1050).AddComponent<MoveByKeys>();
		move.gameObject.SendMessage("Start");
		theirs.gameObject.SendMessage("Start");
		Assert.False(theirs.enabled);
		Assert.True(move.enabled);
		Input.held.UnionWith(new[] {KeyCode.A, KeyCode.W});
		Time.deltaTime = 0.5f;
		move.gameObject.SendMessage("Update");
		// A and W held for 0.5 s give x −5 and z +5, which is 10 units a second per key.
		Assert.Equal(new Vector3(-5, 0, 5), move.transform.position);
	}

	[Fact]
	public void GuiShowsThePointedAtViewAndTheServerTimeOffset()
	{
		GameObject info = new GameObject();
		info.AddComponent<PointedAtGameObjectInfo>();
		info.AddComponent<ServerTime>();
		// 7 has owner 0, mine + 7 is this player's, and 8007 belongs to actor 8.
		foreach (int viewID in new[] {7, mine + 7, 8007})
		{
			InputToEvent.goPointedAt = WithView(viewID);
			info.SendMessage("OnGUI");
		}
		Assert.Matches("^ViewID 7 InstID 0 Lvl 0 scene\nTime Offset: .*\nViewID " + (mine + 7) + " .* mine\n.*\nViewID 8007 .* owner: 8\n", output.ToString());

		GUILayout.pressed = "fetch";
		info.SendMessage("OnGUI");
		// Before the time reply, the offset is 0 and the clock reads Environment.TickCount. After
		// it, the clock tracks the server's stopwatch, which started after sinceServerStart.
		DispatchUntil(() => PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds <= sinceServerStart.ElapsedMilliseconds);
	}

	[Fact]
	public void ColourTurnsItsObjectBlack()
	{
		Colour colour = new GameObject().AddComponent<Colour>();
		colour.gameObject.SendMessage("Start");
		Assert.Equal(Color.black, colour.renderer.material.color);
	}

	[Fact]
	public void TimeKeeperExecutesAfterItsIntervalOrWhenSetAndNeverWhileDisabled()
	{
		// While IsEnabled is false, ShouldExecute stays false even when set. A 250 ms sleep passes
		// the 200 interval.
		TimeKeeper keeper = new TimeKeeper(200) {ShouldExecute = true, IsEnabled = false};
		Assert.False(keeper.ShouldExecute);
		keeper.IsEnabled = true;
		Assert.True(keeper.ShouldExecute);
		keeper.Reset();
		Assert.False(keeper.ShouldExecute);
		System.Threading.Thread.Sleep(250);
		Assert.True(keeper.ShouldExecute);
	}
}
