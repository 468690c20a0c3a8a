// Stand-in for RimWorld (not the game's code): a pawn and the trackers that the mod reads.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RimWorld;
using Verse.AI;

namespace Verse
{
    /// <summary>
    /// Pawn builds its trackers in PostMake (apparel only for humanlike races), takes a job on
    /// spawn if idle, and each Tick advances jobs, health, stun and needs in that order.
    /// </summary>
    public class Pawn : ThingWithComps, IVerbOwner
    {
        public Pawn_ApparelTracker apparel;

        public Pawn_JobTracker jobs;

        public Pawn_HealthTracker health;

        public Pawn_StanceTracker stances;

        public Pawn_MindState mindState;

        public Pawn_NeedsTracker needs;

        public bool Drafted { get; set; }

        // Nothing here kills or downs a pawn; the host may set these.
        public bool Dead { get; set; }

        public bool Downed { get; set; }

        public RaceProperties RaceProps => def.race;

        public Job CurJob => jobs.curJob;

        public JobDef CurJobDef => CurJob?.def;

        /// <summary>
        /// The game returns the pawn's own verb tracker, verbs, tools and owner type; this stub
        /// gives null for all four.
        /// </summary>
        VerbTracker IVerbOwner.VerbTracker => null;

        List<VerbProperties> IVerbOwner.VerbProperties => null;

        List<Tool> IVerbOwner.Tools => null;

        ImplementOwnerTypeDef IVerbOwner.ImplementOwnerTypeDef => null;

        Thing IVerbOwner.ConstantCaster => this;

        string IVerbOwner.UniqueVerbOwnerID()
        {
            return GetUniqueLoadID();
        }

        bool IVerbOwner.VerbsStillUsableBy(Pawn p)
        {
            return p == this;
        }

        public override void PostMake()
        {
            base.PostMake();
            if (RaceProps.Humanlike)
            {
                apparel = new Pawn_ApparelTracker(this);
            }
            jobs = new Pawn_JobTracker(this);
            health = new Pawn_HealthTracker(this);
            stances = new Pawn_StanceTracker();
            mindState = new Pawn_MindState();
            needs = new Pawn_NeedsTracker(this);
        }

        public override void SpawnSetup(Map map, bool respawningAfterLoad)
        {
            base.SpawnSetup(map, respawningAfterLoad);
            jobs.TakeJobIfIdle();
        }

        public override void Tick()
        {
            base.Tick();
            jobs.JobTrackerTick();
            health.HealthTick();
            stances.stunner.StunHandlerTick();
            needs.NeedsTrackerTick();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<Gizmo> GetGizmos()
        {
            return base.GetGizmos();
        }

        // There are no reservations here.
        public void ClearAllReservations(bool releaseDestinationsOnlyIfObsolete = true)
        {
        }
    }

    public class Pawn_StanceTracker
    {
        public StunHandler stunner = new StunHandler();
    }

    public class StunHandler
    {
        private int stunTicksLeft;

        public bool Stunned => stunTicksLeft > 0;

        public void StunFor_NewTmp(int ticks, Thing instigator, bool addBattleLog = true, bool showMote = true)
        {
            stunTicksLeft = System.Math.Max(stunTicksLeft, ticks);
        }

        public void StunHandlerTick()
        {
            if (stunTicksLeft > 0)
            {
                stunTicksLeft--;
            }
        }
    }
}
