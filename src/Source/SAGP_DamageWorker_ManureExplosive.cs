using UnityEngine;
using RimWorld;
using Verse;

namespace SafetyAnimalGrenadePack
{
    /// <summary>
    /// Sets FoodPoisoning on any hit pawn to exactly 0.4 severity and may make non-mechanoids flee
    /// in panic. No damage is dealt.
    /// </summary>
    public class SAGP_DamageWorker_ManureExplosive : DamageWorker
    {
        public override DamageResult Apply(DamageInfo dinfo, Thing victim)
        {
            Pawn pawn = victim as Pawn;
            if (pawn != null)
            {
                HediffDef foodPoisoning = HediffDef.Named("FoodPoisoning");
                Hediff hediff = pawn?.health?.hediffSet?.GetFirstHediffOfDef(foodPoisoning);
                if(hediff != null)
                {
                    // Assigning instead of adding means a pawn already above 0.4 is lowered to
                    // 0.4, and repeated hits never stack past it.
                    hediff.Severity = 0.4f;
                }
                else
                {
                    Hediff hediff2 = HediffMaker.MakeHediff(foodPoisoning, pawn);
                    hediff2.Severity = 0.4f;
                    pawn.health.AddHediff(hediff2);
                }

                // A 50% roll on each hit. The result of TryStartMentalState is ignored, so a pawn
                // that cannot panic is simply left alone.
                if(!pawn.RaceProps.IsMechanoid && Rand.Chance(0.5f))
                {
                    pawn.mindState.mentalStateHandler.TryStartMentalState(MentalStateDefOf.PanicFlee);
                }
            }

            return new DamageWorker.DamageResult();
        }
    }
}
