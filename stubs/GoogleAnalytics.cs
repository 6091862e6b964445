// Plain stand-in for the Google Analytics plug-in, not rebuilt here: each screen logged prints
// "[analytics] NAME".
using System;

public class GoogleAnalytics
{
	public static GoogleAnalytics instance = new GoogleAnalytics();

	public void Add(GALevel level)
	{
		Console.WriteLine("[analytics] " + level.name);
	}
}

public class GALevel
{
	public string name;

	public GALevel(string name)
	{
		this.name = name;
	}
}
