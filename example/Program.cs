/*
 * Runs the mod end to end in the console: loads Core and the mod, spawns a player colonist wearing
 * a pack of each of eight kinds plus three unowned targets, and prints the colonist's gizmos
 * undrafted and then drafted. While drafted, it fires gizmo i at the human target's cell for each
 * kinds[i], ticking once and printing the targets' state after each throw. It then prints the
 * collected messages, tries the Fragment gizmo out of range, and triggers the last gizmo, ticking
 * until the colonist leaves the SAGP_Jobs_RechargeGrenade job.
 */
using System;
using System.Linq;
using RimWorld;
using SafetyAnimalGrenadePack;
using Verse;

namespace SafetyAnimalGrenadePack.Example
{
    // Does the game's part: loads Core and the mod, makes a map, and plays the player through the mod's gizmos.
    public static class Program
    {
        /// <summary>
        /// The order must match the order of the pack gizmos: the throw loop takes gizmo i for
        /// kinds[i], and index 4 is used later as Fragment.
        /// </summary>
        private static string[] kinds = { "Acoustic", "AntiScaria", "BlueScreen", "Flashbang", "Fragment", "Hypnotic", "Manure", "TangleYarn" };

        public static void Main()
        {
            Host.Load(typeof(SAGP_DefOf).Assembly);
            // A fixed seed makes random rolls, such as an IntRange's RandomInRange, repeat from
            // run to run.
            Rand.Seed = 1;

            Pawn colonist = Spawn("Human", 0, 0, Faction.OfPlayer);
            foreach (string kind in kinds)
            {
                colonist.apparel.Wear((Apparel)GenSpawn.Spawn(ThingMaker.MakeThing(ThingDef.Named("SAGP_Pack_" + kind)), colonist.Position, Find.CurrentMap));
            }
            Pawn[] targets = { Spawn("Human", 6, 0, null), Spawn("Boar", 6, 1, null), Spawn("Mech", 6, -1, null) };
            targets[0].health.AddHediff(HediffDefOf.Scaria);

            PrintGizmos(colonist, "undrafted");
            colonist.Drafted = true;
            PrintGizmos(colonist, "drafted");

            // The targets are never reset, so each print shows this throw's effects on top of the
            // earlier ones.
            for (int i = 0; i < kinds.Length; i++)
            {
                // The gizmos are read again on each pass, and the indices refer to the drafted
                // gizmo list.
                Command command = (Command)colonist.GetGizmos().ElementAt(i);
                command.ProcessInput(new UnityEngine.Event());
                Find.Targeter.ClickTarget(new IntVec3(6, 0, 0));
                Find.TickManager.DoSingleTick();
                PrintTargets(targets, $"Threw {command.defaultLabel.Split('\n')[0]} at (6, 0, 0):");
            }
            Console.WriteLine("Messages: " + (Messages.received.Any() ? string.Join(" | ", Messages.received) : "none"));

            Command fragment = (Command)colonist.GetGizmos().ElementAt(4);
            fragment.ProcessInput(new UnityEngine.Event());
            // A refused click leaves the targeter waiting, because ClickTarget clears its action
            // only when the validator accepts the cell.
            bool taken = Find.Targeter.ClickTarget(new IntVec3(20, 0, 0));
            Console.WriteLine($"Threw Fragment grenade at (20, 0, 0), out of range: {(taken ? "thrown" : "refused, nothing thrown")}; {((Command)colonist.GetGizmos().ElementAt(4)).defaultLabel.Replace('\n', ' ')}");

            ((Command)colonist.GetGizmos().Last()).ProcessInput(new UnityEngine.Event());
            int ticks = 0;
            while (colonist.CurJobDef == SAGP_DefOf.SAGP_Jobs_RechargeGrenade)
            {
                Find.TickManager.DoSingleTick();
                ticks++;
            }
            Console.WriteLine($"Reloaded in {ticks} ticks: " + string.Join(", ", colonist.GetGizmos().Take(kinds.Length).Cast<Command>().Select(c => c.defaultLabel.Replace('\n', ' '))));
            PrintTargets(targets, $"At tick {Find.TickManager.TicksGame}:");
        }

        private static void PrintTargets(Pawn[] targets, string title)
        {
            Console.WriteLine(title);
            foreach (Pawn target in targets)
            {
                // Severity prints with at most two decimals, so 0.5 shows as 0.5 and 1 shows as 1.
                string hediffs = string.Join(", ", target.health.hediffSet.hediffs.Select(h => $"{h} {h.Severity:0.##}"));
                Console.WriteLine($"  {target.def.defName,-6} hediffs [{hediffs}] stunned {target.stances.stunner.Stunned} job {target.CurJobDef} mental state {target.mindState.mentalStateHandler.CurStateDef?.ToString() ?? "none"}");
            }
        }

        private static Pawn Spawn(string race, int x, int z, Faction faction)
        {
            // This cast works only if the race's ThingDef names a Pawn class as its thingClass.
            Pawn pawn = (Pawn)ThingMaker.MakeThing(ThingDef.Named(race));
            pawn.Faction = faction;
            GenSpawn.Spawn(pawn, new IntVec3(x, 0, z), Find.CurrentMap);
            return pawn;
        }

        private static void PrintGizmos(Pawn pawn, string state)
        {
            Console.WriteLine($"Gizmos, {state}:");
            foreach (Command command in pawn.GetGizmos().Cast<Command>())
            {
                // A command with no icon prints an empty name.
                Console.WriteLine($"  {command.defaultLabel.Replace('\n', ' '),-24} icon {command.icon?.name}");
            }
        }
    }
}
