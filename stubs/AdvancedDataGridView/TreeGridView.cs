// Stand-in for the MSDN TreeGridView sample (AdvancedDataGridView.TreeGridView, TreeGridColumn, TreeGridNode):
// a DataGridView whose rows are the visible nodes of a tree, in plain managed WinForms. A node is a row that
// keeps its cells while hidden; the first column's text is indented by level. Top-level nodes have Level 1.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AdvancedDataGridView
{
    public class TreeGridView : DataGridView
    {
        private readonly TreeGridNode m_root;
        private bool m_rebuilding;

        public TreeGridView()
        {
            m_root = new TreeGridNode(this, true);
        }

        /// <summary>The top-level nodes.</summary>
        public TreeGridNodeCollection Nodes
        {
            get { return m_root.Nodes; }
        }

        public TreeGridNode CurrentNode
        {
            get { return CurrentRow as TreeGridNode; }
        }

        /// <summary>Node images are not drawn here.</summary>
        public ImageList ImageList { get; set; }

        /// <summary>Lays the rows out anew: every top-level node, and the children of each open visible node.</summary>
        internal void RebuildRows()
        {
            if (m_rebuilding)
            {
                return;
            }
            m_rebuilding = true;
            try
            {
                Rows.Clear();
                foreach (TreeGridNode node in m_root.Nodes)
                {
                    AddVisible(node);
                }
            }
            finally
            {
                m_rebuilding = false;
            }
        }

        private void AddVisible(TreeGridNode node)
        {
            Rows.Add(node);
            if (node.IsExpanded)
            {
                foreach (TreeGridNode child in node.Nodes)
                {
                    AddVisible(child);
                }
            }
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && Columns[e.ColumnIndex] is TreeGridColumn)
            {
                TreeGridNode node = Rows[e.RowIndex] as TreeGridNode;
                if (node != null && e.Value != null)
                {
                    // This stub draws the expand mark and indentation as text added to the
                    // formatted value, whereas the MSDN sample paints glyphs and indents the cell
                    // by padding, so the cell's value itself is unchanged.
                    string mark = node.HasChildren ? (node.IsExpanded ? "- " : "+ ") : "  ";
                    e.Value = new string(' ', 4 * (node.Level - 1)) + mark + e.Value;
                    e.FormattingApplied = true;
                }
            }
            base.OnCellFormatting(e);
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            TreeGridNode node = e.RowIndex >= 0 ? Rows[e.RowIndex] as TreeGridNode : null;
            if (node != null && node.HasChildren && e.ColumnIndex >= 0 && Columns[e.ColumnIndex] is TreeGridColumn)
            {
                if (node.IsExpanded)
                {
                    node.Collapse();
                }
                else
                {
                    node.Expand();
                }
            }
            base.OnCellDoubleClick(e);
        }
    }

    /// <summary>The column that shows the tree (indented node text).</summary>
    public class TreeGridColumn : DataGridViewTextBoxColumn
    {
        public Image DefaultNodeImage { get; set; }
    }

    public class TreeGridNode : DataGridViewRow
    {
        private readonly TreeGridView m_grid;
        private readonly bool m_isRoot;
        private TreeGridNodeCollection m_nodes;
        private bool m_expanded;

        internal TreeGridNode(TreeGridView grid, bool isRoot)
        {
            m_grid = grid;
            m_isRoot = isRoot;
            m_expanded = isRoot;
        }

        public TreeGridNodeCollection Nodes
        {
            get { return m_nodes ?? (m_nodes = new TreeGridNodeCollection(this)); }
        }

        /// <summary>The parent node; a top-level node's parent is the grid's hidden root.</summary>
        public TreeGridNode Parent { get; internal set; }

        internal TreeGridView Grid
        {
            get { return m_grid; }
        }

        /// <summary>1 for a top-level node.</summary>
        public int Level
        {
            get { return m_isRoot ? 0 : Parent.Level + 1; }
        }

        public bool HasChildren
        {
            get { return m_nodes != null && m_nodes.Count > 0; }
        }

        internal bool IsExpanded
        {
            get { return m_expanded; }
        }

        internal bool IsShown
        {
            get { return m_isRoot || (Parent != null && Parent.IsShown && Parent.IsExpanded); }
        }

        public bool Expand()
        {
            return SetExpanded(true);
        }

        internal bool Collapse()
        {
            return SetExpanded(false);
        }

        private bool SetExpanded(bool value)
        {
            if (m_expanded != value)
            {
                m_expanded = value;
                if (IsShown)
                {
                    m_grid.RebuildRows();
                }
            }
            // This stub always returns true and raises no expanding or collapsing events, whereas
            // the MSDN sample routes Expand and Collapse through the grid, which raises
            // cancellable NodeExpanding and NodeCollapsing events and returns false when the
            // change is cancelled.
            return true;
        }
    }

    public class TreeGridNodeCollection : IEnumerable<TreeGridNode>, IEnumerable
    {
        private readonly List<TreeGridNode> m_list = new List<TreeGridNode>();
        private readonly TreeGridNode m_owner;

        internal TreeGridNodeCollection(TreeGridNode owner)
        {
            m_owner = owner;
        }

        internal int Count
        {
            get { return m_list.Count; }
        }

        public TreeGridNode this[int index]
        {
            get { return m_list[index]; }
        }

        /// <summary>Adds a node with these cell values, one per column from the first.</summary>
        public TreeGridNode Add(params object[] values)
        {
            TreeGridNode node = new TreeGridNode(m_owner.Grid, false);
            node.CreateCells(m_owner.Grid, values);
            node.Parent = m_owner;
            m_list.Add(node);
            Changed();
            return node;
        }

        public bool Remove(TreeGridNode node)
        {
            bool removed = m_list.Remove(node);
            if (removed)
            {
                Changed();
            }
            return removed;
        }

        public void Clear()
        {
            m_list.Clear();
            Changed();
        }

        private void Changed()
        {
            if (m_owner.IsShown && m_owner.IsExpanded)
            {
                m_owner.Grid.RebuildRows();
            }
        }

        public IEnumerator<TreeGridNode> GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_list.GetEnumerator();
        }
    }
}
