// Stand-in for RimWorld (not the game's code): the host's part of loading a mod, as the game does it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using RimWorld;

namespace Verse
{
    public static class Host
    {
        internal static List<string> folders = new List<string>();

        private static List<Type> types;

        private static Dictionary<XmlNode, string> fileOf;

        private static List<Action> crossRefs;

        // Loads stubs/Core, then the mod's folder src/ with its assembly: defs, patches, keyed strings,
        // textures, DefOf fields, then the [StaticConstructorOnStartup] classes.
        public static void Load(Assembly modAssembly)
        {
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "Core")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            folders = new List<string> { Path.Combine(root, "stubs", "Core"), Path.Combine(root, "src") };
            types = typeof(Host).Assembly.GetTypes().Concat(modAssembly.GetTypes()).ToList();
            fileOf = new Dictionary<XmlNode, string>();
            crossRefs = new List<Action>();
            DefDatabase.all.Clear();
            Translator.keyed.Clear();
            Messages.received.Clear();
            Find.Reset();

            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("Defs"));
            foreach (string folder in folders)
            {
                foreach (string file in XmlFiles(folder, "Defs"))
                {
                    foreach (XmlNode node in Read(file).DocumentElement.ChildNodes.OfType<XmlElement>())
                    {
                        fileOf[doc.DocumentElement.AppendChild(doc.ImportNode(node, true))] = file;
                    }
                }
                // Each folder's patches run after the defs of that folder and earlier folders but
                // before any later folder's defs, unlike RimWorld, which applies every mod's
                // patches only after all defs have been read.
                foreach (string file in XmlFiles(folder, "Patches"))
                {
                    foreach (XmlElement op in Read(file).DocumentElement.ChildNodes.OfType<XmlElement>())
                    {
                        ApplyPatch(doc, op, file);
                    }
                }
                foreach (string file in XmlFiles(folder, Path.Combine("Languages", "English", "Keyed")))
                {
                    foreach (XmlElement entry in Read(file).DocumentElement.ChildNodes.OfType<XmlElement>())
                    {
                        Translator.keyed[entry.Name] = entry.InnerText;
                    }
                }
            }

            foreach (XmlElement node in doc.DocumentElement.ChildNodes)
            {
                string file = fileOf[node];
                Def def = (Def)Build(node, FindType(node.Name, file), file);
                DefDatabase.all[(def.GetType(), def.defName)] = def;
            }
            crossRefs.ForEach(resolve => resolve());

            foreach (Type defOf in types.Where(t => t.IsDefined(typeof(DefOf), false)))
            {
                foreach (FieldInfo field in defOf.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    field.SetValue(null, GetDef(field.FieldType, field.Name, defOf.Name));
                }
            }
            foreach (Type type in types.Where(t => t.IsDefined(typeof(StaticConstructorOnStartup), false)))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
        }

        private static IEnumerable<string> XmlFiles(string folder, string sub)
        {
            string dir = Path.Combine(folder, sub);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal) : Enumerable.Empty<string>();
        }

        private static XmlDocument Read(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            return doc;
        }

        // PatchOperationAdd: appends the value's children to each node that the xpath matches.
        private static void ApplyPatch(XmlDocument doc, XmlElement op, string file)
        {
            string cls = op.GetAttribute("Class");
            if (cls != "PatchOperationAdd")
            {
                // This stub knows only PatchOperationAdd, unlike RimWorld, which also has other
                // operations such as PatchOperationRemove and PatchOperationReplace.
                throw new InvalidOperationException($"{file}: unknown patch operation {cls}");
            }
            XmlNodeList targets = doc.SelectNodes(op["xpath"].InnerText);
            if (targets.Count == 0)
            {
                throw new InvalidOperationException($"{file}: nothing matches {op["xpath"].InnerText}");
            }
            foreach (XmlNode target in targets)
            {
                foreach (XmlNode child in op["value"].ChildNodes.OfType<XmlElement>())
                {
                    target.AppendChild(doc.ImportNode(child, true));
                }
            }
        }

        internal static Type FindType(string name, string file)
        {
            Type type = types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
            return type ?? throw new InvalidOperationException($"{file}: unknown type {name}");
        }

        private static Def GetDef(Type type, string defName, string file)
        {
            return DefDatabase.Get(type, defName) ?? throw new InvalidOperationException($"{file}: no {type.Name} named {defName}");
        }

        // Makes the object that an element describes: a value, a list of <li>, or an object whose fields are its children.
        private static object Build(XmlNode node, Type type, string file)
        {
            // This stub reads only the Class attribute and ignores Name, ParentName and Abstract,
            // so defs inherit nothing and an abstract def is built like any other, unlike
            // RimWorld, which resolves inheritance and keeps abstract defs out of the database.
            string cls = (node as XmlElement)?.GetAttribute("Class");
            if (!string.IsNullOrEmpty(cls))
            {
                type = FindType(cls, file);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
                Type itemType = type.GetGenericArguments()[0];
                foreach (XmlElement li in node.ChildNodes.OfType<XmlElement>())
                {
                    if (typeof(Def).IsAssignableFrom(itemType))
                    {
                        crossRefs.Add(() => list.Add(GetDef(itemType, li.InnerText, file)));
                    }
                    else
                    {
                        list.Add(Build(li, itemType, file));
                    }
                }
                return list;
            }
            if (type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(Type) || type == typeof(IntRange))
            {
                return ParseHelper.FromString(node.InnerText, type, file);
            }
            object obj = Activator.CreateInstance(type);
            foreach (XmlElement child in node.ChildNodes.OfType<XmlElement>())
            {
                // An unknown field stops loading in this stub, unlike RimWorld, which logs an XML
                // error and goes on.
                FieldInfo field = type.GetField(child.Name) ?? throw new InvalidOperationException($"{file}: {type.Name} has no field {child.Name}");
                if (typeof(Def).IsAssignableFrom(field.FieldType))
                {
                    crossRefs.Add(() => field.SetValue(obj, GetDef(field.FieldType, child.InnerText, file)));
                }
                else
                {
                    field.SetValue(obj, Build(child, field.FieldType, file));
                }
            }
            return obj;
        }
    }

    internal static class ParseHelper
    {
        internal static object FromString(string text, Type type, string file = null)
        {
            text = text.Trim();
            if (type == typeof(Type))
            {
                return Host.FindType(text, file);
            }
            if (type == typeof(IntRange))
            {
                string[] parts = text.Split('~');
                return new IntRange(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture));
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    public static class Translator
    {
        internal static Dictionary<string, string> keyed = new Dictionary<string, string>();

        public static string Translate(this string key)
        {
            return keyed.TryGetValue(key, out string text) ? text : key;
        }
    }

    public static class ContentFinder<T> where T : class
    {
        // A texture where Textures/<path>.png exists in a loaded folder, else null.
        public static T Get(string itemPath, bool reportFailure = true)
        {
            // This stub logs nothing for a missing texture, unlike RimWorld, which logs an error
            // when reportFailure is true.
            bool found = Host.folders.Any(folder => File.Exists(Path.Combine(folder, "Textures", itemPath + ".png")));
            return found ? new UnityEngine.Texture2D { name = itemPath } as T : null;
        }
    }

    public static class Messages
    {
        public static List<string> received = new List<string>();

        public static void Message(string text, MessageTypeDef def, bool historical = true)
        {
            received.Add(text);
        }
    }
}
