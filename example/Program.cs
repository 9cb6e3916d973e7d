/*
 * Picks one demo scene by its command-line name and runs that scene's Play method. It returns 0
 * once Play returns, or prints a usage line and returns 1 when there is not exactly one argument
 * or the name is unknown.
 */
using System;
using System.Collections.Generic;

namespace Example
{
	/// <summary>Plays the host's part for one scene: dotnet run --project example -- SCENE.</summary>
	public static class Program
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
		{
			{ "showroom", ShowroomScene.Play },
			{ "carshow", CarShowScene.Play },
			{ "effects", EffectsScene.Play },
			{ "traffic", TrafficScene.Play },
			{ "shooter", ShooterScene.Play },
		};

		public static int Main(string[] args)
		{
			// Checking the count first keeps args[0] from being read on an empty array.
			if (args.Length != 1 || !scenes.ContainsKey(args[0]))
			{
				Console.WriteLine("usage: dotnet run --project example -- " + string.Join("|", scenes.Keys));
				return 1;
			}
			scenes[args[0]]();
			return 0;
		}
	}
}
