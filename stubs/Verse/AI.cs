// Stand-in for RimWorld (not the game's code): jobs, their drivers and toils, and a pawn's mind.
using System;
using System.Collections.Generic;
using System.Linq;
using RimWorld;

namespace Verse.AI
{
    public enum TargetIndex
    {
        None,
        A,
        B,
        C
    }

    public enum ToilCompleteMode
    {
        Undefined,
        Never,
        Instant,
        Delay
    }

    public class Job
    {
        public JobDef def;

        public LocalTargetInfo targetA;

        public int expiryInterval = -1;

        public int startTick;
    }

    public static class JobMaker
    {
        public static Job MakeJob(JobDef def, LocalTargetInfo targetA)
        {
            return new Job { def = def, targetA = targetA };
        }

        public static Job MakeJob(JobDef def, int expiryInterval)
        {
            return new Job { def = def, expiryInterval = expiryInterval };
        }
    }

    public class Toil
    {
        public Action initAction;

        public ToilCompleteMode defaultCompleteMode = ToilCompleteMode.Instant;

        public int defaultDuration;
    }

    public static class Toils_General
    {
        public static Toil Wait(int ticks, TargetIndex face = TargetIndex.None)
        {
            // This stub ignores face, unlike RimWorld, where a target index other than None keeps
            // the pawn facing that target while it waits.
            return new Toil { defaultCompleteMode = ToilCompleteMode.Delay, defaultDuration = ticks };
        }
    }

    public static class ToilEffects
    {
        // No progress bar is drawn here.
        public static Toil WithProgressBarToilDelay(this Toil toil, TargetIndex ind, bool interpolateBetweenActorAndTarget = false, float offsetZ = -0.5f)
        {
            return toil;
        }
    }

    // Runs its toils in turn: Instant goes on at once, Delay after its duration, Never waits until replaced.
    public abstract class JobDriver
    {
        public Pawn pawn;

        public Job job;

        private List<Toil> toils;

        private int curToilIndex = -1;

        private int ticksLeftThisToil;

        public abstract bool TryMakePreToilReservations(bool errorOnFailed);

        protected abstract IEnumerable<Toil> MakeNewToils();

        internal void Start()
        {
            toils = MakeNewToils().ToList();
            ReadyForNextToil();
        }

        private void ReadyForNextToil()
        {
            while (pawn.jobs.curDriver == this)
            {
                if (++curToilIndex >= toils.Count)
                {
                    pawn.jobs.EndCurrentJob();
                    return;
                }
                Toil toil = toils[curToilIndex];
                toil.initAction?.Invoke();
                if (toil.defaultCompleteMode == ToilCompleteMode.Delay)
                {
                    ticksLeftThisToil = toil.defaultDuration;
                    return;
                }
                if (toil.defaultCompleteMode != ToilCompleteMode.Instant)
                {
                    return;
                }
            }
        }

        internal void DriverTick()
        {
            if (toils[curToilIndex].defaultCompleteMode == ToilCompleteMode.Delay && --ticksLeftThisToil <= 0)
            {
                ReadyForNextToil();
            }
        }
    }

    public class JobDriver_Wait : JobDriver
    {
        public override bool TryMakePreToilReservations(bool errorOnFailed)
        {
            return true;
        }

        protected override IEnumerable<Toil> MakeNewToils()
        {
            yield return new Toil { defaultCompleteMode = ToilCompleteMode.Never };
        }
    }

    public class Pawn_JobTracker
    {
        private Pawn pawn;

        public Job curJob;

        public JobDriver curDriver;

        public Pawn_JobTracker(Pawn pawn)
        {
            this.pawn = pawn;
        }

        public void StartJob(Job newJob)
        {
            EndCurrentJob();
            curJob = newJob;
            curJob.startTick = Find.TickManager.TicksGame;
            curDriver = (JobDriver)Activator.CreateInstance(newJob.def.driverClass);
            curDriver.pawn = pawn;
            curDriver.job = newJob;
            // This stub ignores the result, so the toils start anyway, unlike RimWorld, where a
            // failed reservation ends the job before any toil runs.
            curDriver.TryMakePreToilReservations(true);
            curDriver.Start();
        }

        public bool TryTakeOrderedJob(Job job)
        {
            StartJob(job);
            return true;
        }

        public void EndCurrentJob()
        {
            curJob = null;
            curDriver = null;
        }

        public void StopAll(bool ifLayingKeepLaying = false, bool canReturnToPool = true)
        {
            EndCurrentJob();
        }

        // A pawn with no job takes Wait_Wander.
        internal void TakeJobIfIdle()
        {
            if (curJob == null)
            {
                StartJob(new Job { def = JobDefOf.Wait_Wander });
            }
        }

        public void JobTrackerTick()
        {
            if (curJob != null && curJob.expiryInterval > 0 && Find.TickManager.TicksGame - curJob.startTick >= curJob.expiryInterval)
            {
                EndCurrentJob();
            }
            curDriver?.DriverTick();
            TakeJobIfIdle();
        }
    }

    public class Pawn_MindState
    {
        public MentalStateHandler mentalStateHandler = new MentalStateHandler();
    }

    public class MentalStateHandler
    {
        public MentalStateDef CurStateDef;

        public bool TryStartMentalState(MentalStateDef stateDef)
        {
            // This stub always switches to the given state and reports success, unlike RimWorld's
            // handler, which can refuse a state that cannot occur for the pawn.
            CurStateDef = stateDef;
            return true;
        }
    }
}

namespace Verse.AI.Group
{
    // Only here so that the mod's using resolves; there are no lords here.
    public class Lord
    {
    }
}
