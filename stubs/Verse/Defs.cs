// Stand-in for RimWorld (not the game's code): the defs and the properties that the mod's code and XML name.
using System;
using System.Collections.Generic;

namespace Verse
{
    public class Def
    {
        public string defName;

        public string label;

        public override string ToString()
        {
            return defName;
        }
    }

    // Every loaded def, by its type and defName.
    public static class DefDatabase<T> where T : Def
    {
        public static T GetNamed(string defName)
        {
            // A defName that is not loaded gives null in this stub without the error that RimWorld
            // logs.
            return (T)DefDatabase.Get(typeof(T), defName);
        }
    }

    internal static class DefDatabase
    {
        internal static Dictionary<(Type, string), Def> all = new Dictionary<(Type, string), Def>();

        internal static Def Get(Type type, string defName)
        {
            all.TryGetValue((type, defName), out Def def);
            return def;
        }
    }

    public class ThingDef : Def
    {
        public Type thingClass = typeof(ThingWithComps);

        public List<CompProperties> comps = new List<CompProperties>();

        public RaceProperties race;

        public ProjectileProperties projectile;

        public bool blockSight;

        public static ThingDef Named(string defName)
        {
            return DefDatabase<ThingDef>.GetNamed(defName);
        }
    }

    public class RaceProperties
    {
        public bool humanlike;

        public bool animal;

        public bool mechanoid;

        public BodyDef body;

        public bool Humanlike => humanlike;

        public bool Animal => animal;

        public bool IsMechanoid => mechanoid;
    }

    public class ProjectileProperties
    {
        public DamageDef damageDef;

        public float explosionRadius;

        public int damageAmountBase;
    }

    public class BodyDef : Def
    {
        public List<BodyPartRecord> parts = new List<BodyPartRecord>();

        public List<BodyPartRecord> AllParts => parts;
    }

    public class BodyPartRecord
    {
        public BodyPartDef def;
    }

    public class BodyPartDef : Def
    {
    }

    public class HediffDef : Def
    {
        public Type hediffClass = typeof(HediffWithComps);

        public List<HediffCompProperties> comps = new List<HediffCompProperties>();

        public List<HediffStage> stages = new List<HediffStage>();

        public float initialSeverity = 0.5f;

        public static HediffDef Named(string defName)
        {
            return DefDatabase<HediffDef>.GetNamed(defName);
        }
    }

    public class HediffStage
    {
        public float minSeverity;

        public float restFallFactor = 1f;
    }

    public class HediffCompProperties
    {
        public Type compClass;
    }

    public class DamageDef : Def
    {
        public Type workerClass = typeof(DamageWorker);

        public HediffDef hediff;

        private DamageWorker workerInt;

        public DamageWorker Worker
        {
            get
            {
                if (workerInt == null)
                {
                    workerInt = (DamageWorker)Activator.CreateInstance(workerClass);
                    workerInt.def = this;
                }
                return workerInt;
            }
        }
    }

    public class JobDef : Def
    {
        public Type driverClass;
    }

    public class NeedDef : Def
    {
    }

    public class MentalStateDef : Def
    {
    }

    public class KeyBindingDef : Def
    {
    }

    public class MessageTypeDef : Def
    {
    }

    public class SoundDef : Def
    {
    }

    public class ImplementOwnerTypeDef : Def
    {
    }

    public class ManeuverDef : Def
    {
    }

    public class VerbProperties
    {
        public Type verbClass;

        public ThingDef defaultProjectile;
    }

    public class Tool
    {
    }

    public class CompProperties
    {
        public Type compClass = typeof(ThingComp);
    }

    public struct IntRange
    {
        public int min;

        public int max;

        public IntRange(int min, int max)
        {
            this.min = min;
            this.max = max;
        }

        public int RandomInRange => Rand.RangeInclusive(min, max);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class StaticConstructorOnStartup : Attribute
    {
    }
}
