using System;

// The host's part of Unity: builds the named scene (the first in build order when none is named),
// runs its frames and reads a player's commands from standard input, one a line.
Host.Start (args.Length > 0 ? args [0] : "Splash");
string line;
while ((line = Console.ReadLine ()) != null) {
	if (line.Trim () == "")
		continue;
	Console.WriteLine ("> " + line);
	string answer = Host.Do (line);
	if (answer != "")
		Console.WriteLine (answer);
}
