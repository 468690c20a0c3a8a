/*
 * Lets a pawn own and fire one verb, built from the first entry of the comp properties' verbs
 * list, apart from any weapon it carries. Initialize builds that verb through InitVerb. CompTick
 * advances both the VerbTracker and the verb while the parent is spawned and not suspended.
 * Grenade_Fire asks the verb to start a cast on a target. The comp acts as the IVerbOwner for both
 * the tracker and the verb, and its pawn property casts the parent to Pawn.
 */
using RimWorld;
using System;
using System.Collections.Generic;
using UnityEngine;
using Verse;

namespace SafetyAnimalGrenadePack
{
    [StaticConstructorOnStartup]
    public class SAGP_Comp_AntiScaria : ThingComp, IVerbOwner
    {
        protected Debug m_debug => Debug.GetInstance();
        public SAGP_CompProperties_AntiScaria Props => (SAGP_CompProperties_AntiScaria)this.props;
        public string commandLabel => this.Props.commandLabel;
        public string commandDesk => this.Props.commandDesk;
        public string commandIconPath => this.Props.commandIconPath;
        public float range => this.Props.range;

        /// <summary>
        /// Direct cast: if the parent is not a Pawn, this throws, and so does every verb setup that
        /// reads it.
        /// </summary>
        public Pawn pawn => (Pawn)this.parent;

        private Verb verbBurst;
        public VerbTracker verbTracker;

        public Verb VerbBurst => this.verbBurst;

        public VerbTracker VerbTracker => this.verbTracker;

        public List<VerbProperties> VerbProperties => this.Props.verbs;

        public List<Tool> Tools => this.Props.tools;

        public int maxBullets = 3;

        Thing IVerbOwner.ConstantCaster => this.pawn;

        ImplementOwnerTypeDef IVerbOwner.ImplementOwnerTypeDef => ImplementOwnerTypeDefOf.Weapon;

        public SAGP_Comp_AntiScaria()
        {
            // The tracker is built in the constructor so it exists before Initialize runs.
            // PostExposeData rebuilds it only if it is still null after loading.
            this.verbTracker = new VerbTracker(this);
        }

        public override void Initialize(CompProperties props)
        {
            base.Initialize(props);
            // Props.verbs must hold at least one entry. Only the first is used, with no tool or
            // maneuver.
            this.verbBurst = this.InitVerb(this.Props.verbs[0], null, null);
        }

        private Verb InitVerb(VerbProperties properties, Tool tool, ManeuverDef maneuver)
        {
            string loadID = this.CalculateUniqueLoadID(this.pawn);
            // The verb type comes from the def's verbClass, so that class must derive from Verb
            // and have a public parameterless constructor.
            Verb verb = (Verb)Activator.CreateInstance(properties.verbClass);
            verb.loadID = loadID;
            verb.verbProps = properties;
            verb.verbTracker = this.VerbTracker;
            verb.tool = tool;
            verb.maneuver = maneuver;
            verb.caster = this.pawn;
            verb.castCompleteCallback = () =>
            {
            };
            return verb;
        }

        /// <summary>
        /// Appends "_eject" to the owner ID. For example, an owner ID of "X_2" gives the verb the
        /// loadID "X_2_eject".
        /// </summary>
        public string CalculateUniqueLoadID(IVerbOwner owner) => $"{owner.UniqueVerbOwnerID()}_eject";

        string IVerbOwner.UniqueVerbOwnerID()
        {
            // Joins the parent's load ID with this comp's index in AllComps. For example, load ID
            // X at index 2 gives "X_2", so two comps on one thing get different IDs.
            return string.Concat(this.parent.GetUniqueLoadID(), "_", this.parent.AllComps.IndexOf(this));
        }

        bool IVerbOwner.VerbsStillUsableBy(Pawn p)
        {
            // Any pawn is allowed to keep using these verbs.
            return true;
        }

        public override void CompTick()
        {
            base.CompTick();
            if (!this.parent.Suspended && this.parent.Spawned)
            {
                this.verbTracker.VerbsTick();
                // verbBurst is created by InitVerb and not taken from the tracker's own list, so
                // it needs this separate tick to advance its warmup and later burst shots.
                this.verbBurst.VerbTick();
            }
        }

        public override void PostExposeData()
        {
            base.PostExposeData();
            if (Scribe.mode != LoadSaveMode.PostLoadInit || this.verbTracker != null)
            {
                return;
            }

            this.verbTracker = new VerbTracker(this);
        }

        public bool Grenade_Fire(LocalTargetInfo target)
        {
            // Returns whether the cast started. surpriseAttack is false and canHitNonTargetPawns
            // is true.
            return this.verbBurst.TryStartCastOn(target, false, true);
        }
    }
}
