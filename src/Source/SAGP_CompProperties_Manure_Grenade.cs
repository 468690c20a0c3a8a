/*
 * Def settings that make the engine attach SAGP_Comp_Manure_Grenade to a thing.
 */
using RimWorld;
using Verse;

namespace  SafetyAnimalGrenadePack
{
    //子弹载体
    public class SAGP_CompProperties_Manure_Grenade : CompProperties
    {
        /// <summary>
        /// Full load given to new carriers; def XML may override it.
        /// </summary>
        public int maxBullets = 3;  //最大弹药量

        //构造函数
        public SAGP_CompProperties_Manure_Grenade()
        {
            //给定插入类型
            compClass = typeof(SAGP_Comp_Manure_Grenade);
        }
    }
}
