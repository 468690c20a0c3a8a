/*
 * Lowers the Scaria hediff on a hit pawn by 10 severity. It deals no actual damage, and non-pawns
 * and pawns without Scaria are left untouched.
 */
using RimWorld;
using Verse;

namespace SafetyAnimalGrenadePack
{
    public class SAGP_DamageWorker_AntiScariaExplosive : DamageWorker
    {
        protected Debug m_debug => Debug.GetInstance();

        private const float DamageAmountToFireSizeRatio = 0.01f;

        public override DamageResult Apply(DamageInfo dinfo, Thing victim)
        {
            Pawn pawn = victim as Pawn;
            if (pawn != null)
            {
                HediffDef scaria = HediffDefOf.Scaria;
                // The null-conditional chain returns null when the pawn has no health tracker or
                // hediff set, and in that case nothing is healed.
                Hediff hediff = pawn?.health?.hediffSet?.GetFirstHediffOfDef(scaria);
                if (hediff != null)
                {
                    m_debug.Print($"{pawn}のスカリア病を治療した。");
                    // Heal reduces severity by this amount on each hit.
                    hediff.Heal(10f);
                }
            }

            return new DamageWorker.DamageResult();
        }
    }
}
