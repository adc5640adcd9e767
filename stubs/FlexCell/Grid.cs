// Stand-in for FlexCell's grid control (FlexCell.Grid): rows and columns of text cells, read from a .flx file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace FlexCell
{
    /// <summary>
    /// A grid of text cells. Row 0 and column 0 are the fixed header row and column, as in FlexCell.
    /// A .flx file here is plain UTF-8 text: one line per row from row 0 on, cells separated by tabs,
    /// column 0 first (see README).
    /// </summary>
    public class Grid : Control
    {
        private List<string[]> m_Rows = new List<string[]>();

        public int Rows { get { return m_Rows.Count; } }

        /// <summary>The cell at row, col; a cell past the end of its line is empty.</summary>
        public Cell Cell(int row, int col)
        {
            string[] cells = m_Rows[row];
            return new Cell(col < cells.Length ? cells[col] : "");
        }

        /// <summary>Loads the file, replacing the grid's contents; false when it cannot be read.</summary>
        public bool OpenFile(string fileName)
        {
            if (!File.Exists(fileName))
                return false;
            try
            {
                m_Rows = File.ReadAllLines(fileName, Encoding.UTF8).Select(line => line.Split('\t')).ToList();
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }

    public class Cell
    {
        internal Cell(string text) { Text = text; }

        public string Text { get; }
    }
}
