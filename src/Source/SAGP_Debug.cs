/*
 * Single shared logger whose Print method discards every message.
 */
using Verse;

namespace SafetyAnimalGrenadePack;

public class Debug
{
	private static Debug instance = new Debug();

	public static Debug GetInstance()
	{
		return instance;
	}

	public void Print(string message)
	{
	}
}
