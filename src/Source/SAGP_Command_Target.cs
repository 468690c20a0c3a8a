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
		SoundDefOf.Tick_Tiny.PlayOneShotOnCamera();

		Targeter targeter = Find.Targeter;
		TargetingParameters targetingParams = this.targetingParams;
		Action<LocalTargetInfo> action = delegate(LocalTargetInfo target)
		{
			this.action.Invoke(target);
		};
		targeter.BeginTargeting(targetingParams, action);
	}

	public override bool InheritInteractionsFrom(Gizmo other)
	{
		return false;
	}
}
