/*
 * Checks the commands a colonist gets from worn grenade packs. A drafted colonist gets one
 * targeting command per pack plus a reload command, with labels, descriptions, icons and hot keys
 * fixed. An undrafted colonist gets disabled commands that neither start targeting nor spend a
 * grenade. Another faction, an animal or a pawn without packs gets no commands.
 */
using System.Linq;
using RimWorld;
using SafetyAnimalGrenadePack;
using Verse;
using Xunit;

namespace SafetyAnimalGrenadePack.Tests
{
    public class GizmoTests
    {
        /// <summary>
        /// PackTests reuses this list, and it pairs its save keys with these names by index, so the
        /// order matters there.
        /// </summary>
        public static readonly string[] AllPacks =
        {
            "SAGP_Pack_Acoustic", "SAGP_Pack_AntiScaria", "SAGP_Pack_BlueScreen", "SAGP_Pack_Flashbang",
            "SAGP_Pack_Fragment", "SAGP_Pack_Hypnotic", "SAGP_Pack_Manure", "SAGP_Pack_TangleYarn"
        };

        [Fact]
        public void DraftedColonistGetsATargetingCommandPerPackAndReload()
        {
            TestGame.Start();
            Pawn colonist = TestGame.Colonist(true, AllPacks);

            var commands = TestGame.Commands(colonist);

            // Eight packs give eight targeting commands; the ninth is the single reload command.
            Assert.Equal(9, commands.Count);
            var targeting = commands.Take(8).Cast<SAGP_Command_Target>().ToList();
            string[] kinds = { "Acoustic", "Anti-scaria", "Blue screen", "Flashbang", "Fragment", "Hypnotic", "Manure", "Tangle yarn" };
            // Labels are compared after sorting, so the order of the targeting commands is not
            // checked. Each label ends with the count over the capacity, 3/3 for a fresh pack.
            Assert.Equal(kinds.Select(k => k + " grenade\n3/3").OrderBy(l => l), targeting.Select(c => c.defaultLabel).OrderBy(l => l));
            Assert.All(targeting, c => Assert.Same(KeyBindingDefOf.Misc8, c.hotKey));
            Assert.All(targeting, c => Assert.StartsWith("Icon/Command/SAGP_", c.icon.name));
            Assert.Equal("Throw a flashbang grenade.\n3/3", targeting.Single(c => c.defaultLabel.StartsWith("Flashbang")).defaultDesc);
            Assert.Equal("Icon/Command/SAGP_Flashbang", targeting.Single(c => c.defaultLabel.StartsWith("Flashbang")).icon.name);
            // The reload command comes last, after all targeting commands.
            Command reload = commands[8];
            Assert.Equal("Reload grenades", reload.defaultLabel);
            Assert.Equal("Refill every worn grenade pack.", reload.defaultDesc);
            Assert.Equal("Icon/Command/Recharge_Grenade", reload.icon.name);
            Assert.Same(KeyBindingDefOf.Misc12, reload.hotKey);
        }

        [Fact]
        public void UndraftedColonistGetsDisabledCommandsThatDoNothing()
        {
            TestGame.Start();
            Pawn colonist = TestGame.Colonist(false, "SAGP_Pack_Manure", "SAGP_Pack_Fragment");

            var commands = TestGame.Commands(colonist);

            // The commands follow the order in which the packs were worn.
            Assert.Equal(new[] { "Manure grenade\n3/3", "Fragment grenade\n3/3", "Reload grenades" }, commands.Select(c => c.defaultLabel));
            Assert.All(commands.Take(2), c => Assert.IsType<Command_Action>(c));
            Assert.All(commands.Take(2), c => Assert.Equal("Icon/Command/Disable_Grenade", c.icon.name));
            // Clicking a disabled command starts no targeting and leaves the pack's count at 3.
            commands[0].ProcessInput(new UnityEngine.Event());
            Assert.False(Find.Targeter.IsTargeting);
            Assert.Equal(3, colonist.apparel.WornApparel[0].GetComp<SAGP_Comp_Manure_Grenade>().curBullets);
        }

        [Fact]
        public void NoCommandsForAnotherFactionAnAnimalOrNoPack()
        {
            TestGame.Start();
            Pawn enemy = TestGame.Colonist(true, AllPacks);
            // The faction changes after the packs are worn, so only the wearer's faction decides
            // whether it gets commands.
            enemy.Faction = new Faction();
            // Even a player animal gets no commands.
            Pawn animal = TestGame.Spawn("Boar", 3, 3, Faction.OfPlayer);
            Pawn unarmed = TestGame.Colonist(true);

            Assert.Empty(TestGame.Commands(enemy));
            Assert.Empty(TestGame.Commands(animal));
            Assert.Empty(TestGame.Commands(unarmed));
        }
    }
}
