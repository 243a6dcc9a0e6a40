// The start: a console host doing the engine's part (see README). Argument: the save folder.
using System;

public static class Program
{
	public static int Main(string[] _args)
	{
		Host.Boot(_args.Length > 0 ? _args[0] : "saves");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string output = Host.Run(line);
			if (output != null)
				Console.Write(output);
			if (UnityEngine.Engine.quit)
				break;
		}
		return 0;
	}
}
