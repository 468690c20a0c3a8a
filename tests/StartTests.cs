/*
 * Checks that starting the game fills SAGP_DefOf with the recharge job def from the def database,
 * bound to its driver class, and adds the mod's postfix to Pawn.GetGizmos.
 */
using HarmonyLib;
using SafetyAnimalGrenadePack;
using Verse;
using Xunit;

namespace SafetyAnimalGrenadePack.Tests
{
    public class StartTests
    {
        [Fact]
        public void LoadFillsTheDefOfAndPatchesGetGizmos()
        {
            TestGame.Start();

            Assert.Same(DefDatabase<JobDef>.GetNamed("SAGP_Jobs_RechargeGrenade"), SAGP_DefOf.SAGP_Jobs_RechargeGrenade);
            Assert.Equal(typeof(SAGP_JobDriver_RechargeGrenade), SAGP_DefOf.SAGP_Jobs_RechargeGrenade.driverClass);
            Patches patches = Harmony.GetPatchInfo(AccessTools.Method(typeof(Pawn), nameof(Pawn.GetGizmos)));
            // The patch is identified both by the Harmony owner ID and by the declaring class's
            // name.
            Assert.Contains(patches.Postfixes, p => p.owner == "SafetyAnimalGrenadePack.HarmonyPatch" && p.PatchMethod.DeclaringType.Name == "Patch_Pawn_GetGizmo");
        }
    }
}
