// The start: the host's part of the game. Builds the demo scene, plays each line of standard input and prints the state.
using System;

public static class Program
{
	public static void Main()
	{
		DemoScene scene = new DemoScene();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// At most two parts, so a touch keeps its spaces; an empty line fails the frame count
			// and is skipped.
			string[] words = line.Trim().Split(' ', 2);
			if (!int.TryParse(words[0], out int frames))
			{
				Console.Error.WriteLine("skipped, not 'FRAMES [BUTTON+BUTTON | touch X Y DX DY PHASE]': " + line);
				continue;
			}
			scene.Play(frames, words.Length > 1 ? words[1] : string.Empty);
			Console.WriteLine(scene.State());
		}
	}
}
