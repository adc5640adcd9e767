/*
 * A TextBox that filters typed characters by its settings. Several enum members mean the same
 * thing, and the three private properties fold them into the rules that OnKeyPress applies. Only
 * typed keys pass through this filter.
 */
using System.Windows.Forms;

namespace WelviVio.Controls
{
    /// <summary>
    /// 数字类型：整数类只许输入整数，其余可输入小数
    /// </summary>
    public enum NumberType { Float, Double, Int, CAD, 小数, 小数_负, 整数, 整数_负, 双精度小数, 输入数字 }

    /// <summary>
    /// 正负号：正数类不许输入负号
    /// </summary>
    public enum SymbolSelect { None, Default, Only_Plus, Positive, 无, 正负数, 零与正数, 正 }

    /// <summary>
    /// 输入内容：数值类只许输入数字，字符类可输入任意字符
    /// </summary>
    public enum InputSelection { Number, Character, Only_Number, Yes, 仅数字, 任意输入, 数值, 输入数字, 输入所有字符 }

    /// <summary>
    /// 数值范围（最小值与最大值相同时不限）
    /// </summary>
    public class MostValue
    {
        public MostValue(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; private set; }
        public double Max { get; private set; }
    }

    /// <summary>
    /// 按设置限制输入的文本框
    /// </summary>
    public class HYTextBox : TextBox
    {
        /// <summary>小数位数，-1 不限</summary>
        public int Efficacious { get; set; } = -1;
        /// <summary>是否允许为空</summary>
        public bool IsEmpty { get; set; } = true;
        public bool IsInputMinus { get; set; } = true;
        public bool IsInputPlus { get; set; }
        public NumberType IsInt { get; set; }
        public InputSelection IsNumber { get; set; }
        public SymbolSelect IsPositive { get; set; }
        public bool IsRecord { get; set; }
        public bool IsRemoveZero { get; set; }
        public MostValue MostValue { get; set; } = new MostValue(0, 0);
        public string Prefix { get; set; }

        /// <summary>
        /// True for every IsNumber value except the three free-text members, so the default Number
        /// filters input.
        /// </summary>
        private bool NumbersOnly
        {
            get { return IsNumber != InputSelection.Character && IsNumber != InputSelection.任意输入 && IsNumber != InputSelection.输入所有字符; }
        }

        /// <summary>
        /// The default Float is not an integer type, so a decimal point is allowed unless IsInt is
        /// set to an integer member.
        /// </summary>
        private bool IntegerOnly
        {
            get { return IsInt == NumberType.Int || IsInt == NumberType.整数 || IsInt == NumberType.整数_负; }
        }

        /// <summary>
        /// A minus sign needs IsInputMinus and no positive-only symbol setting; the defaults (true,
        /// None) allow it.
        /// </summary>
        private bool MinusAllowed
        {
            get
            {
                return IsInputMinus && IsPositive != SymbolSelect.Only_Plus && IsPositive != SymbolSelect.Positive
                    && IsPositive != SymbolSelect.零与正数 && IsPositive != SymbolSelect.正;
            }
        }

        /// <summary>
        /// 数值输入时只放行数字、控制键、允许的小数点与正负号
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            if (NumbersOnly && !char.IsControl(c) && !char.IsDigit(c))
            {
                // A dot is accepted once in the whole text. A sign is accepted only with the caret
                // at position 0 and only if the text has none yet. For example, with text "12" and
                // the caret at 0, '-' is accepted and gives "-12"; with the caret at 2 it is
                // rejected.
                bool ok = (c == '.' && !IntegerOnly && !Text.Contains("."))
                    || (c == '-' && MinusAllowed && SelectionStart == 0 && !Text.Contains("-"))
                    || (c == '+' && IsInputPlus && SelectionStart == 0 && !Text.Contains("+"));
                // Handled = true drops the character. Digits and control keys such as Backspace
                // never reach this line, so they always pass.
                e.Handled = !ok;
            }
            // Called even for rejected keys, so KeyPress handlers still run and can see Handled.
            base.OnKeyPress(e);
        }
    }
}
