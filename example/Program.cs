// The start: boots the host and runs frames, reading one input command a line from standard input.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

namespace RBR.Example
{
	public static class Program
	{
		private const float FRAME = 1f / 30f;

		public static void Main(string[] args)
		{
			Host.Boot(args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "save"), keepServer: true);
			var lines = new BlockingCollection<string>();
			new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					lines.Add(line);
				}
				lines.CompleteAdding();
			}) { IsBackground = true }.Start();

			bool quit = false;
			Application.quitting += () => quit = true;
			while (!quit && !lines.IsCompleted)
			{
				// Commands run between frames; with none waiting, frames follow the clock.
				if (lines.TryTake(out string command, TimeSpan.FromSeconds(FRAME)))
				{
					Console.Write(Host.Execute(command) is var output && output.Length > 0 ? output.TrimEnd() + "\n" : "");
					Engine.Run(0.2f, FRAME);
				}
				else
				{
					Engine.Step(FRAME);
				}
			}
		}
	}
}
