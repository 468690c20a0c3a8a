// Stand-in for RimWorld (not the game's code): factions, apparel, quality, targeting, needs and the DefOf classes.
using System;
using System.Collections.Generic;
using System.Linq;
using Verse;

namespace RimWorld
{
    // Marks a class whose public static fields the host sets to the defs of their names.
    [AttributeUsage(AttributeTargets.Class)]
    public class DefOf : Attribute
    {
    }

    [DefOf]
    public static class HediffDefOf
    {
        public static HediffDef Scaria;

        public static HediffDef MissingBodyPart;
    }

    [DefOf]
    public static class DamageDefOf
    {
        public static DamageDef EMP;

        public static DamageDef Bomb;
    }

    [DefOf]
    public static class BodyPartDefOf
    {
        public static BodyPartDef Eye;
    }

    [DefOf]
    public static class JobDefOf
    {
        public static JobDef Wait;

        public static JobDef Wait_Wander;

        public static JobDef LayDown;
    }

    [DefOf]
    public static class NeedDefOf
    {
        public static NeedDef Rest;
    }

    [DefOf]
    public static class MentalStateDefOf
    {
        public static MentalStateDef PanicFlee;
    }

    [DefOf]
    public static class KeyBindingDefOf
    {
        public static KeyBindingDef Misc8;

        public static KeyBindingDef Misc12;
    }

    [DefOf]
    public static class MessageTypeDefOf
    {
        public static MessageTypeDef NeutralEvent;
    }

    [DefOf]
    public static class SoundDefOf
    {
        public static SoundDef Tick_Tiny;
    }

    [DefOf]
    public static class ImplementOwnerTypeDefOf
    {
        public static ImplementOwnerTypeDef Weapon;
    }

    public class Faction
    {
        public static Faction OfPlayer { get; } = new Faction();
    }

    public class Apparel : ThingWithComps
    {
    }

    public class Pawn_ApparelTracker
    {
        private Pawn pawn;

        private List<Apparel> wornApparel = new List<Apparel>();

        public Pawn_ApparelTracker(Pawn pawn)
        {
            this.pawn = pawn;
        }

        public List<Apparel> WornApparel => wornApparel;

        // Puts a piece on, despawning it where it lies.
        public void Wear(Apparel newApparel)
        {
            if (newApparel.Spawned)
            {
                newApparel.DeSpawn();
            }
            // This stub adds the piece beside everything already worn, unlike RimWorld's Wear,
            // which takes off worn apparel that conflicts with the new piece.
            wornApparel.Add(newApparel);
        }
    }

    public enum QualityCategory
    {
        Awful,
        Poor,
        Normal,
        Good,
        Excellent,
        Masterwork,
        Legendary
    }

    public class CompQuality : ThingComp
    {
        public QualityCategory Quality { get; set; } = QualityCategory.Normal;
    }

    public static class QualityUtility
    {
        public static bool TryGetQuality(this Thing t, out QualityCategory qc)
        {
            CompQuality comp = (t as ThingWithComps)?.GetComp<CompQuality>();
            qc = comp?.Quality ?? QualityCategory.Normal;
            return comp != null;
        }
    }

    public class TargetingParameters
    {
        public bool canTargetPawns;

        public bool canTargetBuildings;

        public bool canTargetItems;

        public bool canTargetLocations;

        public bool mapObjectTargetsMustBeAutoAttackable;

        public Predicate<TargetInfo> validator;
    }

    public class Targeter
    {
        private TargetingParameters targetParams;

        private Action<LocalTargetInfo> action;

        public bool IsTargeting => action != null;

        public void BeginTargeting(TargetingParameters targetParams, Action<LocalTargetInfo> action)
        {
            this.targetParams = targetParams;
            this.action = action;
        }

        // The player clicks a target: where the validator accepts it, the action runs and targeting ends.
        public bool ClickTarget(LocalTargetInfo target)
        {
            if (!IsTargeting || targetParams.validator?.Invoke(new TargetInfo(target.Cell, Find.CurrentMap)) == false)
            {
                return false;
            }
            Action<LocalTargetInfo> chosen = action;
            action = null;
            chosen(target);
            return true;
        }
    }

    public class Need
    {
        public NeedDef def;

        protected Pawn pawn;

        private float curLevel = 1f;

        public float CurLevel
        {
            get => curLevel;
            set => curLevel = Math.Clamp(value, 0f, 1f);
        }

        public virtual void NeedTick()
        {
        }
    }

    // Falls each tick by a small base rate times the restFallFactor of the pawn's hediff stages.
    public class Need_Rest : Need
    {
        private const float BaseFallPerTick = 0.00002f;

        public Need_Rest(Pawn pawn)
        {
            this.pawn = pawn;
            def = NeedDefOf.Rest;
        }

        public override void NeedTick()
        {
            float factor = pawn.health.hediffSet.hediffs.Aggregate(1f, (f, h) => f * (h.CurStage?.restFallFactor ?? 1f));
            // The level only ever falls in this stub, whereas RimWorld's rest need also rises
            // while the pawn sleeps.
            CurLevel -= BaseFallPerTick * factor;
        }
    }

    public class Pawn_NeedsTracker
    {
        private List<Need> needs = new List<Need>();

        public Pawn_NeedsTracker(Pawn pawn)
        {
            if (!pawn.RaceProps.IsMechanoid)
            {
                needs.Add(new Need_Rest(pawn));
            }
        }

        public Need TryGetNeed(NeedDef def)
        {
            return needs.FirstOrDefault(need => need.def == def);
        }

        public void NeedsTrackerTick()
        {
            needs.ForEach(need => need.NeedTick());
        }
    }
}
