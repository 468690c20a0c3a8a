using RimWorld;
using Verse;

namespace SafetyAnimalGrenadePack
{
    /// <summary>
    /// Adds the hypnotic hediff to a hit pawn. Animals get SAGP_Hediff_Hypnotic, other
    /// non-mechanoids get the _Human variant, and mechanoids get nothing. No damage is dealt.
    /// </summary>
    public class SAGP_DamageWorker_HypnoticExplosive : DamageWorker
    {
        protected Debug m_debug => Debug.GetInstance();

        public override DamageResult Apply(DamageInfo dinfo, Thing victim)
        {
            Pawn pawn = victim as Pawn;
            if (pawn != null)
            {
                if (pawn.RaceProps.Animal)
                    pawn.health.AddHediff(HediffDef.Named("SAGP_Hediff_Hypnotic"));
                else if(!pawn.RaceProps.IsMechanoid)
                    pawn.health.AddHediff(HediffDef.Named("SAGP_Hediff_Hypnotic_Human"));
            }

            return new DamageWorker.DamageResult();
        }
    }
}
