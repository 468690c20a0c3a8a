/*
 * Returns an empty result and skips base.Apply, so victims take no damage from this damage def.
 */
using RimWorld;
using Verse;

namespace SafetyAnimalGrenadePack
{
    public class SAGP_DamageWorker_AcousticExplosive : DamageWorker
    {
        public override DamageResult Apply(DamageInfo dinfo, Thing victim)
        {
            return new DamageWorker.DamageResult();
        }
    }
}
