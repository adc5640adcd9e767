/*
 * Hides every visible Button among the tree list view's direct child controls whenever a vertical
 * scroll or mouse wheel message reaches DefWndProc. The message is then passed on for default
 * handling.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Belrovik.UI.CheckUC
{
    public partial class MyTreeListView : TreeListView
    {
        public MyTreeListView()
        {
            InitializeComponent();
        }
        public MyTreeListView(IContainer container)
        {
            ///Windows窗体Designer支持所必需的
            container.Add(this);
            InitializeComponent();
        }
        private void HideButton()
        {
            foreach (Control c in this.Controls)
            {
                if (c is Button)
                {
                    Button b = c as Button;
                    if (b.Visible)
                    {
                        b.Visible = false;
                    }
                }
            }
        }

        protected override void DefWndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x115://WM_VSCROLL
                case 0x20a://WM_MOUSEWHEEL
                    HideButton();
                    break;
            }
            // Buttons are hidden before the default processing of the scroll message. All other
            // messages pass through untouched.
            base.DefWndProc(ref m);
        }
    }
}
