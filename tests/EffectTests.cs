/*
 * Each test checks one grenade kind's effect on a human, an animal and a mechanoid after a single
 * explosion, then reads the results from hediffs, stun state, mental state, needs and current
 * jobs. Every test first calls Setup, which starts a fresh game, and then Throw. Several tests
 * advance the clock by exact tick counts to pin the tick at which a delayed effect begins or ends.
 * Those counts are tied to the durations the mod uses, so a change to a duration means changing
 * the matching counts here.
 */
using System.Linq;
using RimWorld;
using SafetyAnimalGrenadePack;
using Verse;
using Xunit;

namespace SafetyAnimalGrenadePack.Tests
{
    // A human, an animal and a mechanoid around (6, 0), spawned before the thrower so that they tick
    // before the explosion in each tick; the grenade is thrown at (6, 0) and explodes on the next tick.
    public class EffectTests
    {
        /// <summary>
        /// Setup assigns all four afresh for each test; the colonist is the thrower and wears the
        /// one pack under test.
        /// </summary>
        private Pawn human, boar, mech, colonist;

        /// <summary>
        /// TestGame.Start reloads the host and reseeds Rand with 1, so nothing carries over from an
        /// earlier test and random rolls repeat from run to run.
        /// </summary>
        private void Setup(string pack)
        {
            TestGame.Start();
            human = TestGame.Spawn("Human", 6, 0);
            boar = TestGame.Spawn("Boar", 6, 1);
            mech = TestGame.Spawn("Mech", 6, -1);
            colonist = TestGame.Colonist(true, pack);
        }

        /// <summary>
        /// The assertion stops the test at once if the targeter refuses the cell, so the later
        /// checks never run against a throw that never happened.
        /// </summary>
        private void Throw(string label)
        {
            Assert.True(TestGame.Throw(colonist, label, 6, 0));
            TestGame.Tick();
        }

        /// <summary>
        /// Gives null where the pawn has no hediff of that def, which the Null assertions below
        /// rely on.
        /// </summary>
        private static Hediff Get(Pawn pawn, string defName)
        {
            return pawn.health.hediffSet.GetFirstHediffOfDef(HediffDef.Named(defName));
        }

        [Fact]
        public void AcousticHarmsNoOne()
        {
            Setup("SAGP_Pack_Acoustic");
            Throw("Acoustic grenade");

            Assert.All(new[] { human, boar, mech }, pawn =>
            {
                Assert.Empty(pawn.health.hediffSet.hediffs);
                Assert.False(pawn.stances.stunner.Stunned);
                Assert.Null(pawn.mindState.mentalStateHandler.CurStateDef);
            });
            // One throw takes the pack from its full 3 down to 2, even though the grenade harms
            // nobody.
            Assert.Equal(2, colonist.apparel.WornApparel[0].GetComp<SAGP_Comp_Acoustic_Grenade>().curBullets);
        }

        [Fact]
        public void AntiScariaCuresScaria()
        {
            Setup("SAGP_Pack_AntiScaria");
            // The hediffs go on before the throw, so their absence afterwards can only come from
            // the explosion.
            human.health.AddHediff(HediffDefOf.Scaria);
            boar.health.AddHediff(HediffDefOf.Scaria);

            Throw("Anti-scaria grenade");

            Assert.Null(Get(human, "Scaria"));
            Assert.Null(Get(boar, "Scaria"));
        }

        [Fact]
        public void BlueScreenHitsMechanoidsOnlyAndMakesThemWait()
        {
            Setup("SAGP_Pack_BlueScreen");
            Throw("Blue screen grenade");

            Assert.NotNull(Get(mech, "SAGP_Hediff_BlueScreen"));
            Assert.Null(Get(human, "SAGP_Hediff_BlueScreen"));
            Assert.Null(Get(boar, "SAGP_Hediff_BlueScreen"));
            // Throw's own tick is the explosion's. After 498 more ticks the mechanoid still
            // wanders, and the next tick, the 499th after the explosion, starts the Wait job.
            TestGame.Tick(498);
            Assert.Same(JobDefOf.Wait_Wander, mech.CurJobDef);
            TestGame.Tick();
            Assert.Same(JobDefOf.Wait, mech.CurJobDef);
            // The Wait job expires on its own after 600 ticks.
            Assert.Equal(600, mech.CurJob.expiryInterval);
            // The human carries no blue screen hediff, so it keeps its default job.
            Assert.Same(JobDefOf.Wait_Wander, human.CurJobDef);
        }

        [Fact]
        public void BlueScreenSkipsAStunnedOrWaitingMechanoid()
        {
            Setup("SAGP_Pack_BlueScreen");
            Throw("Blue screen grenade");
            // The 600-tick stun starts right after the explosion. It covers the tick at which the
            // previous test's mechanoid began waiting.
            mech.stances.stunner.StunFor_NewTmp(600, null);

            TestGame.Tick(499);
            Assert.Same(JobDefOf.Wait_Wander, mech.CurJobDef);
            // By 999 ticks after the explosion the stun has ended and a Wait job has started.
            TestGame.Tick(500);
            var waiting = mech.CurJob;
            Assert.Same(JobDefOf.Wait, waiting.def);
            // Another 500 ticks leave the very same Job instance in place, so a mechanoid that is
            // already waiting gets no new job.
            TestGame.Tick(500);
            Assert.Same(waiting, mech.CurJob);
        }

        [Fact]
        public void FlashbangFlashesBothEyesAndStunsNonMechanoids()
        {
            Setup("SAGP_Pack_Flashbang");
            Throw("Flashbang grenade");

            foreach (Pawn pawn in new[] { human, boar })
            {
                var flashes = pawn.health.hediffSet.hediffs.Where(h => h.def.defName == "FlashInEyes").ToList();
                // Two distinct parts means one flash on each eye, not two flashes stacked on a
                // single part.
                Assert.Equal(2, flashes.Select(h => h.Part).Distinct().Count());
                Assert.All(flashes, h => Assert.Equal(1f, h.Severity));
                Assert.True(pawn.stances.stunner.Stunned);
            }
            Assert.Empty(mech.health.hediffSet.hediffs);
            Assert.False(mech.stances.stunner.Stunned);
            // The stun lasts 120 ticks from the explosion: it holds after 119 more ticks and is
            // gone after the 120th.
            TestGame.Tick(119);
            Assert.True(human.stances.stunner.Stunned);
            TestGame.Tick();
            Assert.False(human.stances.stunner.Stunned);
        }

        [Fact]
        public void FlashbangSkipsAMissingOrAlreadyFlashedEye()
        {
            Setup("SAGP_Pack_Flashbang");
            // Indices 0 and 1 serve as the two eyes. The boar's hediffs are matched against these
            // same records below, so the test needs both races to share this body.
            BodyPartRecord[] eyes = human.def.race.body.AllParts.ToArray();
            human.health.AddHediff(HediffDefOf.MissingBodyPart, eyes[0]);
            boar.health.AddHediff(HediffDef.Named("FlashInEyes"), eyes[1]);

            Throw("Flashbang grenade");

            var humanFlash = human.health.hediffSet.hediffs.Single(h => h.def.defName == "FlashInEyes");
            Assert.Same(eyes[1], humanFlash.Part);
            var boarFlashes = boar.health.hediffSet.hediffs.Where(h => h.def.defName == "FlashInEyes").ToList();
            Assert.Equal(2, boarFlashes.Count);
            Assert.Equal(1f, boarFlashes.Single(h => h.Part == eyes[0]).Severity);
            Assert.NotEqual(1f, boarFlashes.Single(h => h.Part == eyes[1]).Severity);
        }

        [Fact]
        public void HypnoticDrainsRestUntilThePawnLiesDownNearby()
        {
            Setup("SAGP_Pack_Hypnotic");
            Throw("Hypnotic grenade");

            Assert.NotNull(Get(boar, "SAGP_Hediff_Hypnotic"));
            // Animals and humans get different hediff defs from the same grenade.
            Assert.NotNull(Get(human, "SAGP_Hediff_Hypnotic_Human"));
            Assert.Empty(mech.health.hediffSet.hediffs);
            TestGame.Tick(999);
            Need rest = human.needs.TryGetNeed(NeedDefOf.Rest);
            // After 1000 ticks in all, rest has fallen into this range but is not yet low enough
            // for the human to lie down.
            Assert.InRange(rest.CurLevel, 0.01f, 0.5f);
            Assert.Same(JobDefOf.Wait_Wander, human.CurJobDef);
            TestGame.Tick(500);
            // 500 ticks later rest is below 0.01, and both pawns have gone to lie down on a cell
            // at most two cells away in each axis.
            Assert.True(rest.CurLevel < 0.01f);
            foreach (Pawn pawn in new[] { human, boar })
            {
                Assert.Same(JobDefOf.LayDown, pawn.CurJobDef);
                IntVec3 offset = pawn.CurJob.targetA.Cell - pawn.Position;
                Assert.InRange(offset.x, -2, 2);
                Assert.InRange(offset.z, -2, 2);
            }
            Assert.Same(JobDefOf.Wait_Wander, mech.CurJobDef);
        }

        [Fact]
        public void ManurePoisonsAndPanicsNonMechanoidsHalfTheTime()
        {
            Setup("SAGP_Pack_Manure");
            // i % 3 gives x of 5, 6 or 7, and i / 3 - 1 gives z of -1, 0 or 1. For example, i = 4
            // lands on (6, 0). All eight stand within one cell of the target.
            Pawn[] crowd = Enumerable.Range(0, 8).Select(i => TestGame.Spawn("Human", 5 + i % 3, i / 3 - 1)).ToArray();
            Hediff poisoned = human.health.AddHediff(HediffDef.Named("FoodPoisoning"));
            // A poisoning already present at 0.9 tests whether the grenade adds a second hediff or
            // reuses the existing one.
            poisoned.Severity = 0.9f;
            // The seed is set after spawning and just before the throw, so the panic rolls come
            // out the same on every run.
            Rand.Seed = 7;

            Throw("Manure grenade");

            Assert.All(crowd.Append(human).Append(boar).Append(mech), pawn => Assert.Equal(0.4f, pawn.health.hediffSet.hediffs.Single().Severity));
            Assert.Same(poisoned, Get(human, "FoodPoisoning"));
            int panicked = crowd.Count(pawn => pawn.mindState.mentalStateHandler.CurStateDef == MentalStateDefOf.PanicFlee);
            // At least one of the eight panics and at least one does not. This fits a chance roll
            // without depending on its exact outcome.
            Assert.InRange(panicked, 1, crowd.Length - 1);
            Assert.Null(mech.mindState.mentalStateHandler.CurStateDef);
        }

        [Fact]
        public void TangleYarnTanglesAndASecondHitResetsItsTimer()
        {
            Setup("SAGP_Pack_TangleYarn");
            Throw("Tangle yarn grenade");

            Hediff tangle = Get(human, "SAGP_Hediff_TangleYarn");
            Assert.Equal(0.01f, tangle.Severity);
            // After 100 ticks the disappear timer has counted down below 1500.
            TestGame.Tick(100);
            var disappears = tangle.TryGetComp<HediffComp_Disappears>();
            Assert.True(disappears.ticksToDisappear < 1500);

            Throw("Tangle yarn grenade");

            // The second hit returns the same hediff instance and adds no other. Its timer goes
            // back to the top of its range.
            Assert.Same(tangle, Get(human, "SAGP_Hediff_TangleYarn"));
            Assert.Single(human.health.hediffSet.hediffs);
            Assert.Equal(disappears.Props.disappearsAfterTicks.max, disappears.ticksToDisappear);
        }
    }
}
