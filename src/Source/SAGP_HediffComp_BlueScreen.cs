using RimWorld;
using Verse;
using Verse.AI;

namespace SafetyAnimalGrenadePack
{
    /// <summary>
    /// Makes an affected mechanoid stand still by starting a Wait job. Once every TickMax game
    /// ticks, it skips dead, non-mechanoid, downed and stunned pawns and starts a 600-tick Wait
    /// unless the pawn is already waiting.
    /// </summary>
    public class SAGP_HediffCompProperties_BlueScreen : HediffCompProperties
    {
        /// <summary>
        /// The check interval in ticks. It must be positive, because it is used as a modulus.
        /// </summary>
        public int TickMax = 500;

        public SAGP_HediffCompProperties_BlueScreen()
        {
            compClass = typeof(SAGP_HediffComp_BlueScreen);
        }
    }

    public class SAGP_HediffComp_BlueScreen : HediffComp
    {
        protected Debug m_debug => Debug.GetInstance();

        public SAGP_HediffCompProperties_BlueScreen Props => (SAGP_HediffCompProperties_BlueScreen)this.props;

        public override void CompPostTick(ref float severityAdjustment)
        {
            base.CompPostTick(ref severityAdjustment);

            // Checks run only on game ticks that are multiples of TickMax. With 500, that is ticks
            // 500, 1000, 1500 and so on.
            if (Find.TickManager.TicksGame % Props.TickMax != 0)
            {
                return;
            }

            Pawn pawn = this.parent.pawn;

            if (pawn.Dead)
            {
                return;
            }

            if (!pawn.RaceProps.IsMechanoid)
            {
                return;
            }

            if (pawn.Downed || pawn.Dead)
            {
                return;
            }

            if (pawn.stances.stunner.Stunned)
            {
                return;
            }

            m_debug.Print(pawn.CurJobDef?.defName);
            // Example: a wait started at tick 1000 lasts until 1600, so the check at 1500 finds
            // Wait and leaves it running.
            if (pawn.CurJobDef != JobDefOf.Wait)
            {
                Job job = JobMaker.MakeJob(JobDefOf.Wait, 600);
                pawn.jobs.StartJob(job);
            }
        }
    }
}
