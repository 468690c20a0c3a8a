/*
 * Refills the ammunition of every grenade comp on the pawn's worn apparel after a wait whose
 * length depends on apparel quality. MakeNewToils first picks the wait in ticks, then yields a
 * wait toil with a progress bar, then a toil that sets curBullets to maxBullets on each of eight
 * grenade comp types it finds. Toils run in order, so the refill happens only if the wait finishes
 * without the job ending. TryMakePreToilReservations reserves nothing and returns true.
 */
using System.Collections.Generic;

namespace SafetyAnimalGrenadePack
{
    using RimWorld;
    using Verse;          // RimWorld のエントリポイント用アセンブリ
    using Verse.AI;
    using Verse.AI.Group;

    public class SAGP_JobDriver_RechargeGrenade : JobDriver {
        protected Debug m_debug => Debug.GetInstance();
        private Pawn recharger => this.pawn;

        // ジョブの開始前に対象の予約を試みる
        public override bool TryMakePreToilReservations(bool errorOnFailed) {
            return true;
        }

        // 新しい toil（キューの列）生成
        protected override IEnumerable<Toil> MakeNewToils() {
            // The default wait, kept when no worn piece with "SAGP_" in its defName has a quality.
            int initTick = 600;

            foreach (Apparel apparel in recharger.apparel.WornApparel)
            {
                // A substring match, so "SAGP_" may appear anywhere in the defName.
                if (apparel.def.defName.IndexOf("SAGP_") >= 0)
                {
                    // Matching pieces without a quality are passed over, and the search continues
                    // with the next piece.
                    if (apparel.TryGetQuality(out QualityCategory qc))
                    {
                        // Better quality gives a shorter wait, from 1000 ticks for Awful down to
                        // 200 for Legendary. For example, a Good piece gives 500 ticks.
                        switch (qc)
                        {
                            case QualityCategory.Awful:
                                initTick = 1000;
                                break;
                            case QualityCategory.Poor:
                                initTick = 800;
                                break;
                            case QualityCategory.Normal:
                                initTick = 600;
                                break;
                            case QualityCategory.Good:
                                initTick = 500;
                                break;
                            case QualityCategory.Excellent:
                                initTick = 400;
                                break;
                            case QualityCategory.Masterwork:
                                initTick = 300;
                                break;
                            case QualityCategory.Legendary:
                                initTick = 200;
                                break;
                        }
                        // Exits the foreach, so only the first matching piece with a quality sets
                        // the wait, even if others are worn.
                        break;
                    }
                }
            }

            // The pawn waits initTick ticks with a progress bar at target A. If the job ends
            // during this toil, the refill toil never runs.
            yield return Toils_General.Wait(initTick, TargetIndex.None).WithProgressBarToilDelay(TargetIndex.A, false, -0.5f);
            // No completion mode is set, so the toil uses the default Instant mode and ends right
            // after its initAction.
            yield return new Toil
            {
                initAction = delegate
                {
                    m_debug.Print("再装填開始");
                    // Each worn piece is checked against all eight comp types, so a piece carrying
                    // several grenade comps has every one refilled.
                    foreach(Apparel apparel in recharger.apparel.WornApparel)
                    {
                        SAGP_Comp_Acoustic_Grenade com_acoustic = apparel.GetComp<SAGP_Comp_Acoustic_Grenade>();
                        if (com_acoustic != null)
                        {
                            // Sets the count to the comp's maxBullets no matter how many remain.
                            // The same reset is repeated below for each other comp type.
                            com_acoustic.curBullets = com_acoustic.maxBullets;
                        }
                        SAGP_Comp_Manure_Grenade com_manure = apparel.GetComp<SAGP_Comp_Manure_Grenade>();
                        if (com_manure != null)
                        {
                            com_manure.curBullets = com_manure.maxBullets;
                        }
                        SAGP_Comp_Flashbang_Grenade com_flashbang = apparel.GetComp<SAGP_Comp_Flashbang_Grenade>();
                        if(com_flashbang != null)
                        {
                            com_flashbang.curBullets = com_flashbang.maxBullets;
                        }
                        SAGP_Comp_AntiScaria_Grenade com_antiScaria = apparel.GetComp<SAGP_Comp_AntiScaria_Grenade>();
                        if(com_antiScaria != null)
                        {
                            com_antiScaria.curBullets = com_antiScaria.maxBullets;
                        }
                        SAGP_Comp_Hypnotic_Grenade com_hypnotic = apparel.GetComp<SAGP_Comp_Hypnotic_Grenade>();
                        if(com_hypnotic != null)
                        {
                            com_hypnotic.curBullets = com_hypnotic.maxBullets;
                        }
                        SAGP_Comp_BlueScreen_Grenade com_blueScreen = apparel.GetComp<SAGP_Comp_BlueScreen_Grenade>();
                        if(com_blueScreen != null)
                        {
                            com_blueScreen.curBullets = com_blueScreen.maxBullets;
                        }
                        SAGP_Comp_TangleYarn_Grenade com_tangleYarn = apparel.GetComp<SAGP_Comp_TangleYarn_Grenade>();
                        if(com_tangleYarn != null)
                        {
                            com_tangleYarn.curBullets = com_tangleYarn.maxBullets;
                        }
                        SAGP_Comp_Fragment_Grenade com_fragment = apparel.GetComp<SAGP_Comp_Fragment_Grenade>();
                        if(com_fragment != null)
                        {
                            com_fragment.curBullets = com_fragment.maxBullets;
                        }
                    }
                }
            };
        }
    }
}
