using UnityEngine;
using RimWorld;
using Verse;

namespace SafetyAnimalGrenadePack
{
    /// <summary>
    /// Applies the TangleYarn hediff to a hit pawn, or renews its duration if the pawn already has
    /// it. No damage is dealt.
    /// </summary>
    public class SAGP_DamageWorker_TangleYarnExplosive : DamageWorker
    {
        public override DamageResult Apply(DamageInfo dinfo, Thing victim)
        {
            Pawn pawn = victim as Pawn;
            if (pawn != null)
            {
                HediffDef tangleYarn = HediffDef.Named("SAGP_Hediff_TangleYarn");
                Hediff hediff = pawn?.health?.hediffSet?.GetFirstHediffOfDef(tangleYarn);
                if(hediff != null)
                {
                    // Already has TangleYarn, clear ticks.
                    HediffComp_Disappears disappears = hediff.TryGetComp<HediffComp_Disappears>();
                    // The hediff def must have HediffComp_Disappears. Using the max of
                    // disappearsAfterTicks gives the longest possible duration, not a random one.
                    disappears.ticksToDisappear = disappears.Props.disappearsAfterTicks.max;
                }
                else
                {
                    // Start Deseases! ﾌﾞｫﾝ!
                    Hediff hediff2 = HediffMaker.MakeHediff(tangleYarn, pawn);
                    // New hediffs start at 0.01 severity.
                    hediff2.Severity = 0.01f;
                    pawn.health.AddHediff(hediff2);
                }
            }

            return new DamageWorker.DamageResult();
        }
    }
}
