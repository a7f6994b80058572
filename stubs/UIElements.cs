// Stand-in of Unity's UI Toolkit for running the game's scripts outside Unity; not the engine itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine.UIElements
{
    public enum DisplayStyle { Flex, None }
    public enum StyleKeyword { Auto }

    public struct Background { public Sprite sprite; }

    public struct StyleBackground
    {
        public Background value;
        public StyleBackground(Sprite v) => value = new Background { sprite = v };
    }

    public struct StyleLength
    {
        public StyleKeyword keyword;
        public StyleLength(StyleKeyword k) => keyword = k;
    }

    public struct StyleFloat
    {
        public float value;
        public StyleFloat(float v) => value = v;
    }

    public struct StyleEnum<T> where T : struct
    {
        public T value;
        public StyleEnum(T v) => value = v;
        public static implicit operator StyleEnum<T>(T v) => new(v);
    }

    public class Style
    {
        public StyleBackground backgroundImage;
        public StyleEnum<DisplayStyle> display;
        public StyleLength height;
        public StyleFloat flexShrink;
    }

    public class UxmlFactory<T> where T : VisualElement, new() { }

    public struct UQueryBuilder<T> where T : VisualElement
    {
        readonly IEnumerable<T> all;
        internal UQueryBuilder(IEnumerable<T> all) => this.all = all;
        public T First() => all.FirstOrDefault();
        public T AtIndex(int index) => all.ElementAtOrDefault(index);
    }

    public class VisualElement
    {
        public class UxmlFactory : UxmlFactory<VisualElement> { }

        readonly List<VisualElement> kids = new();
        readonly HashSet<string> classes = new();
        public string name;
        public VisualElement parent { get; private set; }
        public Style style { get; } = new();
        /// <summary>
        /// hierarchy is the element itself here; in Unity it is a separate accessor onto the
        /// element's physical children.
        /// </summary>
        public VisualElement hierarchy => this;
        public int childCount => kids.Count;
        public IEnumerable<VisualElement> Children() => kids;

        public void Add(VisualElement child)
        {
            child.parent?.kids.Remove(child);
            kids.Add(child);
            child.parent = this;
        }

        public void Remove(VisualElement child)
        {
            if (child?.parent != this) throw new ArgumentException("This VisualElement is not my child");
            kids.Remove(child);
            child.parent = null;
        }

        public void AddToClassList(string c) => classes.Add(c);
        public void RemoveFromClassList(string c) => classes.Remove(c);
        public bool ClassListContains(string c) => classes.Contains(c);

        IEnumerable<T> All<T>(string n) where T : VisualElement =>
            (this is T t && (n == null || name == n) ? new[] { t } : Enumerable.Empty<T>()).Concat(kids.SelectMany(k => k.All<T>(n)));

        public T Q<T>(string name = null) where T : VisualElement => All<T>(name).FirstOrDefault();
        public VisualElement Q(string name = null) => Q<VisualElement>(name);
        public UQueryBuilder<T> Query<T>(string name = null) where T : VisualElement => new(All<T>(name));
    }

    public class Label : VisualElement
    {
        public string text = "";
    }

    public class VisualTreeAsset : Object
    {
        readonly string uxml;
        public VisualTreeAsset(string uxml) => this.uxml = uxml;

        public VisualElement CloneTree() => Fill(new VisualElement(), XElement.Parse(uxml));

        static VisualElement Fill(VisualElement v, XElement x)
        {
            foreach (var c in x.Elements())
                if (c.Name.LocalName != "Style") v.Add(Build(c));
            return v;
        }

        /// <summary>
        /// Only the name, text and class attributes are read; Unity also applies the other UXML
        /// attributes, such as inline styles.
        /// </summary>
        static VisualElement Build(XElement x)
        {
            var n = x.Name.LocalName;
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == typeof(VisualElement).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                .SelectMany(a => a.GetTypes())
                .First(t => (t.Name == n || t.FullName == n) && typeof(VisualElement).IsAssignableFrom(t));
            var v = (VisualElement)Activator.CreateInstance(type);
            v.name = (string)x.Attribute("name");
            if (v is Label l) l.text = (string)x.Attribute("text") ?? "";
            foreach (var c in ((string)x.Attribute("class") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries)) v.AddToClassList(c);
            return Fill(v, x);
        }
    }

    public class UIDocument : MonoBehaviour
    {
        public VisualTreeAsset visualTreeAsset;
        VisualElement root;
        public VisualElement rootVisualElement => root ??= visualTreeAsset.CloneTree();
    }
}
