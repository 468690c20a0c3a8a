/*
 * Checks a throw from a fragment pack. A throw in range spends a grenade when the cell is clicked,
 * and it injures a boar at the target one tick later but not the thrower. A throw out of range or
 * without line of sight is refused and spends nothing. An empty pack shows a message and throws
 * nothing.
 */
using RimWorld;
using SafetyAnimalGrenadePack;
using Verse;
using Xunit;

namespace SafetyAnimalGrenadePack.Tests
{
    public class ThrowTests
    {
        private static int Count(Pawn colonist)
        {
            return colonist.apparel.WornApparel[0].GetComp<SAGP_Comp_Fragment_Grenade>().curBullets;
        }

        private static Hediff Injury(Pawn pawn)
        {
            return pawn.health.hediffSet.GetFirstHediffOfDef(DamageDefOf.Bomb.hediff);
        }

        [Fact]
        public void ThrowInRangeDropsTheCountAndExplodesOnTheNextTick()
        {
            TestGame.Start();
            Pawn colonist = TestGame.Colonist(true, "SAGP_Pack_Fragment");
            Pawn boar = TestGame.Spawn("Boar", 6, 0);

            Assert.True(TestGame.Throw(colonist, "Fragment grenade", 6, 0));

            // The count drops as soon as the cell is accepted, before any tick.
            Assert.Equal(2, Count(colonist));
            Assert.Null(Injury(boar));
            TestGame.Tick();
            // The explosion at the next tick leaves the bomb injury at severity 10. The colonist
            // six cells away takes none.
            Assert.Equal(10f, Injury(boar).Severity);
            Assert.Null(Injury(colonist));
        }

        [Fact]
        public void OutOfRangeOrBehindAWallIsRefused()
        {
            TestGame.Start();
            Pawn colonist = TestGame.Colonist(true, "SAGP_Pack_Fragment");
            // One boar stands 12 cells away along x. The other stands at (0, 6) behind a wall at
            // (0, 3), which lies on the line from the colonist at (0, 0).
            Pawn far = TestGame.Spawn("Boar", 12, 0);
            Pawn behindWall = TestGame.Spawn("Boar", 0, 6);
            GenSpawn.Spawn(ThingMaker.MakeThing(ThingDef.Named("Wall")), new IntVec3(0, 0, 3), Find.CurrentMap);

            Assert.False(TestGame.Throw(colonist, "Fragment grenade", 12, 0));
            Assert.False(TestGame.Throw(colonist, "Fragment grenade", 0, 6));
            TestGame.Tick();

            // With both throws refused, the pack stays full and neither boar is hurt.
            Assert.Equal(3, Count(colonist));
            Assert.Null(Injury(far));
            Assert.Null(Injury(behindWall));
        }

        [Fact]
        public void EmptyPackGivesNoBulletsMessageAndThrowsNothing()
        {
            TestGame.Start();
            Pawn colonist = TestGame.Colonist(true, "SAGP_Pack_Fragment");
            Pawn boar = TestGame.Spawn("Boar", 6, 0);
            // Three throws, each followed by its explosion tick, empty the pack.
            for (int i = 0; i < 3; i++)
            {
                TestGame.Throw(colonist, "Fragment grenade", 6, 0);
                TestGame.Tick();
            }
            // Clearing the earlier injuries means any injury found later could only come from the
            // fourth throw.
            boar.health.hediffSet.hediffs.Clear();

            TestGame.Throw(colonist, "Fragment grenade", 6, 0);
            TestGame.Tick();

            Assert.Equal(0, Count(colonist));
            // The received list holds exactly this one message, so the three earlier throws sent
            // none.
            Assert.Equal(new[] { "No grenades left in the pack." }, Messages.received);
            Assert.Null(Injury(boar));
        }
    }
}
