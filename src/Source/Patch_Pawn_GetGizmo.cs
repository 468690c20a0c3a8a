/*
 * Adds grenade commands to the gizmo bar of player-faction humanlike pawns that wear apparel
 * carrying one of seven grenade comps. Each worn item is checked for each grenade kind; the
 * apparel comp holds the ammunition count, while the matching comp on the pawn supplies label,
 * description, icon path, range and the Grenade_Fire call. A drafted pawn gets a targeted command
 * that fires at a chosen cell and spends one round on success; an undrafted pawn gets a command
 * with the same label and counts whose click does nothing. When any grenade comp is found, one
 * reload command is appended that orders the recharge job on the pawn itself.
 */
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using RimWorld;
using UnityEngine;
using Verse;
using Verse.AI;

namespace SafetyAnimalGrenadePack;

[HarmonyPatch(typeof(Pawn))]
[HarmonyPatch("GetGizmos")]
internal class Patch_Pawn_GetGizmo
{
	/// <summary>
	/// Harmony postfix on Pawn.GetGizmos: runs after the game has built the pawn's gizmos and, on
	/// the full path, replaces __result with a list holding the original gizmos plus the grenade
	/// commands. A null result is left untouched.
	/// </summary>
	private static void Postfix(ref IEnumerable<Gizmo> __result, Pawn __instance)
	{
		if (__result == null)
		{
			return;
		}
		// The original gizmos are copied into a list so commands can be appended; each early
		// return below skips the final assignment and leaves __result as it was.
		List<Gizmo> list = __result.ToList();
		// Only humanlike pawns of the player's faction get grenade commands; a pawn with no
		// faction stops here too.
		if (__instance.Faction == null || __instance.Faction != Faction.OfPlayer || !__instance.RaceProps.Humanlike)
		{
			return;
		}
		// Prefilter on the def name: a pawn wearing nothing whose defName contains "SAGP_" is
		// skipped before any comp lookups.
		if (!__instance.apparel.WornApparel.Any((Apparel apparel) => apparel.def.defName.IndexOf("SAGP_") >= 0))
		{
			return;
		}
		// Set by any grenade branch below; it decides whether the single reload command is added
		// after the loop.
		bool hasGrenade = false;
		// Each worn item is tested for all seven grenade comp kinds in a fixed order and is not
		// limited to one. An item with two kinds yields two commands, and two items with the same
		// kind yield two commands that share the one pawn comp for range and firing.
		foreach (Apparel item in __instance.apparel.WornApparel)
		{
			// The apparel comp holds curBullets and maxBullets; the pawn comp fetched next holds
			// the command text, icon path, range and firing logic.
			SAGP_Comp_AntiScaria_Grenade comp_ASGrenade = item.GetComp<SAGP_Comp_AntiScaria_Grenade>();
			if (comp_ASGrenade != null)
			{
				hasGrenade = true;
				SAGP_Comp_AntiScaria comp_AS = __instance.GetComp<SAGP_Comp_AntiScaria>();
				// The label is the pawn comp's command label, a newline, then the ammo count; with
				// commandLabel "L", curBullets 2 and maxBullets 5 it reads "L\n2/5". The
				// description is built the same way from commandDesk.
				string asLabel = $"{comp_AS.commandLabel}\n{comp_ASGrenade.curBullets}/{comp_ASGrenade.maxBullets}";
				string asDesc = $"{comp_AS.commandDesk}\n{comp_ASGrenade.curBullets}/{comp_ASGrenade.maxBullets}";
				// Drafted state picks the command type: a targetable command while drafted, an
				// inert placeholder otherwise.
				if (__instance.Drafted)
				{
					// Targeting accepts only map cells, not pawns, buildings or items. The
					// validator requires a distance strictly below range plus line of sight from
					// the pawn's cell: with range 20, an offset of (12,16) has length 20 and is
					// refused, while (12,15), about 19.2, is accepted.
					SAGP_Command_Target asCommand = new SAGP_Command_Target
					{
						defaultLabel = asLabel,
						defaultDesc = asDesc,
						icon = ContentFinder<Texture2D>.Get(comp_AS.commandIconPath),
						hotKey = KeyBindingDefOf.Misc8,
						targetingParams = new TargetingParameters
						{
							canTargetPawns = false,
							canTargetBuildings = false,
							canTargetItems = false,
							canTargetLocations = true,
							mapObjectTargetsMustBeAutoAttackable = false,
							validator = (TargetInfo targ) => (targ.Cell - __instance.Position).LengthHorizontal < comp_AS.range && GenSight.LineOfSight(__instance.Position, targ.Cell, __instance.Map)
						}
					};
					// Runs once a cell is chosen. Checks go in order: empty ammo shows a message,
					// then a target farther than range shows a message, otherwise Grenade_Fire is
					// called. One round is spent only when Grenade_Fire returns true, so with
					// curBullets 1 a successful throw leaves 0 and the next attempt only shows the
					// no-ammo message.
					asCommand.action = delegate(LocalTargetInfo target)
					{
						// Distance is measured again from the pawn's position at the moment the
						// target is confirmed.
						float lengthHorizontal = (__instance.Position - target.Cell).LengthHorizontal;
						if (comp_ASGrenade.curBullets <= 0)
						{
							Messages.Message("SAGP_noBullets".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
						}
						else if (lengthHorizontal > comp_AS.range)
						{
							Messages.Message("SAGP_OutOfRange".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
						}
						else if (comp_AS.Grenade_Fire(target))
						{
							comp_ASGrenade.curBullets--;
						}
					};
					list.Add(asCommand);
				}
				else
				{
					// The undrafted command keeps the same label and counts but uses a fixed icon
					// path and an empty action, so clicking it has no effect.
					Command_Action asDisabledCommand = new Command_Action
					{
						defaultLabel = asLabel,
						defaultDesc = asDesc,
						icon = ContentFinder<Texture2D>.Get("Icon/Command/Disable_Grenade"),
						action = delegate
						{
						}
					};
					list.Add(asDisabledCommand);
				}
			}
			// Hypnotic grenades follow the same build, using the pawn's SAGP_Comp_Hypnotic for
			// text, range and firing.
			SAGP_Comp_Hypnotic_Grenade comp_HyGrenade = item.GetComp<SAGP_Comp_Hypnotic_Grenade>();
			if (comp_HyGrenade != null)
			{
				hasGrenade = true;
				SAGP_Comp_Hypnotic comp_Hy = __instance.GetComp<SAGP_Comp_Hypnotic>();
				string hyLabel = $"{comp_Hy.commandLabel}\n{comp_HyGrenade.curBullets}/{comp_HyGrenade.maxBullets}";
				string hyDesc = $"{comp_Hy.commandDesk}\n{comp_HyGrenade.curBullets}/{comp_HyGrenade.maxBullets}";
				if (__instance.Drafted)
				{
					SAGP_Command_Target hyCommand = new SAGP_Command_Target
					{
						defaultLabel = hyLabel,
						defaultDesc = hyDesc,
						icon = ContentFinder<Texture2D>.Get(comp_Hy.commandIconPath),
						hotKey = KeyBindingDefOf.Misc8,
						targetingParams = new TargetingParameters
						{
							canTargetPawns = false,
							canTargetBuildings = false,
							canTargetItems = false,
							canTargetLocations = true,
							mapObjectTargetsMustBeAutoAttackable = false,
							validator = (TargetInfo targ) => (targ.Cell - __instance.Position).LengthHorizontal < comp_Hy.range && GenSight.LineOfSight(__instance.Position, targ.Cell, __instance.Map)
						}
					};
					// Same check order as the first grenade kind: ammo, then range, then a round
					// spent only if Grenade_Fire succeeds.
					hyCommand.action = delegate(LocalTargetInfo target)
					{
						float lengthHorizontal = (__instance.Position - target.Cell).LengthHorizontal;
						if (comp_HyGrenade.curBullets <= 0)
						{
							Messages.Message("SAGP_noBullets".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
						}
						else if (lengthHorizontal > comp_Hy.range)
						{
							Messages.Message("SAGP_OutOfRange".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
						}
						else if (comp_Hy.Grenade_Fire(target))
						{
							comp_HyGrenade.curBullets--;
						}
					};
					list.Add(hyCommand);
				}
				else
				{
					Command_Action hyDisabledCommand = new Command_Action
					{
						defaultLabel = hyLabel,
						defaultDesc = hyDesc,
						icon = ContentFinder<Texture2D>.Get("Icon/Command/Disable_Grenade"),
						action = delegate
						{
						}
					};
					list.Add(hyDisabledCommand);
				}
			}
			// Acoustic grenades follow the same build, using the pawn's SAGP_Comp_Acoustic.
			SAGP_Comp_Acoustic_Grenade comp_AcGrenade = item.GetComp<SAGP_Comp_Acoustic_Grenade>();
			if (comp_AcGrenade != null)
			{
				hasGrenade = true;
				SAGP_Comp_Acoustic comp_Ac = __instance.GetComp<SAGP_Comp_Acoustic>();
				string acLabel = $"{comp_Ac.commandLabel}\n{comp_AcGrenade.curBullets}/{comp_AcGrenade.maxBullets}";
				string acDesc = $"{comp_Ac.commandDesk}\n{comp_AcGrenade.curBullets}/{comp_AcGrenade.maxBullets}";
				if (__instance.Drafted)
				{
					SAGP_Command_Target acCommand = new SAGP_Command_Target
					{
						defaultLabel = acLabel,
						defaultDesc = acDesc,
						icon = ContentFinder<Texture2D>.Get(comp_Ac.commandIconPath),
						hotKey = KeyBindingDefOf.Misc8,
						targetingParams = new TargetingParameters
						{
							canTargetPawns = false,
							canTargetBuildings = false,
							canTargetItems = false,
							canTargetLocations = true,
							mapObjectTargetsMustBeAutoAttackable = false,
							validator = (TargetInfo targ) => (targ.Cell - __instance.Position).LengthHorizontal < comp_Ac.range && GenSight.LineOfSight(__instance.Position, targ.Cell, __instance.Map)
						}
					};
					acCommand.action = delegate(LocalTargetInfo target)
					{
						float lengthHorizontal = (__instance.Position - target.Cell).LengthHorizontal;
						if (comp_AcGrenade.curBullets <= 0)
						{
							Messages.Message("SAGP_noBullets".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
						}
						else if (lengthHorizontal > comp_Ac.range)
						{
							Messages.Message("SAGP_OutOfRange".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
						}
						else if (comp_Ac.Grenade_Fire(target))
						{
							comp_AcGrenade.curBullets--;
						}
					};
					list.Add(acCommand);
				}
				else
				{
					Command_Action acDisabledCommand = new Command_Action
					{
						defaultLabel = acLabel,
						defaultDesc = acDesc,
						icon = ContentFinder<Texture2D>.Get("Icon/Command/Disable_Grenade"),
						action = delegate
						{
						}
					};
					list.Add(acDisabledCommand);
				}
			}
			// Flashbang grenades follow the same build, using the pawn's SAGP_Comp_Flashbang.
			SAGP_Comp_Flashbang_Grenade comp_FbGrenade = item.GetComp<SAGP_Comp_Flashbang_Grenade>();
			if (comp_FbGrenade != null)
			{
				hasGrenade = true;
				SAGP_Comp_Flashbang comp_Fb = __instance.GetComp<SAGP_Comp_Flashbang>();
				string fbLabel = $"{comp_Fb.commandLabel}\n{comp_FbGrenade.curBullets}/{comp_FbGrenade.maxBullets}";
				string fbDesc = $"{comp_Fb.commandDesk}\n{comp_FbGrenade.curBullets}/{comp_FbGrenade.maxBullets}";
				if (__instance.Drafted)
				{
					SAGP_Command_Target fbCommand = new SAGP_Command_Target
					{
						defaultLabel = fbLabel,
						defaultDesc = fbDesc,
						icon = ContentFinder<Texture2D>.Get(comp_Fb.commandIconPath),
						hotKey = KeyBindingDefOf.Misc8,
						targetingParams = new TargetingParameters
						{
							canTargetPawns = false,
							canTargetBuildings = false,
							canTargetItems = false,
							canTargetLocations = true,
							mapObjectTargetsMustBeAutoAttackable = false,
							validator = (TargetInfo targ) => (targ.Cell - __instance.Position).LengthHorizontal < comp_Fb.range && GenSight.LineOfSight(__instance.Position, targ.Cell, __instance.Map)
						}
					};
					fbCommand.action = delegate(LocalTargetInfo target)
					{
						float lengthHorizontal = (__instance.Position - target.Cell).LengthHorizontal;
						if (comp_FbGrenade.curBullets <= 0)
						{
							Messages.Message("SAGP_noBullets".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
						}
						else if (lengthHorizontal > comp_Fb.range)
						{
							Messages.Message("SAGP_OutOfRange".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
						}
						else if (comp_Fb.Grenade_Fire(target))
						{
							comp_FbGrenade.curBullets--;
						}
					};
					list.Add(fbCommand);
				}
				else
				{
					Command_Action fbDisabledCommand = new Command_Action
					{
						defaultLabel = fbLabel,
						defaultDesc = fbDesc,
						icon = ContentFinder<Texture2D>.Get("Icon/Command/Disable_Grenade"),
						action = delegate
						{
						}
					};
					list.Add(fbDisabledCommand);
				}
			}
			// Tangle-yarn grenades follow the same build, using the pawn's SAGP_Comp_TangleYarn.
			SAGP_Comp_TangleYarn_Grenade comp_TYGrenade = item.GetComp<SAGP_Comp_TangleYarn_Grenade>();
			if (comp_TYGrenade != null)
			{
				hasGrenade = true;
				SAGP_Comp_TangleYarn comp_TY = __instance.GetComp<SAGP_Comp_TangleYarn>();
				string tyLabel = $"{comp_TY.commandLabel}\n{comp_TYGrenade.curBullets}/{comp_TYGrenade.maxBullets}";
				string tyDesc = $"{comp_TY.commandDesk}\n{comp_TYGrenade.curBullets}/{comp_TYGrenade.maxBullets}";
				if (__instance.Drafted)
				{
					SAGP_Command_Target tyCommand = new SAGP_Command_Target
					{
						defaultLabel = tyLabel,
						defaultDesc = tyDesc,
						icon = ContentFinder<Texture2D>.Get(comp_TY.commandIconPath),
						hotKey = KeyBindingDefOf.Misc8,
						targetingParams = new TargetingParameters
						{
							canTargetPawns = false,
							canTargetBuildings = false,
							canTargetItems = false,
							canTargetLocations = true,
							mapObjectTargetsMustBeAutoAttackable = false,
							validator = (TargetInfo targ) => (targ.Cell - __instance.Position).LengthHorizontal < comp_TY.range && GenSight.LineOfSight(__instance.Position, targ.Cell, __instance.Map)
						}
					};
					tyCommand.action = delegate(LocalTargetInfo target)
					{
						float lengthHorizontal = (__instance.Position - target.Cell).LengthHorizontal;
						if (comp_TYGrenade.curBullets <= 0)
						{
							Messages.Message("SAGP_noBullets".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
						}
						else if (lengthHorizontal > comp_TY.range)
						{
							Messages.Message("SAGP_OutOfRange".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
						}
						else if (comp_TY.Grenade_Fire(target))
						{
							comp_TYGrenade.curBullets--;
						}
					};
					list.Add(tyCommand);
				}
				else
				{
					Command_Action tyDisabledCommand = new Command_Action
					{
						defaultLabel = tyLabel,
						defaultDesc = tyDesc,
						icon = ContentFinder<Texture2D>.Get("Icon/Command/Disable_Grenade"),
						action = delegate
						{
						}
					};
					list.Add(tyDisabledCommand);
				}
			}
			// Manure grenades follow the same build, using the pawn's SAGP_Comp_Manure.
			SAGP_Comp_Manure_Grenade comp_MaGrenade = item.GetComp<SAGP_Comp_Manure_Grenade>();
			if (comp_MaGrenade != null)
			{
				// hasGrenade is set before the pawn comp is checked, so a pawn without
				// SAGP_Comp_Manure gets no manure command but is still offered the reload command.
				hasGrenade = true;
				SAGP_Comp_Manure comp_Ma = __instance.GetComp<SAGP_Comp_Manure>();
				// This branch alone checks the pawn comp for null before reading it.
				if (comp_Ma != null)
				{
					string maLabel = $"{comp_Ma.commandLabel}\n{comp_MaGrenade.curBullets}/{comp_MaGrenade.maxBullets}";
					string maDesc = $"{comp_Ma.commandDesk}\n{comp_MaGrenade.curBullets}/{comp_MaGrenade.maxBullets}";
					if (__instance.Drafted)
					{
						SAGP_Command_Target maCommand = new SAGP_Command_Target
						{
							defaultLabel = maLabel,
							defaultDesc = maDesc,
							icon = ContentFinder<Texture2D>.Get(comp_Ma.commandIconPath),
							hotKey = KeyBindingDefOf.Misc8,
							targetingParams = new TargetingParameters
							{
								canTargetPawns = false,
								canTargetBuildings = false,
								canTargetItems = false,
								canTargetLocations = true,
								mapObjectTargetsMustBeAutoAttackable = false,
								validator = (TargetInfo targ) => (targ.Cell - __instance.Position).LengthHorizontal < comp_Ma.range && GenSight.LineOfSight(__instance.Position, targ.Cell, __instance.Map)
							}
						};
						maCommand.action = delegate(LocalTargetInfo target)
						{
							float lengthHorizontal = (__instance.Position - target.Cell).LengthHorizontal;
							if (comp_MaGrenade.curBullets <= 0)
							{
								Messages.Message("SAGP_noBullets".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
							}
							else if (lengthHorizontal > comp_Ma.range)
							{
								Messages.Message("SAGP_OutOfRange".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
							}
							else if (comp_Ma.Grenade_Fire(target))
							{
								comp_MaGrenade.curBullets--;
							}
						};
						list.Add(maCommand);
					}
					else
					{
						Command_Action maDisabledCommand = new Command_Action
						{
							defaultLabel = maLabel,
							defaultDesc = maDesc,
							icon = ContentFinder<Texture2D>.Get("Icon/Command/Disable_Grenade"),
							action = delegate
							{
							}
						};
						list.Add(maDisabledCommand);
					}
				}
			}
			// Blue-screen grenades follow the same build, using the pawn's SAGP_Comp_BlueScreen.
			SAGP_Comp_BlueScreen_Grenade comp_BSGrenade = item.GetComp<SAGP_Comp_BlueScreen_Grenade>();
			if (comp_BSGrenade != null)
			{
				hasGrenade = true;
				SAGP_Comp_BlueScreen comp_BS = __instance.GetComp<SAGP_Comp_BlueScreen>();
				string bsLabel = $"{comp_BS.commandLabel}\n{comp_BSGrenade.curBullets}/{comp_BSGrenade.maxBullets}";
				string bsDesc = $"{comp_BS.commandDesk}\n{comp_BSGrenade.curBullets}/{comp_BSGrenade.maxBullets}";
				if (__instance.Drafted)
				{
					SAGP_Command_Target bsCommand = new SAGP_Command_Target
					{
						defaultLabel = bsLabel,
						defaultDesc = bsDesc,
						icon = ContentFinder<Texture2D>.Get(comp_BS.commandIconPath),
						hotKey = KeyBindingDefOf.Misc8,
						targetingParams = new TargetingParameters
						{
							canTargetPawns = false,
							canTargetBuildings = false,
							canTargetItems = false,
							canTargetLocations = true,
							mapObjectTargetsMustBeAutoAttackable = false,
							validator = (TargetInfo targ) => (targ.Cell - __instance.Position).LengthHorizontal < comp_BS.range && GenSight.LineOfSight(__instance.Position, targ.Cell, __instance.Map)
						}
					};
					bsCommand.action = delegate(LocalTargetInfo target)
					{
						float lengthHorizontal = (__instance.Position - target.Cell).LengthHorizontal;
						if (comp_BSGrenade.curBullets <= 0)
						{
							Messages.Message("SAGP_noBullets".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
						}
						else if (lengthHorizontal > comp_BS.range)
						{
							Messages.Message("SAGP_OutOfRange".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
						}
						else if (comp_BS.Grenade_Fire(target))
						{
							comp_BSGrenade.curBullets--;
						}
					};
					list.Add(bsCommand);
				}
				else
				{
					Command_Action bsDisabledCommand = new Command_Action
					{
						defaultLabel = bsLabel,
						defaultDesc = bsDesc,
						icon = ContentFinder<Texture2D>.Get("Icon/Command/Disable_Grenade"),
						action = delegate
						{
						}
					};
					list.Add(bsDisabledCommand);
				}
			}
			// Fragment grenades are the last kind checked, so skipping to the next item when the
			// comp is absent matches falling through the other branches.
			SAGP_Comp_Fragment_Grenade comp_FmGrenade = item.GetComp<SAGP_Comp_Fragment_Grenade>();
			if (comp_FmGrenade == null)
			{
				continue;
			}
			hasGrenade = true;
			// Same build as the other kinds, using the pawn's SAGP_Comp_Fragment.
			SAGP_Comp_Fragment comp_Fm = __instance.GetComp<SAGP_Comp_Fragment>();
			string fmLabel = $"{comp_Fm.commandLabel}\n{comp_FmGrenade.curBullets}/{comp_FmGrenade.maxBullets}";
			string fmDesc = $"{comp_Fm.commandDesk}\n{comp_FmGrenade.curBullets}/{comp_FmGrenade.maxBullets}";
			if (__instance.Drafted)
			{
				SAGP_Command_Target fmCommand = new SAGP_Command_Target
				{
					defaultLabel = fmLabel,
					defaultDesc = fmDesc,
					icon = ContentFinder<Texture2D>.Get(comp_Fm.commandIconPath),
					hotKey = KeyBindingDefOf.Misc8,
					targetingParams = new TargetingParameters
					{
						canTargetPawns = false,
						canTargetBuildings = false,
						canTargetItems = false,
						canTargetLocations = true,
						mapObjectTargetsMustBeAutoAttackable = false,
						validator = (TargetInfo targ) => (targ.Cell - __instance.Position).LengthHorizontal < comp_Fm.range && GenSight.LineOfSight(__instance.Position, targ.Cell, __instance.Map)
					}
				};
				fmCommand.action = delegate(LocalTargetInfo target)
				{
					float lengthHorizontal = (__instance.Position - target.Cell).LengthHorizontal;
					if (comp_FmGrenade.curBullets <= 0)
					{
						Messages.Message("SAGP_noBullets".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
					}
					else if (lengthHorizontal > comp_Fm.range)
					{
						Messages.Message("SAGP_OutOfRange".Translate(), MessageTypeDefOf.NeutralEvent, historical: false);
					}
					else if (comp_Fm.Grenade_Fire(target))
					{
						comp_FmGrenade.curBullets--;
					}
				};
				list.Add(fmCommand);
			}
			else
			{
				Command_Action fmDisabledCommand = new Command_Action
				{
					defaultLabel = fmLabel,
					defaultDesc = fmDesc,
					icon = ContentFinder<Texture2D>.Get("Icon/Command/Disable_Grenade"),
					action = delegate
					{
					}
				};
				list.Add(fmDisabledCommand);
			}
		}
		// Only one reload command is added, however many grenade comps or items were found.
		if (hasGrenade)
		{
			Command_Action reloadCommand = new Command_Action();
			reloadCommand.defaultLabel = "SAGP_reloadLabel".Translate();
			reloadCommand.defaultDesc = "SAGP_reloadDesc".Translate();
			reloadCommand.icon = ContentFinder<Texture2D>.Get("Icon/Command/Recharge_Grenade");
			// Misc12 is the reload hotkey; every targeted grenade command above shares Misc8.
			reloadCommand.hotKey = KeyBindingDefOf.Misc12;
			reloadCommand.action = delegate
			{
				// The recharge job targets the pawn itself and is given as a player-ordered job.
				Job job = JobMaker.MakeJob(SAGP_DefOf.SAGP_Jobs_RechargeGrenade, __instance);
				__instance.jobs.TryTakeOrderedJob(job);
			};
			list.Add(reloadCommand);
		}
		// Every path that reaches this line replaces the result, including the original gizmos
		// followed by any added commands.
		__result = list;
	}
}
