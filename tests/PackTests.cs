/*
 * Checks how a pack's grenade count is refilled, kept and saved. A colonist throws once, which
 * leaves the fragment pack at 2. The reload command then starts a recharge job whose length
 * follows the first worn pack's quality, and finishing the job fills every worn pack to 3. The
 * count survives despawning and respawning. A full pack saves no value, and a partial pack saves
 * its count under a key of its own.
 */
using System.Linq;
using System.Xml.Linq;
using RimWorld;
using SafetyAnimalGrenadePack;
using Verse;
using Xunit;

namespace SafetyAnimalGrenadePack.Tests
{
    public class PackTests
    {
        // The count of a pack's SAGP_Comp_*_Grenade.
        private static int Bullets(Thing pack)
        {
            // Every pack's comp is a different class, so the count field is read by reflection.
            // This relies on the grenade comp being first in the pack's comp list.
            ThingComp comp = ((ThingWithComps)pack).AllComps[0];
            return (int)comp.GetType().GetField("curBullets").GetValue(comp);
        }

        private static void SetBullets(Thing pack, int count)
        {
            ThingComp comp = ((ThingWithComps)pack).AllComps[0];
            comp.GetType().GetField("curBullets").SetValue(comp, count);
        }

        private static Pawn ColonistWhoThrewOnce(params string[] packs)
        {
            Pawn colonist = TestGame.Colonist(true, packs);
            // A fragment pack must be among the worn packs, or no command matches the label.
            TestGame.Throw(colonist, "Fragment grenade", 5, 0);
            TestGame.Tick();
            return colonist;
        }

        [Fact]
        public void ReloadCommandWaitsThenFillsEveryPack()
        {
            TestGame.Start();
            Pawn colonist = ColonistWhoThrewOnce("SAGP_Pack_Manure", "SAGP_Pack_Fragment");
            // The first worn pack, the manure one, is emptied, while the fragment pack stays at 2
            // from the throw.
            SetBullets(colonist.apparel.WornApparel[0], 0);

            // The last command is the reload command.
            TestGame.Commands(colonist).Last().ProcessInput(new UnityEngine.Event());

            Assert.Same(SAGP_DefOf.SAGP_Jobs_RechargeGrenade, colonist.CurJobDef);
            // After 599 ticks neither pack has changed. The 600th tick fills both to 3 and returns
            // the colonist to wandering.
            TestGame.Tick(599);
            Assert.Equal(new[] { 0, 2 }, colonist.apparel.WornApparel.Select(Bullets));
            TestGame.Tick();
            Assert.Equal(new[] { 3, 3 }, colonist.apparel.WornApparel.Select(Bullets));
            Assert.Same(JobDefOf.Wait_Wander, colonist.CurJobDef);
        }

        [Theory]
        [InlineData(QualityCategory.Awful, 1000)]
        [InlineData(QualityCategory.Legendary, 200)]
        public void ReloadWaitFollowsTheFirstPacksQuality(QualityCategory quality, int wait)
        {
            TestGame.Start();
            Pawn colonist = ColonistWhoThrewOnce("SAGP_Pack_Fragment", "SAGP_Pack_Manure");
            colonist.apparel.WornApparel[0].GetComp<CompQuality>().Quality = quality;
            // The second pack's Good quality does not change the wait; only the first pack's
            // quality counts.
            colonist.apparel.WornApparel[1].GetComp<CompQuality>().Quality = QualityCategory.Good;

            TestGame.Commands(colonist).Last().ProcessInput(new UnityEngine.Event());

            TestGame.Tick(wait - 1);
            Assert.Equal(2, Bullets(colonist.apparel.WornApparel[0]));
            TestGame.Tick();
            Assert.Equal(3, Bullets(colonist.apparel.WornApparel[0]));
        }

        [Fact]
        public void PackIsFullWhenMadeAndKeepsItsCountWhenSpawnedAgain()
        {
            TestGame.Start();
            foreach (string def in GizmoTests.AllPacks)
            {
                Thing pack = ThingMaker.MakeThing(ThingDef.Named(def));
                // A newly made pack starts full.
                Assert.Equal(3, Bullets(pack));
                GenSpawn.Spawn(pack, new IntVec3(1, 0, 1), Find.CurrentMap);
                Assert.Equal(3, Bullets(pack));
                SetBullets(pack, 1);
                // Despawning and spawning again must not reset a partial count; a respawn that
                // refilled the pack would fail the next assertion.
                pack.DeSpawn();
                GenSpawn.Spawn(pack, new IntVec3(2, 0, 2), Find.CurrentMap);
                Assert.Equal(1, Bullets(pack));
            }
        }

        [Fact]
        public void PackCountIsSavedUnderItsKeyUnlessFull()
        {
            TestGame.Start();
            // The keys pair by index with GizmoTests.AllPacks, one key per pack.
            string[] keys = { "curACBullets", "curASBullets", "curBSBullets", "curFBBullets", "curFGBullets", "curHYBullets", "curMnBullets", "curTYBullets" };
            for (int i = 0; i < keys.Length; i++)
            {
                Thing pack = GenSpawn.Spawn(ThingMaker.MakeThing(ThingDef.Named(GizmoTests.AllPacks[i])), new IntVec3(1, 0, 1), Find.CurrentMap);
                XElement full = Scribe.SaveThing(pack);
                SetBullets(pack, 1);
                XElement partial = Scribe.SaveThing(pack);

                // A full pack writes no element at all, and loading that empty record still gives
                // 3.
                Assert.Empty(full.Elements());
                Assert.Equal(3, Bullets(Scribe.LoadThing(full)));
                Assert.Equal("1", partial.Element(keys[i]).Value);
                Thing reloaded = Scribe.LoadThing(partial);
                // The reloaded pack goes through SpawnSetup flagged as a load respawn, and its
                // saved count of 1 must survive that.
                reloaded.SpawnSetup(Find.CurrentMap, true);
                Assert.Equal(1, Bullets(reloaded));
            }
            Pawn colonist = TestGame.Colonist(true);
            Pawn loaded = (Pawn)Scribe.LoadThing(Scribe.SaveThing(colonist));
            // Even a colonist without packs carries SAGP_Comp_Hypnotic, and its VerbTracker must
            // exist again after a save and load.
            Assert.NotNull(loaded.GetComp<SAGP_Comp_Hypnotic>().VerbTracker);
        }
    }
}
