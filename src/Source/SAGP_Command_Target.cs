/*
 * A command that opens the map targeter with its targetingParams and passes the chosen target to
 * its action delegate; it never inherits interactions from other gizmos.
 */
using System;
using RimWorld;
using UnityEngine;
using Verse;
using Verse.Sound;

namespace SafetyAnimalGrenadePack;

public class SAGP_Command_Target : Command
{
	public Action<LocalTargetInfo> action;

	public TargetingParameters targetingParams;

	public override void ProcessInput(Event ev)
	{
		base.ProcessInput(ev);
		// A tick sound plays before targeting begins.
		SoundDefOf.Tick_Tiny.PlayOneShotOnCamera();
		Find.Targeter.BeginTargeting(targetingParams, delegate(LocalTargetInfo target)
		{
			action(target);
		});
	}

	public override bool InheritInteractionsFrom(Gizmo other)
	{
		return false;
	}
}
