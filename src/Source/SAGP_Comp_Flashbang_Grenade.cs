/*
 * Tracks the rounds left in a flashbang carrier; new things start full, and the count persists in
 * saves.
 */
using RimWorld;
using Verse;

namespace  SafetyAnimalGrenadePack
{
    [StaticConstructorOnStartup]
    //子弹载体
    public class SAGP_Comp_Flashbang_Grenade : ThingComp
    {
        //子弹信息载体

        #region   通用
        public int curBullets = 0;   //弹药量计数器
        new public SAGP_CompProperties_Flashbang_Grenade Props => (SAGP_CompProperties_Flashbang_Grenade)props;

        public int maxBullets => Props.maxBullets;   //获取定义弹药载体可装载弹药数量
        #endregion

        //设置弹药初始值
        public override void PostPostMake()
        {
            base.PostPostMake();
            curBullets = maxBullets;   //将弹药量计数器设置满量值
        }
       
        //记录数据
        public override void PostExposeData()
        {
            base.PostExposeData();

            // Saving skips a count equal to maxBullets, and loading without the key yields
            // maxBullets, so a full carrier of 3 loads back as 3.
            Scribe_Values.Look<int>(ref curBullets, "curFBBullets", maxBullets, false);  //记录载体中存储的弹药数量
        }

    }
}
