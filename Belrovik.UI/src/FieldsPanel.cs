using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Belrovik.UI
{
    /// <summary>
    /// A column of labelled fields (drop-down lists and text boxes), each bound to one key of the
    /// data map an element keeps. Used by the forms of this folder for the entries no existing
    /// panel covers. Control names are "cb" / "tb" + the key, so tests and callers can find them.
    /// </summary>
    public class FieldsPanel : UserControl
    {
        private class Field
        {
            public string Key;
            public string Label;
            public Control Control;
            public bool Required;
        }

        private readonly List<Field> fields = new List<Field>();
        private const int RowHeight = 30;
        private const int LabelWidth = 118;
        private const int BoxWidth = 140;

        public FieldsPanel()
        {
            AutoScaleMode = AutoScaleMode.Font;
            Size = new Size(LabelWidth + BoxWidth + 20, 12);
        }

        /// <summary>The keys in the order they were added.</summary>
        public IEnumerable<string> Keys
        {
            get { return fields.Select(f => f.Key); }
        }

        public ComboBox AddCombo(string key, string label, IEnumerable<string> options, string selected = null, bool required = true)
        {
            var cb = new ComboBox
            {
                Name = "cb" + key,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Width = BoxWidth,
            };
            foreach (string option in options ?? Enumerable.Empty<string>())
                cb.Items.Add(option);
            if (!string.IsNullOrEmpty(selected) && !cb.Items.Contains(selected))
                cb.Items.Add(selected);
            if (!string.IsNullOrEmpty(selected))
                cb.SelectedItem = selected;
            else if (cb.Items.Count > 0)
                cb.SelectedIndex = 0;
            Add(key, label, cb, required);
            return cb;
        }

        public TextBox AddText(string key, string label, string value = "", bool readOnly = false, bool required = true)
        {
            var tb = new TextBox
            {
                Name = "tb" + key,
                Width = BoxWidth,
                Text = value ?? "",
                ReadOnly = readOnly,
            };
            Add(key, label, tb, required);
            return tb;
        }

        private void Add(string key, string label, Control box, bool required)
        {
            int y = 8 + fields.Count * RowHeight;
            var lb = new Label
            {
                Name = "lb" + key,
                Text = label,
                TextAlign = ContentAlignment.MiddleRight,
                Location = new Point(4, y),
                Size = new Size(LabelWidth, 21),
            };
            box.Location = new Point(LabelWidth + 8, y);
            Controls.Add(lb);
            Controls.Add(box);
            fields.Add(new Field { Key = key, Label = label, Control = box, Required = required });
            Height = y + RowHeight + 4;
        }

        /// <summary>
        /// Sizes a dialog to what its content panel holds (after the form's font scaling), with the
        /// button strip below: called from the hosting forms' OnLoad and after they swap panels.
        /// </summary>
        public static void FitHost(Form form, Panel content, Control buttons, int minWidth)
        {
            int right = 0, bottom = 0;
            foreach (Control c in content.Controls)
            {
                if (!c.Visible) continue;
                right = Math.Max(right, c.Right);
                bottom = Math.Max(bottom, c.Bottom);
            }
            form.ClientSize = new Size(Math.Max(right + 8, minWidth), bottom + 8 + buttons.Height);
        }

        public Control this[string key]
        {
            get { return fields.First(f => f.Key == key).Control; }
        }

        public string GetValue(string key)
        {
            Control c = this[key];
            var cb = c as ComboBox;
            if (cb != null)
                return cb.SelectedItem == null ? "" : cb.SelectedItem.ToString();
            return c.Text.Trim();
        }

        public void SetValue(string key, string value)
        {
            Control c = this[key];
            var cb = c as ComboBox;
            if (cb != null)
            {
                if (string.IsNullOrEmpty(value))
                    return;
                if (!cb.Items.Contains(value))
                    cb.Items.Add(value);
                cb.SelectedItem = value;
            }
            else
            {
                c.Text = value ?? "";
            }
        }

        /// <summary>
        /// Copies every field into data; returns the label (without its colon) of the first
        /// required field left empty, or null when all are filled.
        /// </summary>
        public string Collect(IDictionary<string, string> data)
        {
            foreach (Field f in fields)
            {
                string value = GetValue(f.Key);
                if (f.Required && value.Length == 0)
                    return f.Label.TrimEnd('：', ':');
                data[f.Key] = value;
            }
            return null;
        }
    }
}
