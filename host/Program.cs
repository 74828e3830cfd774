using System;

namespace Host
{
	/// <summary>
	/// The start: settings from the arguments and MAHJONG_* variables, then one command per line of standard input;
	/// after each command the screen is printed as text.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			HostSettings settings;
			try
			{
				settings = HostSettings.Parse(args);
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException)
			{
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine(HostSettings.Usage);
				return 2;
			}

			var game = new HostGame();
			Console.Write(game.Start(settings));
			string line;
			while (!game.Finished && (line = Console.ReadLine()) != null)
			{
				string screen = game.Run(line);
				if (screen != null)
				{
					Console.WriteLine();
					Console.WriteLine("> " + line.Trim());
					Console.Write(screen);
				}
			}
			return 0;
		}
	}
}
