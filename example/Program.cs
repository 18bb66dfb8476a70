using System;
using UnityEngine;

// dotnet run --project example: opens mainScreen, then runs one typed command a line (see README.md).
public static class Program
{
	public static void Main()
	{
		Host.Start();
		string line;
		while (Engine.running && (line = Console.ReadLine()) != null)
		{
			try
			{
				Console.Write(Host.Execute(line));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}
}
