/*
 * Holds pipe specifications as a sorted set, so they iterate in the order HYPipeSpecification's
 * comparison defines, and any two that compare equal are kept once. WriteXml and ReadXml
 * round-trip the set through child "Specification" elements, each delegated to the item's own XML
 * methods.
 */
namespace WelviVio.MEP
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    public class HYPipeSpecifications : SortedSet<HYPipeSpecification>
    {
        public HYPipeSpecifications()
        {

        }
        public HYPipeSpecifications(IEnumerable<HYPipeSpecification> source) : base(source)
        {

        }
        /// <summary>
        /// 得到所有的规格口径
        /// </summary>
        /// <param name="dns"></param>
        public void GetAlDn(out SortedSet<int> dns)
        {
            // DNs go into a new SortedSet, so each nominal size appears once, ascending, even when
            // several specifications share it.
            dns = new SortedSet<int>();
            foreach (var hyPipeSpecification in this)
            {
                dns.Add(hyPipeSpecification.DN);
            }
        }
        /// <summary>
        /// 写出参数
        /// </summary>
        /// <param name="xe"></param>
        public void WriteXml(XElement xe)
        {
            foreach (var hyPipeSpecification in this)
            {
                XElement Specificationxe = new XElement("Specification");
                hyPipeSpecification.WriteXml(Specificationxe);
                xe.Add(Specificationxe);
            }
        }
        /// <summary>
        /// 读取参数
        /// </summary>
        /// <param name="xe"></param>
        public void ReadXml(XElement xe)
        {
            // Cleared first, so reading replaces the contents rather than merging; read items that
            // compare equal collapse to one.
            this.Clear();
            foreach (XElement Specificationxe in xe.Elements("Specification"))
            {
                HYPipeSpecification hyPipeSpecification = new HYPipeSpecification();
                hyPipeSpecification.ReadXml(Specificationxe);
                this.Add(hyPipeSpecification);
            }
        }
    }
}
