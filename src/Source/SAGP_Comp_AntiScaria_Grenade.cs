/*
 * Holds a per-item grenade count for the AntiScaria grenade. The count starts full when the item
 * is made, is saved under its own key, and is reset to maxBullets by the recharge job.
 */
using UnityEngine;
using Verse;          // RimWorld のエントリポイント用アセンブリ

namespace SafetyAnimalGrenadePack {
    public class SAGP_CompProperties_AntiScaria_Grenade : CompProperties {
        /// <summary>
        /// Default capacity of 3; a def can override it.
        /// </summary>
        public int maxBullets = 3;

        public SAGP_CompProperties_AntiScaria_Grenade() {
            this.compClass = typeof(SAGP_Comp_AntiScaria_Grenade);
        }
    }

    [StaticConstructorOnStartup]
    public class SAGP_Comp_AntiScaria_Grenade : ThingComp {
        // CompProperties を取得
        public SAGP_CompProperties_AntiScaria_Grenade Props {
            get { return (SAGP_CompProperties_AntiScaria_Grenade)this.props; }
        }

        public int curBullets = 0;
        public int maxBullets {
            get {
                return this.Props.maxBullets;
            }
        }

        public override void PostPostMake() {
            base.PostPostMake();
            // Runs only when a new item is created, so fresh items start with a full load.
            this.curBullets = this.maxBullets;
        }

        public override void PostExposeData() {
            base.PostExposeData();

            // curBullets の保存
            Scribe_Values.Look(ref this.curBullets, "curASBullets", this.maxBullets);
        }
    }
}
