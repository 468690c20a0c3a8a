/*
 * Sends an exhausted non-mechanoid to lie down. Once every TickMax game ticks, it skips dead,
 * mechanoid and downed pawns. When the pawn's rest level is below 0.01, it stops the pawn's jobs
 * and starts LayDown on a nearby cell, unless the pawn is already lying down.
 */
using RimWorld;
using Verse;
using Verse.AI;

namespace SafetyAnimalGrenadePack
{
    public class SAGP_HediffCompProperties_Hypnotic : HediffCompProperties
    {
        /// <summary>
        /// The check interval in ticks. It must be positive, because the tick check uses it as a
        /// modulus.
        /// </summary>
        public int TickMax = 500;

        public SAGP_HediffCompProperties_Hypnotic()
        {
            compClass = typeof(SAGP_HediffComp_Hypnotic);
        }
    }

    public class SAGP_HediffComp_Hypnotic : HediffComp
    {
        protected Debug m_debug => Debug.GetInstance();

        public SAGP_HediffCompProperties_Hypnotic Props => (SAGP_HediffCompProperties_Hypnotic)this.props;

        public override void CompPostTick(ref float severityAdjustment)
        {
            base.CompPostTick(ref severityAdjustment);

            if (Find.TickManager.TicksGame % Props.TickMax != 0)
            {
                return;
            }

            Pawn pawn = this.parent.pawn;

            if (pawn.Dead)
            {
                return;
            }

            if (pawn.RaceProps.IsMechanoid)
            {
                return;
            }

            if (pawn.Downed || pawn.Dead)
            {
                return;
            }

            // Expects the pawn to have a Rest need, because the level is read directly from the
            // result.
            if (pawn.needs.TryGetNeed(NeedDefOf.Rest).CurLevel < 0.01f)
            {
                m_debug.Print(pawn.CurJobDef?.defName);
                if (pawn.CurJobDef != JobDefOf.LayDown)
                {
                    // Reservations are released and all jobs stopped first, so the current job
                    // cannot resume over the LayDown.
                    pawn.ClearAllReservations(false);
                    pawn.jobs.StopAll(false, true);
                    // Two random 8-way steps from the pawn's cell, so the bed cell lies at most 2
                    // cells away in each axis and can be the pawn's own cell.
                    Job job = JobMaker.MakeJob(JobDefOf.LayDown, GenAdj.RandomAdjacentCell8Way(GenAdj.RandomAdjacentCell8Way(pawn.Position)));
                    pawn.jobs.StartJob(job);
                }
            }
        }
    }
}
