/*
 * Properties for the acoustic pawn comp: command text, icon path and a throw range defaulting to
 * 20 cells.
 */
using System.Collections.Generic;
using Verse;

namespace SafetyAnimalGrenadePack;

public class SAGP_CompProperties_Acoustic : CompProperties
{
	public string commandName = "";

	public string commandLabel = "";

	public string commandDesk = "";

	public string commandIconPath = "";

	public float range = 20f;

	public List<VerbProperties> verbs;

	public List<Tool> tools;

	public SAGP_CompProperties_Acoustic()
	{
		// Comps built from these properties are created as SAGP_Comp_Acoustic.
		compClass = typeof(SAGP_Comp_Acoustic);
	}
}
