// Stand-in for RimWorld (not the game's code): the player's commands, saving, sound and Unity's few types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

namespace Verse
{
    public abstract class Gizmo
    {
    }

    public class Command : Gizmo
    {
        public string defaultLabel;

        public string defaultDesc;

        public Texture2D icon;

        public KeyBindingDef hotKey;

        /// <summary>
        /// This does nothing in the stub, whereas RimWorld's Command plays the command's activation
        /// sound.
        /// </summary>
        public virtual void ProcessInput(Event ev)
        {
        }

        public virtual bool InheritInteractionsFrom(Gizmo other)
        {
            return true;
        }
    }

    public class Command_Action : Command
    {
        public Action action;

        public override void ProcessInput(Event ev)
        {
            base.ProcessInput(ev);
            action();
        }
    }

    public enum LoadSaveMode
    {
        Inactive,
        Saving,
        LoadingVars,
        PostLoadInit
    }

    public static class Scribe
    {
        public static LoadSaveMode mode;

        internal static XElement curNode;

        // Saves one thing to XML.
        public static XElement SaveThing(Thing thing)
        {
            curNode = new XElement("thing", new XAttribute("def", thing.def.defName));
            mode = LoadSaveMode.Saving;
            thing.ExposeData();
            mode = LoadSaveMode.Inactive;
            return curNode;
        }

        // Loads saved XML into a newly made thing of the same def.
        public static Thing LoadThing(XElement xml)
        {
            Thing thing = ThingMaker.MakeThing(ThingDef.Named(xml.Attribute("def").Value));
            curNode = xml;
            mode = LoadSaveMode.LoadingVars;
            thing.ExposeData();
            mode = LoadSaveMode.PostLoadInit;
            thing.ExposeData();
            mode = LoadSaveMode.Inactive;
            return thing;
        }
    }

    public static class Scribe_Values
    {
        public static void Look<T>(ref T value, string label, T defaultValue = default, bool forceSave = false)
        {
            if (Scribe.mode == LoadSaveMode.Saving && (forceSave || !EqualityComparer<T>.Default.Equals(value, defaultValue)))
            {
                Scribe.curNode.Add(new XElement(label, Convert.ToString(value, CultureInfo.InvariantCulture)));
            }
            else if (Scribe.mode == LoadSaveMode.LoadingVars)
            {
                XElement saved = Scribe.curNode.Element(label);
                value = saved == null ? defaultValue : (T)ParseHelper.FromString(saved.Value, typeof(T));
            }
        }
    }
}

namespace Verse.Sound
{
    public static class SoundStarter
    {
        // There is no sound device here.
        public static void PlayOneShotOnCamera(this SoundDef soundDef, Map onlyThisMap = null)
        {
        }
    }
}

namespace UnityEngine
{
    public class Texture2D
    {
        public string name;
    }

    public class Event
    {
    }
}
