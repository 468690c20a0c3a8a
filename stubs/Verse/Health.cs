// Stand-in for RimWorld (not the game's code): damage, hediffs and their comps.
using System;
using System.Collections.Generic;
using System.Linq;
using RimWorld;

namespace Verse
{
    public class DamageWorker
    {
        public DamageDef def;

        public class DamageResult
        {
        }

        public virtual DamageResult Apply(DamageInfo dinfo, Thing victim)
        {
            return new DamageResult();
        }
    }

    // Adds the def's hediff at severity = amount.
    public class DamageWorker_AddInjury : DamageWorker
    {
        public override DamageResult Apply(DamageInfo dinfo, Thing victim)
        {
            if (victim is Pawn pawn)
            {
                Hediff injury = HediffMaker.MakeHediff(def.hediff, pawn, dinfo.HitPart);
                // This stub applies no armor and chooses no part, so a null HitPart gives a hediff
                // on no part, unlike RimWorld, which reduces damage by armor and picks a part when
                // none is given.
                injury.Severity = dinfo.Amount;
                pawn.health.AddHediff(injury, dinfo.HitPart);
            }
            return new DamageResult();
        }
    }

    public struct DamageInfo
    {
        public enum SourceCategory
        {
            ThingOrUnknown
        }

        public DamageInfo(DamageDef def, float amount, float armorPenetration = 0f, float angle = -1f, Thing instigator = null, BodyPartRecord hitPart = null, ThingDef weapon = null, SourceCategory category = SourceCategory.ThingOrUnknown, Thing intendedTarget = null)
        {
            Def = def;
            Amount = amount;
            ArmorPenetrationInt = armorPenetration;
            Angle = angle;
            Instigator = instigator;
            HitPart = hitPart;
            Weapon = weapon;
            Category = category;
            IntendedTarget = intendedTarget;
        }

        public DamageDef Def { get; }

        public float Amount { get; }

        public float ArmorPenetrationInt { get; }

        public float Angle { get; }

        public Thing Instigator { get; }

        public BodyPartRecord HitPart { get; }

        public ThingDef Weapon { get; }

        public SourceCategory Category { get; }

        public Thing IntendedTarget { get; }
    }

    public class Hediff
    {
        public HediffDef def;

        public Pawn pawn;

        public BodyPartRecord Part;

        private float severity;

        public float Severity
        {
            get => severity;
            set => severity = Math.Max(0f, value);
        }

        // The last stage whose minSeverity the severity reaches.
        public HediffStage CurStage => def.stages.LastOrDefault(stage => Severity >= stage.minSeverity);

        public void Heal(float amount)
        {
            Severity -= amount;
            if (Severity <= 0f)
            {
                pawn.health.RemoveHediff(this);
            }
        }

        public T TryGetComp<T>() where T : HediffComp
        {
            return (this as HediffWithComps)?.comps.OfType<T>().FirstOrDefault();
        }

        public virtual void PostMake()
        {
        }

        public virtual void Tick()
        {
        }

        public override string ToString()
        {
            return def.defName;
        }
    }

    public class HediffWithComps : Hediff
    {
        public List<HediffComp> comps = new List<HediffComp>();

        public override void PostMake()
        {
            foreach (HediffCompProperties props in def.comps)
            {
                HediffComp comp = (HediffComp)Activator.CreateInstance(props.compClass);
                comp.parent = this;
                comp.props = props;
                comps.Add(comp);
                comp.CompPostMake();
            }
        }

        public override void Tick()
        {
            float severityAdjustment = 0f;
            foreach (HediffComp comp in comps.ToList())
            {
                comp.CompPostTick(ref severityAdjustment);
            }
            Severity += severityAdjustment;
        }
    }

    public class HediffComp
    {
        public HediffWithComps parent;

        public HediffCompProperties props;

        public Pawn Pawn => parent.pawn;

        public virtual void CompPostMake()
        {
        }

        public virtual void CompPostTick(ref float severityAdjustment)
        {
        }
    }

    public class HediffCompProperties_Disappears : HediffCompProperties
    {
        public IntRange disappearsAfterTicks;

        public HediffCompProperties_Disappears()
        {
            compClass = typeof(HediffComp_Disappears);
        }
    }

    // Counts down from a time in the range, then removes its hediff.
    public class HediffComp_Disappears : HediffComp
    {
        public int ticksToDisappear;

        public HediffCompProperties_Disappears Props => (HediffCompProperties_Disappears)props;

        public override void CompPostMake()
        {
            ticksToDisappear = Props.disappearsAfterTicks.RandomInRange;
        }

        public override void CompPostTick(ref float severityAdjustment)
        {
            if (--ticksToDisappear <= 0)
            {
                Pawn.health.RemoveHediff(parent);
            }
        }
    }

    public static class HediffMaker
    {
        public static Hediff MakeHediff(HediffDef def, Pawn pawn, BodyPartRecord partRecord = null)
        {
            Hediff hediff = (Hediff)Activator.CreateInstance(def.hediffClass);
            hediff.def = def;
            hediff.pawn = pawn;
            hediff.Part = partRecord;
            hediff.Severity = def.initialSeverity;
            hediff.PostMake();
            return hediff;
        }
    }

    public class HediffSet
    {
        public List<Hediff> hediffs = new List<Hediff>();

        public Hediff GetFirstHediffOfDef(HediffDef def, bool mustBeVisible = false)
        {
            // This stub ignores mustBeVisible, so hidden hediffs count, unlike RimWorld, which
            // skips hediffs that are not visible when it is set.
            return hediffs.FirstOrDefault(h => h.def == def);
        }

        public bool HasHediff(HediffDef def, BodyPartRecord bodyPart, bool mustBeVisible = false)
        {
            return hediffs.Any(h => h.def == def && h.Part == bodyPart);
        }

        public bool PartIsMissing(BodyPartRecord part)
        {
            return HasHediff(HediffDefOf.MissingBodyPart, part);
        }
    }

    public class Pawn_HealthTracker
    {
        private Pawn pawn;

        public HediffSet hediffSet = new HediffSet();

        public Pawn_HealthTracker(Pawn pawn)
        {
            this.pawn = pawn;
        }

        public Hediff AddHediff(HediffDef def, BodyPartRecord part = null)
        {
            Hediff hediff = HediffMaker.MakeHediff(def, pawn, part);
            AddHediff(hediff, part);
            return hediff;
        }

        public void AddHediff(Hediff hediff, BodyPartRecord part = null)
        {
            hediff.pawn = pawn;
            hediff.Part = part ?? hediff.Part;
            // This stub appends the hediff even when the pawn already has one of the same def,
            // unlike RimWorld, which merges a new hediff into a matching one where it can.
            hediffSet.hediffs.Add(hediff);
        }

        public void RemoveHediff(Hediff hediff)
        {
            hediffSet.hediffs.Remove(hediff);
        }

        public void HealthTick()
        {
            foreach (Hediff hediff in hediffSet.hediffs.ToList())
            {
                hediff.Tick();
            }
        }
    }
}
