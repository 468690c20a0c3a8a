/*
 * Def settings for SAGP_Comp_TangleYarn, which the constructor names as compClass so the engine
 * builds that comp and hands it these values.
 */
using System.Collections.Generic;
using RimWorld;
using Verse;

namespace  SafetyAnimalGrenadePack
{
    public class SAGP_CompProperties_TangleYarn : CompProperties
    {
        /// <summary>
        /// Must hold at least one entry: the comp builds verbBurst from verbs[0].
        /// </summary>
        public List<VerbProperties> verbs;  //射击方式
        public List<Tool> tools;   //射击使用的武器

        //射击方式
        public string commandName = "";   //命令名称
        public string commandLabel = "";   //命令标签
        public string commandDesk = "";  //命令描述
        public string commandIconPath = ""; //命令图标路径


        public float range = 20f;   //射击范围


        //构造函数
        public SAGP_CompProperties_TangleYarn()
        {
            //给定插入类型
            compClass = typeof(SAGP_Comp_TangleYarn);
        }
    }
}
