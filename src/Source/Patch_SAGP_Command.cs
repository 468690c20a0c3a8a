/*
 * Applies every Harmony patch in this assembly, including the GetGizmos postfix, once at game
 * startup.
 */
using System.Reflection;
using HarmonyLib;
using Verse;

namespace SafetyAnimalGrenadePack;

internal class Patch_SAGP_Command
{
	[StaticConstructorOnStartup]
	internal class Main
	{
		static Main()
		{
			new Harmony("SafetyAnimalGrenadePack.HarmonyPatch").PatchAll(Assembly.GetExecutingAssembly());
		}
	}
}
