// The host does the engine's part: builds the scene, runs frames, clicks typed cubes, prints the board; or runs the server.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Each scripted object gets a PhotonView with the given ID before its script is added, so
	/// PhotonView.Find and incoming RPC lines can reach it.
	/// </summary>
	static T Make<T>(int viewID) where T : MonoBehaviour, new()
	{
		GameObject go = new GameObject();
		go.AddComponent<PhotonView>().viewID = viewID;
		return go.AddComponent<T>();
	}

	static char Letter(Renderer renderer)
	{
		Color c = renderer.material.color;
		// Blue and red are the two players' colours, green prints as '+', and any other colour
		// prints as '.'.
		return c == Color.blue ? 'B' : c == Color.red ? 'R' : c == Color.green ? '+' : '.';
	}

	static string Draw(MainBoard main)
	{
		string s = TTTPhoton.PlayerToPlay == null ? "Waiting for a second player" : TTTPhoton.PlayerToPlay.PlayerName + " to play";
		// The loop reads the 9×9 grid row by row: i / 27 * 3 + i % 9 / 3 picks the sub-board and i
		// / 9 % 3 * 3 + i % 3 picks the cube in it. For example, i = 40 (row 4, column 4) gives
		// sub-board 4, cube 4.
		for (int i = 0; i < 81; i++)
			s += (i % 9 == 0 ? "\n" : i % 3 == 0 ? " " : "") + Letter(main.subBoards[i / 27 * 3 + i % 9 / 3].cubes[i / 9 % 3 * 3 + i % 3].renderer);
		s += "\n";
		foreach (SubBoard board in main.subBoards) s += Letter(board.renderer);
		return s + "\n";
	}

	static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "server")
		{
			new PhotonServer(int.Parse(PhotonServer.Address[1]));
			Thread.Sleep(Timeout.Infinite);
		}
		MainBoard main = Make<MainBoard>(1);
		// The view IDs are main 1, sub-boards 2–10, cubes 11–91 and manager 92. All are under
		// 1000, so their ownerId is 0.
		main.subBoards = Enumerable.Range(0, 9).Select(b => Make<SubBoard>(2 + b)).ToArray();
		for (int b = 0; b < 9; b++)
		{
			SubBoard board = main.subBoards[b];
			board.mainBoard = main;
			board.cubes = Enumerable.Range(0, 9).Select(c => Make<Cube>(11 + b * 9 + c)).ToArray();
			for (int c = 0; c < 9; c++)
			{
				board.cubes[c].parentBoard = board;
				// Cube c of every sub-board targets sub-board c.
				board.cubes[c].targetBoard = main.subBoards[c];
			}
		}
		Make<TTTPhoton>(92);
		// Awake reaches every object before any Start, as in Unity.
		foreach (string message in new[] {"Awake", "Start"})
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) go.SendMessage(message);

		ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
		// Console lines are read on their own thread, so the frame loop keeps dispatching network
		// traffic while nothing is typed.
		new Thread(() => {
			for (string line; (line = Console.ReadLine()) != null;) typed.Enqueue(line);
			typed.Enqueue(null);  // input has ended
		}) {IsBackground = true}.Start();
		for (string shown = null; ; Thread.Sleep(20))
		{
			PhotonNetwork.networkingPeer.DispatchIncomingCommands();
			string move;
			while (typed.TryDequeue(out move))
			{
				if (move == null) return;
				// A move such as "3 1" clicks cube 1 of sub-board 3, so the first and third
				// characters must be digits.
				main.subBoards[move[0] - '0'].cubes[move[2] - '0'].gameObject.SendMessage("OnMouseDown");
			}
			string screen = Draw(main);
			if (screen != shown) Console.Write(shown = screen);
		}
	}
}
