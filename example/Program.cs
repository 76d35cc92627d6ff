// The host: it does the engine's part. It builds what the game's scene holds, calls Awake and Start,
// then each frame dispatches the network, turns a typed line "B C" into a click on that cube and
// prints the board when it has changed. With "server" as its first argument it runs the stand-in server.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

static class Program
{
	static T Make<T>(int viewID) where T : MonoBehaviour, new()
	{
		GameObject go = new GameObject();
		go.AddComponent<PhotonView>().viewID = viewID;
		return go.AddComponent<T>();
	}

	static char Letter(Renderer renderer)
	{
		Color c = renderer.material.color;
		return c == Color.blue ? 'B' : c == Color.red ? 'R' : c == Color.green ? '+' : '.';
	}

	static string Draw(MainBoard main)
	{
		StringBuilder s = new StringBuilder(TTTPhoton.PlayerToPlay == null ? "Waiting for a second player" : TTTPhoton.PlayerToPlay.PlayerName + " to play");
		for (int i = 0; i < 81; i++)
			s.Append(i % 9 == 0 ? "\n" : i % 3 == 0 ? " " : "").Append(Letter(main.subBoards[i / 27 * 3 + i % 9 / 3].cubes[i / 9 % 3 * 3 + i % 3].renderer));
		s.Append('\n');
		foreach (SubBoard board in main.subBoards) s.Append(Letter(board.renderer));
		return s.Append('\n').ToString();
	}

	static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "server")
		{
			new PhotonServer(int.Parse(PhotonServer.Address.Split(':')[1]));
			Thread.Sleep(Timeout.Infinite);
		}
		MainBoard main = Make<MainBoard>(1);
		main.subBoards = Enumerable.Range(0, 9).Select(b => Make<SubBoard>(2 + b)).ToArray();
		for (int b = 0; b < 9; b++)
		{
			main.subBoards[b].mainBoard = main;
			main.subBoards[b].cubes = Enumerable.Range(0, 9).Select(c => Make<Cube>(11 + b * 9 + c)).ToArray();
			for (int c = 0; c < 9; c++)
			{
				main.subBoards[b].cubes[c].parentBoard = main.subBoards[b];
				main.subBoards[b].cubes[c].targetBoard = main.subBoards[c];
			}
		}
		Make<TTTPhoton>(92);
		GameObject[] scene = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().ToArray();
		foreach (GameObject go in scene) go.SendMessage("Awake");
		foreach (GameObject go in scene) go.SendMessage("Start");

		ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
		bool ended = false;
		new Thread(() => {
			for (string line; (line = Console.ReadLine()) != null;) typed.Enqueue(line);
			ended = true;
		}) {IsBackground = true}.Start();
		for (string shown = null; ; Thread.Sleep(20))
		{
			bool last = ended;
			PhotonNetwork.networkingPeer.DispatchIncomingCommands();
			string move;
			while (typed.TryDequeue(out move))
			{
				int[] at = move.Split(' ').Select(int.Parse).ToArray();
				main.subBoards[at[0]].cubes[at[1]].gameObject.SendMessage("OnMouseDown");
			}
			string screen = Draw(main);
			if (screen != shown) Console.Write(shown = screen);
			if (last) break;
		}
	}
}
