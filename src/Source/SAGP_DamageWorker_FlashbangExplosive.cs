using System.Collections.Generic;
using RimWorld;
using Verse;

namespace SafetyAnimalGrenadePack
{
    /// <summary>
    /// Blinds each present, unaffected eye of a non-mechanoid pawn with FlashInEyes at full
    /// severity and stuns the pawn for 120 ticks. It deals no damage, and mechanoids are ignored.
    /// </summary>
    public class SAGP_DamageWorker_FlashbangExplosive : DamageWorker
    {
        public override DamageResult Apply(DamageInfo dinfo, Thing victim)
        {
            Pawn pawn = victim as Pawn;
            if (pawn != null && !pawn.RaceProps.IsMechanoid)
            {
                List<BodyPartRecord> allParts = pawn.def.race.body.AllParts;

                foreach (BodyPartRecord item in allParts)
                {
                    // Skips missing eyes and eyes that already have FlashInEyes. A pawn whose eyes
                    // are all flashed therefore gets no new hediff and no new stun.
                    if (item.def == BodyPartDefOf.Eye && !pawn.health.hediffSet.PartIsMissing(item) && !pawn.health.hediffSet.HasHediff(HediffDef.Named("FlashInEyes"), item))
                    {
                        Hediff hediff = HediffMaker.MakeHediff(HediffDef.Named("FlashInEyes"), pawn, item);
                        hediff.Severity = 1f;
                        pawn.health.AddHediff(hediff, item);

                        // Runs once for each eye newly flashed, so a pawn with two fresh eyes gets
                        // this stun call twice.
                        pawn.stances.stunner.StunFor_NewTmp(120, dinfo.Instigator, addBattleLog: false, showMote: true);
                    }
                }
            }

            return new DamageWorker.DamageResult();
        }
    }
}
