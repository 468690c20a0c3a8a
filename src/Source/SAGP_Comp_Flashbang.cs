/*
 * Gives a pawn one castable verb built from the flashbang def settings and lets callers start it
 * on a target. The constructor creates the VerbTracker, Initialize has InitVerb build verbBurst
 * with the pawn as caster, CompTick advances both, and Grenade_Fire starts a cast. On loading,
 * only a missing tracker is restored.
 */
using RimWorld;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UnityEngine;
using Verse;
using Verse.AI.Group;
using HarmonyLib;
using Verse.Sound;
using Verse.AI;

namespace SafetyAnimalGrenadePack
{
    /// <summary>
    /// Must sit on a Pawn, because pawn casts parent to Pawn, and that cast throws for any other
    /// thing.
    /// </summary>
    [StaticConstructorOnStartup]
    public class SAGP_Comp_Flashbang : ThingComp, IVerbOwner
    {
        //基础组件-创造能力、通用属性

        #region   通用

        protected Debug m_debug => Debug.GetInstance();   //简易DEBUG调试方法

        new public SAGP_CompProperties_Flashbang Props => (SAGP_CompProperties_Flashbang)props;

        public string commandLabel => Props.commandLabel;

        public string commandDesk => Props.commandDesk;

        public string commandIconPath => Props.commandIconPath;

        public float range => Props.range;

        #endregion

        #region  射击

        private Verb verbBurst;  //射击能力
        public VerbTracker verbTracker; //发射器

        public Pawn pawn => (Pawn)parent;  //获取当前组件的所有者对应的Pawn

        public Verb VerbBurst => verbBurst;

        public VerbTracker VerbTracker => verbTracker;

        public List<VerbProperties> VerbProperties => Props.verbs;


        public List<Tool> Tools => Props.tools;

        Thing IVerbOwner.ConstantCaster
        {
            get
            {
                return pawn;
            }
        }

        ImplementOwnerTypeDef IVerbOwner.ImplementOwnerTypeDef
        {
            get
            {
                return ImplementOwnerTypeDefOf.Weapon;
            }
        }

        public int maxBullets = 3; //最大弹药量
        #endregion

        //构造函数
        public SAGP_Comp_Flashbang()
        {
            // Made first so InitVerb can link the new verb to an existing tracker.
            this.verbTracker = new VerbTracker(this);  //实例化射击能力
        }

        //初始化
        public override void Initialize(CompProperties props)
        {
            // Props must be set before Props.verbs is read; a null or empty verbs list throws, and
            // verbBurst uses only the first entry.
            base.Initialize(props);
            //实例化射击能力、使用方法和方式
            this.verbBurst = this.InitVerb(this.Props.verbs[0], null, null);
        }
        ///通用方法、工具
        //定义射击能力/使用方法
        private Verb InitVerb(VerbProperties properties, Tool tool, ManeuverDef maneuver)
        {
            // The ID comes from the pawn as verb owner, not from this comp: a pawn ID of X gives
            // X_eject.
            string loadID = this.CalculateUniqueLoadID(this.pawn);
            //根据能力定位射击方式
            Verb verb = (Verb)Activator.CreateInstance(properties.verbClass);
            //初始化射击方式
            verb.loadID = loadID;
            verb.verbProps = properties;
            verb.verbTracker = this.VerbTracker;
            verb.tool = tool;
            verb.maneuver = maneuver;
            //获取当前射击方式的所有者
            verb.caster = this.pawn;
            verb.castCompleteCallback = delegate
            {
                if (verb.CasterIsPawn)
                {
                    _ = verb.CasterPawn;
                }
            };
            return verb;
        }

        //确定射击关联信息
        public string CalculateUniqueLoadID(IVerbOwner owner)
        {
            return $"{owner.UniqueVerbOwnerID()}_eject";
        }

        #region  射击方法
        //基础射击能力
        //每帧调用，确保射击方式在施放中
        public override void CompTick()
        {
            base.CompTick();
            // Runs only while spawned and not suspended; verbBurst gets its own tick because
            // InitVerb does not add it to the tracker.
            if (!parent.Suspended && parent.Spawned)
            {
                this.verbTracker.VerbsTick();
                this.verbBurst.VerbTick();
            }
        }

        //数据记录
        public override void PostExposeData()
        {
            base.PostExposeData();
            // No verb data is saved here; after loading, the tracker is rebuilt only when null,
            // and verbBurst stays as Initialize made it.
            if (Scribe.mode == LoadSaveMode.PostLoadInit && this.verbTracker == null)
            {
                this.verbTracker = new VerbTracker(this);
            }
        }

        //施放功能
        public bool Grenade_Fire(LocalTargetInfo target)
        {
            // Passes on whether the cast began; this method checks neither range nor ammunition.
            return verbBurst.TryStartCastOn(target, false, true);
        }
        #endregion

        #region 继承来的必须实现的接口【！！！建议尽量不动这些接口/方法！！！】
        //基础能力判定
        string IVerbOwner.UniqueVerbOwnerID()
        {
            // Parent load ID plus this comp's AllComps index: ID P at index 3 gives P_3; a comp
            // absent from the list gets -1.
            return parent.GetUniqueLoadID() + "_" + parent.AllComps.IndexOf(this);
        }

        bool IVerbOwner.VerbsStillUsableBy(Pawn p)
        {
            return true;
        }
    }
    #endregion
}
