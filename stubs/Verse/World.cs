// Stand-in for RimWorld (not the game's code): the map, its things, the ticks and the cells.
using System;
using System.Collections.Generic;
using System.Linq;
using RimWorld;

namespace Verse
{
    public struct IntVec3
    {
        public int x;

        public int y;

        public int z;

        public IntVec3(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float LengthHorizontal => (float)Math.Sqrt(x * x + z * z);

        public static IntVec3 operator +(IntVec3 a, IntVec3 b)
        {
            return new IntVec3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static IntVec3 operator -(IntVec3 a, IntVec3 b)
        {
            return new IntVec3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public struct LocalTargetInfo
    {
        public Thing Thing;

        private IntVec3 cell;

        public IntVec3 Cell => Thing != null ? Thing.Position : cell;

        public static implicit operator LocalTargetInfo(IntVec3 cell)
        {
            return new LocalTargetInfo { cell = cell };
        }

        public static implicit operator LocalTargetInfo(Thing thing)
        {
            return new LocalTargetInfo { Thing = thing };
        }
    }

    public struct TargetInfo
    {
        public IntVec3 Cell;

        public Map Map;

        public TargetInfo(IntVec3 cell, Map map)
        {
            Cell = cell;
            Map = map;
        }
    }

    public class Map
    {
        public List<Thing> spawnedThings = new List<Thing>();
    }

    public static class Find
    {
        public static TickManager TickManager { get; private set; }

        public static Targeter Targeter { get; private set; }

        public static Map CurrentMap { get; private set; }

        internal static void Reset()
        {
            TickManager = new TickManager();
            Targeter = new Targeter();
            CurrentMap = new Map();
        }
    }

    public class TickManager
    {
        public int TicksGame { get; private set; }

        // Advances one tick and ticks every spawned thing.
        public void DoSingleTick()
        {
            TicksGame++;
            // Every spawned thing is ticked on every tick, in spawn order and whatever its def's
            // ticker type. RimWorld instead ticks things through tick lists chosen by that type.
            foreach (Thing thing in Find.CurrentMap.spawnedThings.ToList())
            {
                thing.Tick();
            }
        }
    }

    public static class ThingMaker
    {
        private static int nextID = 1;

        public static Thing MakeThing(ThingDef def)
        {
            Thing thing = (Thing)Activator.CreateInstance(def.thingClass);
            thing.def = def;
            thing.thingIDNumber = nextID++;
            thing.PostMake();
            return thing;
        }
    }

    public static class GenSpawn
    {
        public static Thing Spawn(Thing newThing, IntVec3 loc, Map map)
        {
            newThing.Position = loc;
            map.spawnedThings.Add(newThing);
            newThing.SpawnSetup(map, false);
            return newThing;
        }
    }

    public static class GenSight
    {
        // False where a sight-blocking thing stands on a cell between the two.
        public static bool LineOfSight(IntVec3 start, IntVec3 end, Map map)
        {
            IntVec3 d = end - start;
            int steps = Math.Max(Math.Abs(d.x), Math.Abs(d.z));
            for (int i = 1; i < steps; i++)
            {
                IntVec3 cell = new IntVec3(start.x + (int)Math.Round((double)d.x * i / steps), 0, start.z + (int)Math.Round((double)d.z * i / steps));
                if (map.spawnedThings.Any(t => t.def.blockSight && t.Position.x == cell.x && t.Position.z == cell.z))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public static class GenAdj
    {
        public static IntVec3 RandomAdjacentCell8Way(IntVec3 root)
        {
            IntVec3 offset;
            do
            {
                offset = new IntVec3(Rand.RangeInclusive(-1, 1), 0, Rand.RangeInclusive(-1, 1));
            }
            while (offset.x == 0 && offset.z == 0);
            return root + offset;
        }
    }

    public static class Rand
    {
        private static Random random = new Random();

        public static int Seed
        {
            set => random = new Random(value);
        }

        public static bool Chance(float chance)
        {
            return random.NextDouble() < chance;
        }

        public static int RangeInclusive(int min, int max)
        {
            return random.Next(min, max + 1);
        }
    }

    public class Thing
    {
        public ThingDef def;

        public int thingIDNumber;

        public IntVec3 Position;

        public Map Map;

        public Faction Faction { get; set; }

        public bool Spawned => Map != null;

        /// <summary>
        /// Always false in this stub. In RimWorld an unspawned thing held in a suspended container
        /// reports true.
        /// </summary>
        public bool Suspended => false;

        public string GetUniqueLoadID()
        {
            return "Thing_" + def.defName + thingIDNumber;
        }

        public virtual void PostMake()
        {
        }

        public virtual void SpawnSetup(Map map, bool respawningAfterLoad)
        {
            Map = map;
        }

        /// <summary>
        /// Only removes the thing from the map's list and clears Map. Unlike in RimWorld, comps get
        /// no despawn notification.
        /// </summary>
        public void DeSpawn()
        {
            Map.spawnedThings.Remove(this);
            Map = null;
        }

        public DamageWorker.DamageResult TakeDamage(DamageInfo dinfo)
        {
            // Goes straight to the damage worker, skipping the pre- and post-damage steps that
            // RimWorld's TakeDamage runs around that call.
            return dinfo.Def.Worker.Apply(dinfo, this);
        }

        public virtual void Tick()
        {
        }

        /// <summary>
        /// Saves nothing of the thing itself in this stub, unlike RimWorld, which scribes its def,
        /// ID and position.
        /// </summary>
        public virtual void ExposeData()
        {
        }

        public virtual IEnumerable<Gizmo> GetGizmos()
        {
            return Enumerable.Empty<Gizmo>();
        }
    }

    public class ThingWithComps : Thing
    {
        private List<ThingComp> comps = new List<ThingComp>();

        public List<ThingComp> AllComps => comps;

        public T GetComp<T>() where T : ThingComp
        {
            return comps.OfType<T>().FirstOrDefault();
        }

        // Each comp of the def: an instance of its compClass, parent set, then Initialize; then each comp's PostPostMake.
        public override void PostMake()
        {
            foreach (CompProperties props in def.comps)
            {
                ThingComp comp = (ThingComp)Activator.CreateInstance(props.compClass);
                comp.parent = this;
                comps.Add(comp);
                comp.Initialize(props);
            }
            comps.ForEach(comp => comp.PostPostMake());
        }

        public override void SpawnSetup(Map map, bool respawningAfterLoad)
        {
            base.SpawnSetup(map, respawningAfterLoad);
            comps.ForEach(comp => comp.PostSpawnSetup(respawningAfterLoad));
        }

        public override void Tick()
        {
            comps.ForEach(comp => comp.CompTick());
        }

        public override void ExposeData()
        {
            comps.ForEach(comp => comp.PostExposeData());
        }
    }

    public class ThingComp
    {
        public ThingWithComps parent;

        public CompProperties props;

        public virtual void Initialize(CompProperties props)
        {
            this.props = props;
        }

        public virtual void PostPostMake()
        {
        }

        public virtual void PostSpawnSetup(bool respawningAfterLoad)
        {
        }

        public virtual void PostExposeData()
        {
        }

        public virtual void CompTick()
        {
        }
    }
}
