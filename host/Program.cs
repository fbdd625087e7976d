// The host's entry point: the Unity player's part as a console program. Options --prefs FILE, --debug,
// --screen WxH, --seed N, then an optional script file (else standard input), one command a line.
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		RunnerOptions o = new RunnerOptions();
		o.Output = System.Console.Out;
		string script = null;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--prefs": o.Prefs = args[++i]; break;
				case "--debug": o.Debug = true; break;
				case "--seed": o.Seed = int.Parse(args[++i]); break;
				case "--screen":
					string[] wh = args[++i].Split('x');
					o.Width = int.Parse(wh[0]);
					o.Height = int.Parse(wh[1]);
					break;
				default: script = args[i]; break;
			}
		}
		TextReader input = script != null ? File.OpenText(script) : System.Console.In;
		Runner runner = new Runner(o);
		string line;
		while ((line = input.ReadLine()) != null)
			runner.Execute(line);
		return 0;
	}
}
