// Stand-in for the CodeProject TreeListView control (System.Windows.Forms.TreeListView and its items):
// a ListView in Details view whose rows are the visible nodes of a tree, written in plain managed WinForms.
// Rows are indented by level; a node with children opens and closes on double-click, Right/Left or +/-.
// With CheckBoxesTypes.Recursive, checking a node checks its whole subtree, and a parent is checked
// exactly when all its children are.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace System.Windows.Forms
{
    public enum CheckBoxesTypes { None = 0, Recursive = 2 }

    public enum TreeListViewAction { Expand = 1, Collapse = 2 }

    public delegate void TreeListViewCancelEventHandler(object sender, TreeListViewCancelEventArgs e);

    public class TreeListViewCancelEventArgs : CancelEventArgs
    {
        internal TreeListViewCancelEventArgs(TreeListViewItem item, TreeListViewAction action)
        {
            Item = item;
            Action = action;
        }

        internal TreeListViewItem Item { get; private set; }
        internal TreeListViewAction Action { get; private set; }
    }

    public class TreeListView : ListView
    {
        private readonly TreeListViewItemCollection m_items;
        private CheckBoxesTypes m_checkBoxes = CheckBoxesTypes.None;
        private bool m_rebuilding;

        public TreeListView()
        {
            m_items = new TreeListViewItemCollection(this, null);
            View = View.Details;
            FullRowSelect = true;
        }

        /// <summary>The top-level nodes.</summary>
        public new TreeListViewItemCollection Items
        {
            get { return m_items; }
        }

        /// <summary>Sorts each node collection whose Sortable is true, as nodes are added.</summary>
        public TreeListViewItemCollection.TreeListViewItemCollectionComparer Comparer { get; set; }

        public new CheckBoxesTypes CheckBoxes
        {
            get { return m_checkBoxes; }
            set
            {
                m_checkBoxes = value;
                base.CheckBoxes = value != CheckBoxesTypes.None;
            }
        }

        public new TreeListViewItem FocusedItem
        {
            get { return base.FocusedItem as TreeListViewItem; }
            set { base.FocusedItem = value; }
        }

        internal new TreeListViewItem GetItemAt(int x, int y)
        {
            return base.GetItemAt(x, y) as TreeListViewItem;
        }

        public TreeListViewItem GetItemAt(Point point)
        {
            return GetItemAt(point.X, point.Y);
        }

        public event TreeListViewCancelEventHandler BeforeExpand;
        public event TreeListViewCancelEventHandler BeforeCollapse;

        internal bool AllowExpansion(TreeListViewItem item, bool expand)
        {
            var e = new TreeListViewCancelEventArgs(item, expand ? TreeListViewAction.Expand : TreeListViewAction.Collapse);
            TreeListViewCancelEventHandler handler = expand ? BeforeExpand : BeforeCollapse;
            if (handler != null)
            {
                handler(this, e);
            }
            return !e.Cancel;
        }

        /// <summary>Lays the rows out anew: every top-level node, and the children of each open visible node.</summary>
        internal void RebuildRows()
        {
            if (m_rebuilding)
            {
                return;
            }
            m_rebuilding = true;
            ListViewItem focused = base.FocusedItem;
            List<ListViewItem> selected = SelectedItems.Cast<ListViewItem>().ToList();
            BeginUpdate();
            try
            {
                base.Items.Clear();
                var rows = new List<ListViewItem>();
                foreach (TreeListViewItem item in m_items)
                {
                    AddVisible(item, 0, rows);
                }
                base.Items.AddRange(rows.ToArray());
                foreach (ListViewItem row in rows)
                {
                    row.Selected = selected.Contains(row);
                }
                if (focused != null && rows.Contains(focused))
                {
                    base.FocusedItem = focused;
                }
            }
            finally
            {
                EndUpdate();
                m_rebuilding = false;
            }
        }

        private static void AddVisible(TreeListViewItem item, int level, List<ListViewItem> rows)
        {
            item.IndentCount = level;
            rows.Add(item);
            if (item.IsExpanded)
            {
                foreach (TreeListViewItem child in item.Items)
                {
                    AddVisible(child, level + 1, rows);
                }
            }
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            if (m_rebuilding)
            {
                return;
            }
            TreeListViewItem item = e.Item as TreeListViewItem;
            if (item != null)
            {
                item.CheckChanged();
            }
            base.OnItemChecked(e);
        }

        /// <summary>
        /// A control the caller adds lies above the rows, as over a native list view. Mono draws the rows in a child
        /// window of its own, which lies over the caller's control until the children are stacked again.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            e.Control.VisibleChanged += (sender, args) => typeof(Control).GetMethod("UpdateChildrenZOrder", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);
            base.OnControlAdded(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            TreeListViewItem item = FocusedItem;
            if (item != null && item.Items.Count > 0)
            {
                item.IsExpanded = !item.IsExpanded;
            }
            base.OnDoubleClick(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            TreeListViewItem item = FocusedItem;
            if (item != null && item.Items.Count > 0)
            {
                if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Add)
                {
                    item.IsExpanded = true;
                }
                else if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Subtract)
                {
                    item.IsExpanded = false;
                }
            }
            base.OnKeyDown(e);
        }
    }

    public class TreeListViewItem : ListViewItem
    {
        /// <summary>True while one check change spreads through the tree, so the spread does not start again.</summary>
        private static bool s_propagating;

        private readonly TreeListViewItemCollection m_items;
        private bool m_expanded;

        public TreeListViewItem() : this(string.Empty)
        {
        }

        public TreeListViewItem(string text) : base(text)
        {
            m_items = new TreeListViewItemCollection(null, this);
        }

        /// <summary>The child nodes.</summary>
        public TreeListViewItemCollection Items
        {
            get { return m_items; }
        }

        public TreeListViewItem Parent { get; internal set; }

        /// <summary>The collection holding this node, while it is in one.</summary>
        internal TreeListViewItemCollection Container { get; set; }

        /// <summary>The tree this node belongs to, through its ancestors; null while detached.</summary>
        internal TreeListView TreeListView
        {
            get
            {
                TreeListViewItem root = this;
                while (root.Parent != null)
                {
                    root = root.Parent;
                }
                return root.Container == null ? null : root.Container.Tree;
            }
        }

        /// <summary>0 for a top-level node.</summary>
        internal int Level
        {
            get { return Parent == null ? 0 : Parent.Level + 1; }
        }

        public bool IsExpanded
        {
            get { return m_expanded; }
            set
            {
                if (m_expanded == value)
                {
                    return;
                }
                TreeListView tree = TreeListView;
                if (tree != null && !tree.AllowExpansion(this, value))
                {
                    return;
                }
                m_expanded = value;
                if (tree != null)
                {
                    tree.RebuildRows();
                }
            }
        }

        public void ExpandAll()
        {
            IsExpanded = true;
            foreach (TreeListViewItem child in m_items)
            {
                child.ExpandAll();
            }
        }

        public void CollapseAll()
        {
            foreach (TreeListViewItem child in m_items)
            {
                child.CollapseAll();
            }
            IsExpanded = false;
        }

        public new bool Checked
        {
            get { return base.Checked; }
            set
            {
                if (base.Checked == value)
                {
                    return;
                }
                base.Checked = value;
                CheckChanged();
            }
        }

        /// <summary>Checked; else Indeterminate when some node below is checked; else Unchecked.</summary>
        public CheckState CheckStatus
        {
            get
            {
                if (Checked)
                {
                    return CheckState.Checked;
                }
                return m_items.Cast<TreeListViewItem>().Any(c => c.CheckStatus != CheckState.Unchecked) ? CheckState.Indeterminate : CheckState.Unchecked;
            }
        }

        /// <summary>Spreads a change of this node's check through a Recursive tree: down to every node below, up to the parents.</summary>
        internal void CheckChanged()
        {
            TreeListView tree = TreeListView;
            if (s_propagating || tree == null || tree.CheckBoxes != CheckBoxesTypes.Recursive)
            {
                return;
            }
            s_propagating = true;
            try
            {
                SetSubtreeChecked(this, base.Checked);
                for (TreeListViewItem p = Parent; p != null; p = p.Parent)
                {
                    p.Checked = p.Items.Cast<TreeListViewItem>().All(c => c.Checked);
                }
            }
            finally
            {
                s_propagating = false;
            }
        }

        private static void SetSubtreeChecked(TreeListViewItem item, bool value)
        {
            foreach (TreeListViewItem child in item.Items)
            {
                child.Checked = value;
                SetSubtreeChecked(child, value);
            }
        }
    }

    public class TreeListViewItemCollection : IEnumerable<TreeListViewItem>, IEnumerable
    {
        private readonly List<TreeListViewItem> m_list = new List<TreeListViewItem>();
        private readonly TreeListView m_tree;
        private readonly TreeListViewItem m_owner;

        /// <summary>A collection is held either by the tree (top-level nodes) or by a node (its children).</summary>
        internal TreeListViewItemCollection(TreeListView tree, TreeListViewItem owner)
        {
            m_tree = tree;
            m_owner = owner;
            Sortable = true;
        }

        internal TreeListView Tree
        {
            get { return m_tree ?? (m_owner == null ? null : m_owner.TreeListView); }
        }

        /// <summary>Whether added nodes are placed by the tree's Comparer.</summary>
        public bool Sortable { get; set; }

        public int Count
        {
            get { return m_list.Count; }
        }

        public TreeListViewItem this[int index]
        {
            get { return m_list[index]; }
        }

        public TreeListViewItem Add(string text)
        {
            return Add(new TreeListViewItem(text));
        }

        public TreeListViewItem Add(TreeListViewItem item)
        {
            if (item.Container != null)
            {
                item.Container.Remove(item);
            }
            TreeListView tree = Tree;
            int index = m_list.Count;
            if (Sortable && tree != null && tree.Comparer != null && tree.Comparer.SortOrder != SortOrder.None)
            {
                while (index > 0 && tree.Comparer.Compare(m_list[index - 1], item) > 0)
                {
                    index--;
                }
            }
            m_list.Insert(index, item);
            item.Parent = m_owner;
            item.Container = this;
            RefreshTree(tree);
            return item;
        }

        internal void Remove(TreeListViewItem item)
        {
            if (m_list.Remove(item))
            {
                item.Parent = null;
                item.Container = null;
                RefreshTree(Tree);
            }
        }

        public void Clear()
        {
            TreeListView tree = Tree;
            foreach (TreeListViewItem item in m_list)
            {
                item.Parent = null;
                item.Container = null;
            }
            m_list.Clear();
            RefreshTree(tree);
        }

        /// <summary>Only a change the tree shows (top level, or below an open node) lays the rows out again.</summary>
        private void RefreshTree(TreeListView tree)
        {
            if (tree != null && (m_owner == null || m_owner.IsExpanded))
            {
                tree.RebuildRows();
            }
        }

        public IEnumerator<TreeListViewItem> GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        /// <summary>Orders nodes by the text of one column.</summary>
        public class TreeListViewItemCollectionComparer : IComparer<TreeListViewItem>, IComparer
        {
            public int Column { get; set; }
            public SortOrder SortOrder { get; set; } = SortOrder.Ascending;

            public int Compare(TreeListViewItem x, TreeListViewItem y)
            {
                int result = string.Compare(TextOf(x), TextOf(y), StringComparison.CurrentCulture);
                return SortOrder == SortOrder.Descending ? -result : SortOrder == SortOrder.None ? 0 : result;
            }

            int IComparer.Compare(object x, object y)
            {
                return Compare(x as TreeListViewItem, y as TreeListViewItem);
            }

            private string TextOf(TreeListViewItem item)
            {
                if (item == null)
                {
                    return null;
                }
                return Column < item.SubItems.Count ? item.SubItems[Column].Text : string.Empty;
            }
        }
    }
}
