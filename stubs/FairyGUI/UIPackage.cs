// Stand-in for FairyGUI's packages (FairyGUI, FairyGUI.Utils): UIPackage loading Resources/UI/<Package>.xml and
// building its components, UIObjectFactory's item extensions, and the XML node a component is built from.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI.Utils
{
    /// <summary>The node of a package item, handed to ConstructFromXML.</summary>
    public class XML
    {
        internal readonly XElement el;
        internal XML(XElement el) { this.el = el; }
    }
}

namespace FairyGUI
{
    public static class UIObjectFactory
    {
        internal static readonly Dictionary<string, Type> extensions = new Dictionary<string, Type>();

        /// <summary>Instances of the item at url are made as type.</summary>
        public static void SetPackageItemExtension(string url, Type type) => extensions[url] = type;
    }

    /// <summary>
    /// A package file: &lt;package name="P"&gt; holding &lt;component name="Item" [extension="Button|Slider|Label"] [mode="Check|Radio"]
    /// width height&gt; items, whose children are the tags image loader text input graph group button slider list
    /// component (src, pkg: an item of this or another package; without src: its own children), controller, transition.
    /// </summary>
    public class UIPackage
    {
        static readonly List<UIPackage> packages = new List<UIPackage>();

        public string name { get; private set; }
        string assetPath;
        readonly Dictionary<string, XElement> items = new Dictionary<string, XElement>();

        /// <summary>Loads Resources/<paramref name="assetPath"/>.xml (e.g. "UI/Start") once; later calls return the loaded package.</summary>
        public static UIPackage AddPackage(string assetPath)
        {
            GRoot.EnsureRegistered();
            var loaded = packages.FirstOrDefault(p => p.assetPath == assetPath);
            if (loaded != null) return loaded;
            var root = XElement.Load(Path.Combine(Engine.ResourcesRoot, assetPath + ".xml"));
            var pkg = new UIPackage { assetPath = assetPath, name = (string)root.Attribute("name") ?? Path.GetFileName(assetPath) };
            foreach (var item in root.Elements("component")) pkg.items[(string)item.Attribute("name")] = item;
            packages.Add(pkg);
            return pkg;
        }

        /// <summary>Removes the package by its name or the path it was added with.</summary>
        public static void RemovePackage(string packageIdOrName) =>
            packages.RemoveAll(p => p.name == packageIdOrName || p.assetPath == packageIdOrName);

        public static UIPackage GetByName(string name) => packages.FirstOrDefault(p => p.name == name);

        public static string GetItemURL(string pkgName, string resName) => "ui://" + pkgName + "/" + resName;

        /// <summary>The item built with its children; null when the package is not added or has no such item.</summary>
        public static GObject CreateObject(string pkgName, string resName)
        {
            var pkg = GetByName(pkgName);
            if (pkg == null || !pkg.items.ContainsKey(resName)) return null;
            return CreateItem(pkg, resName);
        }

        internal static void Clear()
        {
            packages.Clear();
            UIObjectFactory.extensions.Clear();
        }

        internal static GComponent CreateItem(UIPackage pkg, string resName)
        {
            if (pkg == null || !pkg.items.TryGetValue(resName, out var el))
                throw new InvalidOperationException("FairyGUI: no item " + resName + " in package " + pkg?.name);
            UIObjectFactory.extensions.TryGetValue(GetItemURL(pkg.name, resName), out var type);
            var com = Build(pkg, el, type);
            com.name = resName;
            return com;
        }

        /// <summary>Makes the component of node el (as type, else by its extension), its children, then ConstructFromXML.</summary>
        static GComponent Build(UIPackage pkg, XElement el, Type type)
        {
            type ??= ((string)el.Attribute("extension")) switch
            {
                "Button" => typeof(GButton),
                "Slider" => typeof(GSlider),
                "Label" => typeof(GLabel),
                _ => typeof(GComponent),
            };
            var com = (GComponent)Activator.CreateInstance(type);
            com.width = Num(el, "width", 0);
            com.height = Num(el, "height", 0);
            if (com is GButton btn) btn.mode = (string)el.Attribute("mode") ?? btn.mode;
            foreach (var c in el.Elements())
            {
                var tag = c.Name.LocalName;
                if (tag == "controller") com.controllers.Add(new Controller { name = (string)c.Attribute("name") });
                else if (tag == "transition") com.transitions.Add(new Transition { name = (string)c.Attribute("name"), duration = Num(c, "duration", 0.5f) });
                else com.AddChild(CreateChild(pkg, c, tag));
            }
            foreach (var c in el.Elements().Where(c => c.Attribute("group") != null))
                com.GetChild((string)c.Attribute("name")).group = com.GetChild((string)c.Attribute("group")) as GGroup;
            com.ConstructFromXML(new XML(el));
            return com;
        }

        static GObject CreateChild(UIPackage pkg, XElement c, string tag)
        {
            GObject obj;
            switch (tag)
            {
                case "image": obj = new GImage(); break;
                case "loader": obj = new GLoader(); break;
                case "text": obj = new GTextField(); break;
                case "input": obj = new GTextInput(); break;
                case "graph": obj = new GGraph(); break;
                case "group": obj = new GGroup(); break;
                case "button": obj = new GButton { mode = (string)c.Attribute("mode") ?? "Common" }; break;
                case "slider": obj = new GSlider(); break;
                case "list":
                    var itemPkg = c.Attribute("pkg") == null ? pkg : GetByName((string)c.Attribute("pkg"));
                    obj = new GList { pkg = itemPkg, defaultItem = (string)c.Attribute("defaultItem"), columnGap = Num(c, "columnGap", 0) };
                    break;
                case "component":
                    var src = (string)c.Attribute("src");
                    if (src == null) { obj = Build(pkg, c, null); break; }
                    var other = c.Attribute("pkg") == null ? pkg : GetByName((string)c.Attribute("pkg"));
                    if (other == null) throw new InvalidOperationException("FairyGUI: package " + (string)c.Attribute("pkg") + " is not added");
                    obj = CreateItem(other, src);
                    break;
                default: throw new InvalidOperationException("FairyGUI: unknown tag <" + tag + "> in package " + pkg.name);
            }
            obj.name = (string)c.Attribute("name") ?? obj.name;
            obj.x = Num(c, "x", obj.x);
            obj.y = Num(c, "y", obj.y);
            obj.width = Num(c, "width", obj.width);
            obj.height = Num(c, "height", obj.height);
            obj.visible = (string)c.Attribute("visible") != "false";
            obj.touchable = (string)c.Attribute("touchable") != "false";
            var text = (string)c.Attribute("text") ?? (string)c.Attribute("title");
            if (text != null) obj.text = text;
            if (obj is GSlider slider)
            {
                slider.max = Num(c, "max", (float)slider.max);
                slider.value = Num(c, "value", (float)slider.value);
            }
            return obj;
        }

        static float Num(XElement el, string attr, float dflt)
        {
            var v = (string)el.Attribute(attr);
            return v == null ? dflt : float.Parse(v, CultureInfo.InvariantCulture);
        }
    }
}
