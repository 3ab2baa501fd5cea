// The start: plays Unity's part, reading one command a line from standard input (see Player.HELP).
using System;

namespace BrainHost {
	static class Program {
		static int Main() {
			var player = new Player { Echo = Console.WriteLine };
			player.Start();
			string line;
			while (!player.Quit && (line = Console.ReadLine()) != null) player.Do(line);
			return 0;
		}
	}
}
