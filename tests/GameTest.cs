using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Two example processes, players 1 and 2, play through the stand-in server started here on a free port.
public class GameTest : IDisposable
{
	PhotonServer server = new PhotonServer(0);
	Process[] players = new Process[2];
	List<string>[] output = {new List<string>(), new List<string>()};
	char[] cubes = new string('.', 81).ToCharArray();

	public GameTest()
	{
		for (int p = 0; p < 2; p++)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "Example.dll") {RedirectStandardInput = true, RedirectStandardOutput = true};
			start.Environment["PHOTON_SERVER"] = "localhost:" + server.Port;
			List<string> lines = output[p];
			players[p] = Process.Start(start);
			players[p].OutputDataReceived += (sender, e) => {lock (lines) lines.Add(e.Data);};
			players[p].BeginOutputReadLine();
			if (p == 0) WaitFor(0, "Waiting for a second player");
		}
		WaitFor(0, "Player 1 to play");
		WaitFor(1, "Player 1 to play");
	}

	public void Dispose()
	{
		foreach (Process p in players) p.Kill();
	}

	// the last screen of player p: heading, cubes board by board, sub-boards, who has won
	void WaitFor(int p, string expected)
	{
		string shown = "";
		for (Stopwatch time = Stopwatch.StartNew(); !shown.Contains(expected); Thread.Sleep(20))
		{
			Assert.True(time.ElapsedMilliseconds < 20000, shown);
			lock (output[p])
			{
				List<string> lines = output[p];
				int h = lines.FindLastIndex(l => l.EndsWith(" to play") || l.StartsWith("Waiting"));
				if (h >= 0 && lines.Count > h + 10)
					shown = lines[h] + " " + string.Concat(Enumerable.Range(0, 81).Select(i => lines[h + 1 + i / 27 * 3 + i % 9 / 3][i / 9 % 3 * 4 + i % 3])) + " " + lines[h + 10]
						+ (lines.Contains("Player: Player 1 has won!") ? " Player 1 has won!" : "");
			}
		}
	}

	// moves "player:board cell"; after each, both show the other to play, the cube taken, the target green unless full
	void Play(string moves)
	{
		foreach (string move in moves.Split(", "))
		{
			int player = move[0] - '0', cell = move[4] - '0';
			players[player - 1].StandardInput.WriteLine(move.Substring(2));
			cubes[(move[2] - '0') * 9 + cell] = player == 1 ? 'B' : 'R';
			bool full = cubes.Skip(cell * 9).Take(9).All(c => c != '.');
			string expected = "Player " + (3 - player) + " to play " + string.Concat(cubes.Select((c, i) => c == '.' && i / 9 == cell && !full ? '+' : c));
			WaitFor(0, expected);
			WaitFor(1, expected);
		}
	}

	[Fact]
	public void PlayerOneWinsWhatTurnsAndTheGreenSubBoardAllow()
	{
		Play("1:0 3");
		players[0].StandardInput.WriteLine("3 1");  // out of turn
		players[1].StandardInput.WriteLine("4 4");  // outside the green sub-board
		Thread.Sleep(300);  // taken in before the turn changes
		Play("2:3 0, 1:0 4, 2:4 0, 1:0 5, 2:5 1, 1:1 3, 2:3 1, 1:1 4, 2:4 1, 1:1 5, 2:5 2, 1:2 3, 2:3 2, 1:2 4, 2:4 2, 1:2 5");
		WaitFor(0, " BBBRR.... Player 1 has won!");
		WaitFor(1, " BBBRR.... Player 1 has won!");
	}

	[Fact]
	public void FullSubBoardLetsTheNextPlayerPlayAnywhere()
	{
		Play("1:4 0, 2:0 4, 1:4 1, 2:1 4, 1:4 2, 2:2 4, 1:4 3, 2:3 4, 1:4 4, 2:4 5, 1:5 4, 2:4 6, 1:6 4, 2:4 7, 1:7 4, 2:4 8, 1:8 4, 2:0 0");
	}
}
