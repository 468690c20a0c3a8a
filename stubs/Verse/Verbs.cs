// Stand-in for RimWorld (not the game's code): verb owners, verbs and the projectile launch.
using System;
using System.Collections.Generic;
using System.Linq;
using RimWorld;

namespace Verse
{
    public interface IVerbOwner
    {
        VerbTracker VerbTracker { get; }

        List<VerbProperties> VerbProperties { get; }

        List<Tool> Tools { get; }

        ImplementOwnerTypeDef ImplementOwnerTypeDef { get; }

        Thing ConstantCaster { get; }

        string UniqueVerbOwnerID();

        bool VerbsStillUsableBy(Pawn p);
    }

    public class VerbTracker
    {
        public IVerbOwner directOwner;

        public VerbTracker(IVerbOwner directOwner)
        {
            this.directOwner = directOwner;
        }

        // The tracker holds no verbs of its own here: the mod's comps tick theirs.
        public void VerbsTick()
        {
        }
    }

    public abstract class Verb
    {
        public string loadID;

        public VerbProperties verbProps;

        public VerbTracker verbTracker;

        public Tool tool;

        public ManeuverDef maneuver;

        public Thing caster;

        public Action castCompleteCallback;

        protected LocalTargetInfo currentTarget;

        private bool shotPending;

        public bool CasterIsPawn => caster is Pawn;

        public Pawn CasterPawn => caster as Pawn;

        // Takes the shot, cast on the next VerbTick; false where the caster isn't spawned or a shot is pending.
        public bool TryStartCastOn(LocalTargetInfo castTarg, bool surpriseAttack = false, bool canHitNonTargetPawns = true)
        {
            if (caster == null || !caster.Spawned || shotPending)
            {
                return false;
            }
            currentTarget = castTarg;
            shotPending = true;
            return true;
        }

        public void VerbTick()
        {
            if (shotPending)
            {
                shotPending = false;
                TryCastShot();
                castCompleteCallback?.Invoke();
            }
        }

        protected abstract bool TryCastShot();
    }

    // Explodes the projectile at the target cell: each spawned thing within its radius takes its damage.
    public class Verb_LaunchProjectile : Verb
    {
        protected override bool TryCastShot()
        {
            ProjectileProperties projectile = verbProps.defaultProjectile.projectile;
            IntVec3 center = currentTarget.Cell;
            foreach (Thing thing in caster.Map.spawnedThings.ToList())
            {
                if ((thing.Position - center).LengthHorizontal <= projectile.explosionRadius)
                {
                    thing.TakeDamage(new DamageInfo(projectile.damageDef, projectile.damageAmountBase, instigator: caster));
                }
            }
            return true;
        }
    }
}
