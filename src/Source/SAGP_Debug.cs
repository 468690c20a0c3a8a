using Verse;

namespace SafetyAnimalGrenadePack;

public class Debug
{
	private static Debug debugMessage = new Debug();

	public static Debug GetInstance()
	{
		return debugMessage;
	}

	public void Print(string message)
	{
	}
}
