// Stand-in for Revit's API (RevitAPIUI.dll): the ribbon. Tabs, panels and items are recorded so that
// the host can print them. Images are WPF types; they are kept as plain objects so that a class loads
// where WPF does not.
using System.Collections.Generic;
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public enum RibbonItemType { PushButton, PulldownButton, SplitButton, ComboBox, ComboBoxMember, TextBox, RadioButtonGroup, ToggleButton }

    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name) { Name = name; }
        internal string Name { get; }
        public string ToolTip { get; set; }
    }

    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name) { Text = text; }
        internal string Text { get; set; }
        private object image, largeImage;
        public ImageSource Image { get { return (ImageSource)image; } set { image = value; } }
        public ImageSource LargeImage { get { return (ImageSource)largeImage; } set { largeImage = value; } }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }
        internal string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string AvailabilityClassName { get; set; }
    }

    public class ToggleButtonData : PushButtonData
    {
        public ToggleButtonData(string name, string text, string assemblyName, string className) : base(name, text, assemblyName, className) { }
    }

    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text) : base(name, text) { }
    }

    public class SplitButtonData : PulldownButtonData
    {
        public SplitButtonData(string name, string text) : base(name, text) { }
    }

    public class ComboBoxData : RibbonItemData
    {
        public ComboBoxData(string name) : base(name) { }
    }

    public class ComboBoxMemberData : ButtonData
    {
        public ComboBoxMemberData(string name, string text) : base(name, text) { }
    }

    public class TextBoxData : RibbonItemData
    {
        public TextBoxData(string name) : base(name) { }
    }

    public class RadioButtonGroupData : RibbonItemData
    {
        public RadioButtonGroupData(string name) : base(name) { }
    }

    public abstract class RibbonItem
    {
        public string Name { get; internal set; }
        public string ItemText { get; set; }
        /// <summary>
        /// Only the flag is kept and nothing in this stub reads it, whereas Revit greys out a
        /// disabled item and ignores clicks on it.
        /// </summary>
        public bool Enabled { get; set; } = true;
        /// <summary>
        /// This is internal here, so add-in code cannot set a tooltip on a created item, whereas
        /// Revit's RibbonItem exposes ToolTip publicly; the only tooltip an item gets is the one
        /// Create copies from its data.
        /// </summary>
        internal string ToolTip { get; set; }
        private object toolTipImage;
        public ImageSource ToolTipImage { get { return (ImageSource)toolTipImage; } set { toolTipImage = value; } }
        internal abstract RibbonItemType ItemType { get; }

        /// <summary>The items this one holds (pulldown members, combo members, toggles).</summary>
        public List<RibbonItem> Children { get; } = new List<RibbonItem>();

        internal static RibbonItem Create(RibbonItemData data)
        {
            RibbonItem item;
            if (data is ToggleButtonData t) item = new ToggleButton { AssemblyName = t.AssemblyName, ClassName = t.ClassName };
            else if (data is PushButtonData p) item = new PushButton { AssemblyName = p.AssemblyName, ClassName = p.ClassName, AvailabilityClassName = p.AvailabilityClassName };
            else if (data is SplitButtonData) item = new SplitButton();
            else if (data is PulldownButtonData) item = new PulldownButton();
            else if (data is ComboBoxMemberData) item = new ComboBoxMember();
            else if (data is ComboBoxData) item = new ComboBox();
            else if (data is TextBoxData) item = new TextBox();
            else item = new RadioButtonGroup();
            item.Name = data.Name;
            item.ItemText = (data as ButtonData)?.Text;
            item.ToolTip = data.ToolTip;
            return item;
        }

        public override string ToString()
        {
            var pb = this as PushButton;
            return ItemType + " " + Name + (pb != null ? " -> " + pb.ClassName : "");
        }
    }

    public class RibbonButton : RibbonItem
    {
        private object image, largeImage;
        public ImageSource Image { get { return (ImageSource)image; } set { image = value; } }
        public ImageSource LargeImage { get { return (ImageSource)largeImage; } set { largeImage = value; } }
        internal override RibbonItemType ItemType { get { return RibbonItemType.PushButton; } }
    }

    public class PushButton : RibbonButton
    {
        internal string AssemblyName { get; set; }
        internal string ClassName { get; set; }
        internal string AvailabilityClassName { get; set; }
    }

    public class ToggleButton : PushButton
    {
        internal override RibbonItemType ItemType { get { return RibbonItemType.ToggleButton; } }
    }

    public class PulldownButton : RibbonButton
    {
        internal override RibbonItemType ItemType { get { return RibbonItemType.PulldownButton; } }

        public PushButton AddPushButton(PushButtonData data)
        {
            var item = (PushButton)Create(data);
            Children.Add(item);
            return item;
        }
    }

    public class SplitButton : PulldownButton
    {
        internal override RibbonItemType ItemType { get { return RibbonItemType.SplitButton; } }
    }

    public class ComboBoxMember : RibbonButton
    {
        internal override RibbonItemType ItemType { get { return RibbonItemType.ComboBoxMember; } }
    }

    public class ComboBox : RibbonItem
    {
        internal override RibbonItemType ItemType { get { return RibbonItemType.ComboBox; } }

        public ComboBoxMember AddItem(ComboBoxMemberData data)
        {
            var item = (ComboBoxMember)Create(data);
            Children.Add(item);
            return item;
        }
    }

    public class TextBox : RibbonItem
    {
        internal override RibbonItemType ItemType { get { return RibbonItemType.TextBox; } }
        public object Value { get; set; }
        public bool ShowImageAsButton { get; set; }
        private object image;
        public ImageSource Image { get { return (ImageSource)image; } set { image = value; } }
    }

    public class RadioButtonGroup : RibbonItem
    {
        internal override RibbonItemType ItemType { get { return RibbonItemType.RadioButtonGroup; } }

        public ToggleButton AddItem(ToggleButtonData data)
        {
            var item = (ToggleButton)Create(data);
            Children.Add(item);
            return item;
        }
    }

    public class RibbonPanel
    {
        private readonly List<RibbonItem> items = new List<RibbonItem>();

        internal RibbonPanel(string name) { Name = name; Title = name; }

        public string Name { get; set; }
        internal string Title { get; set; }

        /// <summary>Separators and the slide-out mark, recorded by the position of the item they precede.</summary>
        internal List<string> Marks { get; } = new List<string>();

        public RibbonItem AddItem(RibbonItemData data)
        {
            foreach (var existing in items)
            {
                if (existing.Name == data.Name)
                    throw new Autodesk.Revit.Exceptions.ArgumentException("An item named " + data.Name + " already exists in panel " + Name + ".");
            }
            var item = RibbonItem.Create(data);
            items.Add(item);
            return item;
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2)
        {
            // Each item is added as an ordinary separate item, so the stacking is not recorded,
            // whereas Revit shows the two or three items stacked in one column of the panel; a
            // duplicate name still throws, and any item added before the failing one stays in the
            // panel.
            return new List<RibbonItem> { AddItem(item1), AddItem(item2) };
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3)
        {
            return new List<RibbonItem> { AddItem(item1), AddItem(item2), AddItem(item3) };
        }

        public void AddSeparator() { Marks.Add(items.Count + ":Separator"); }

        public void AddSlideOut() { Marks.Add(items.Count + ":SlideOut"); }

        public IList<RibbonItem> GetItems() { return new List<RibbonItem>(items); }
    }
}
