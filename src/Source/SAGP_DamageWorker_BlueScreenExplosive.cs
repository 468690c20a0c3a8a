using RimWorld;
using Verse;

namespace SafetyAnimalGrenadePack
{
    /// <summary>
    /// Adds the BlueScreen hediff to mechanoids. Every hit pawn also takes a separate 3-point EMP
    /// hit that reuses the original hit's part, angle, penetration and instigator. The original
    /// damage itself is never applied.
    /// </summary>
    public class SAGP_DamageWorker_BlueScreenExplosive : DamageWorker
    {
        public override DamageResult Apply(DamageInfo dinfo, Thing victim)
        {
            Pawn pawn = victim as Pawn;
            if (pawn != null)
            {
                // Non-mechanoids skip the hediff but still receive the EMP hit below.
                if (!pawn.RaceProps.Animal && pawn.RaceProps.IsMechanoid)
                    pawn.health.AddHediff(HediffDef.Named("SAGP_Hediff_BlueScreen"));

                DamageInfo dinfo2 = new DamageInfo(DamageDefOf.EMP, 3f, dinfo.ArmorPenetrationInt, dinfo.Angle, dinfo.Instigator, dinfo.HitPart, dinfo.Weapon, dinfo.Category, dinfo.IntendedTarget);
                pawn.TakeDamage(dinfo2);
            }

            return new DamageWorker.DamageResult();
        }
    }
}
