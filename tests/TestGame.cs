using System.Collections.Generic;
using System.Linq;
using RimWorld;
using SafetyAnimalGrenadePack;
using Verse;
using Xunit;

// The host's state is global: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SafetyAnimalGrenadePack.Tests
{
    // Starts the stand-in host as a user's game would (stubs/Core, then src) and acts as the player.
    public static class TestGame
    {
        public static void Start()
        {
            Host.Load(typeof(SAGP_DefOf).Assembly);
            // A fixed seed makes random rolls repeat between tests.
            Rand.Seed = 1;
        }

        public static Pawn Spawn(string race, int x, int z, Faction faction = null)
        {
            Pawn pawn = (Pawn)ThingMaker.MakeThing(ThingDef.Named(race));
            // With no faction given, the pawn is spawned without one.
            pawn.Faction = faction;
            GenSpawn.Spawn(pawn, new IntVec3(x, 0, z), Find.CurrentMap);
            return pawn;
        }

        // A player colonist at (0, 0) wearing the packs, each spawned on the map first.
        public static Pawn Colonist(bool drafted, params string[] packs)
        {
            Pawn pawn = Spawn("Human", 0, 0, Faction.OfPlayer);
            pawn.Drafted = drafted;
            foreach (string pack in packs)
            {
                // Each pack is put on the map at the colonist's cell before it is worn.
                pawn.apparel.Wear((Apparel)GenSpawn.Spawn(ThingMaker.MakeThing(ThingDef.Named(pack)), pawn.Position, Find.CurrentMap));
            }
            return pawn;
        }

        public static List<Command> Commands(Pawn pawn)
        {
            return pawn.GetGizmos().Cast<Command>().ToList();
        }

        // Clicks the grenade's command, then the cell; true where the targeter took it.
        public static bool Throw(Pawn pawn, string label, int x, int z)
        {
            // The label is followed by a newline, so a longer label with the same start does not
            // match.
            Commands(pawn).First(c => c.defaultLabel.StartsWith(label + "\n")).ProcessInput(new UnityEngine.Event());
            // ClickTarget returns false where the targeter refuses the cell.
            return Find.Targeter.ClickTarget(new IntVec3(x, 0, z));
        }

        public static void Tick(int ticks = 1)
        {
            for (int i = 0; i < ticks; i++)
            {
                Find.TickManager.DoSingleTick();
            }
        }
    }
}
