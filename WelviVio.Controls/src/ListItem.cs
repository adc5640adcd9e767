namespace WelviVio.Controls
{
    /// <summary>
    /// 列表项：显示文字与对应的值
    /// </summary>
    public class ListItem
    {
        private readonly string text;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="text">显示文字</param>
        /// <param name="value">值</param>
        public ListItem(string text, string value)
        {
            this.text = text;
            Value = value;
        }

        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// 列表中显示的文字
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }
}
