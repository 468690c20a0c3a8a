/*
 * The DefOf attribute fills the recharge job def by matching field name.
 */
using RimWorld;
using Verse;
using Verse.AI;

namespace SafetyAnimalGrenadePack;

[DefOf]
public class SAGP_DefOf
{
	public static JobDef SAGP_Jobs_RechargeGrenade;
}
