/*
 * Models an HVAC network as a tree of components. Each component has one upstream link and up to
 * three downstream links: a main successor and two side branches. HYSystem collects the tree into
 * a dictionary keyed by component Id. ConstructSystem hands the first component to AddToSystem,
 * which recurses through Next, Side1 and Side2 to register each node it reaches. Terminals, tubes
 * and branches are then computed on first request from that dictionary and cached. Flow is summed
 * from the leaves back toward the first component, and Check runs flow, velocity, attachment and
 * tube calculations in a fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.Linq;

namespace WelviVio.MEP
{
    /// <summary>
    /// Base node of the tree. Previous points upstream, while Next, Side1 and Side2 point
    /// downstream and can only be set through SetNext and SetSide, which also set the child's back
    /// link and Place.
    /// </summary>
    public abstract class HYComponent : IXmlSerializable {

        /// <summary>
        /// 构件Id，唯一
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 构件名称，非唯一
        /// </summary>
        protected string m_Name;
        public virtual string Name {
            get {
                return m_Name;
            }

            set {
                m_Name = value;
            }
        }

        /// <summary>
        /// Branch level of the component. SetNext copies it unchanged to the successor, and SetSide
        /// moves a side child one level down through Down.
        /// </summary>
        public HYBranchPlace Place { get; set; }
        /// <summary>
        /// 构件序号，表示在一个主管段上是第几个构件。
        /// 该属性主要是为了在导出Excel的时候动态输出属性内容为排序
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 管段尺寸
        /// </summary>
        protected HYTubeSize m_Size = new HYTubeSize();
        public HYTubeSize Size {
            get {
                return m_Size;
            }

            set {
                m_Size = value;
            }
        }

        /// <summary>
        /// 风量
        /// </summary>
        public double Flow { get; set; }

        /// <summary>
        /// The label joins Name and Index with nothing between them, so Name "Tube" with Index 3
        /// gives "Tube3".
        /// </summary>
        public virtual string GetShowString() {
            return Name + Index.ToString();
        }

        /// <summary>
        /// 序列
        /// </summary>
        protected HYComponent m_Previous = null;

        /// <summary>
        /// Unlike the downstream links, this has a public setter, so assigning it directly leaves
        /// the parent's Next and side slots untouched.
        /// </summary>
        public HYComponent Previous {
            get {
                return m_Previous;
            }
            set {
                m_Previous = value;
            }
        }

        protected HYComponent m_Next = null;
        public HYComponent Next {
            get {
                return m_Next;
            }
        }

        protected HYComponent m_Side1 = null;
        public HYComponent Side1 {
            get {
                return m_Side1;
            }
        }

        protected HYComponent m_Side2 = null;
        public HYComponent Side2 {
            get {
                return m_Side2;
            }
        }

        /// <summary>
        /// 是不是末端
        /// 只要Next没有，就是末端
        /// </summary>
        public bool IsTerminal {
            // Only m_Next is checked, so a component that has side branches but no Next still
            // counts as a terminal.
            get {
                return m_Next == null;
            }
        }

        /// <summary>
        /// Moves one level toward the main line: SideSide becomes Side, and every other value, Side
        /// included, becomes Main.
        /// </summary>
        public static HYBranchPlace Up(HYBranchPlace p) {
            if (HYBranchPlace.SideSide == p)
                return HYBranchPlace.Side;
            else
                return HYBranchPlace.Main;
        }

        /// <summary>
        /// Moves one level away from the main line: Main becomes Side and any other value becomes
        /// SideSide, so SideSide stays SideSide.
        /// </summary>
        public static HYBranchPlace Down(HYBranchPlace p) {
            if (p == HYBranchPlace.Main)
                return HYBranchPlace.Side;
            else
                return HYBranchPlace.SideSide;
        }

        /// <summary>
        /// Passing null clears Next here, but the old successor keeps this as its Previous.
        /// </summary>
        public void SetNext(HYComponent next) {
            m_Next = next;
            if (next != null) {
                next.m_Previous = this;
                // The successor continues on the same branch level as this component.
                next.Place = this.Place;
            }
        }

        /// <summary>
        /// Index 0 fills Side1 and index 1 fills Side2. Any other index stores nothing, yet a
        /// non-null side still gets this as its Previous and a lower Place.
        /// </summary>
        public void SetSide(HYComponent side, int index = 0) {
            switch(index) {
                case 0:
                    m_Side1 = side;
                    break;
                case 1:
                    m_Side2 = side;
                    break;
            }
            if (side != null) {
                side.m_Previous = this;
                side.Place = Down(this.Place);
            }

        }

        /// <summary>
        /// Registers this node first and then recurses depth-first through Next, Side1 and Side2.
        /// HYSystem.Add overwrites an existing entry, so two nodes sharing an Id leave only the one
        /// visited last.
        /// </summary>
        public virtual void AddToSystem(HYSystem hySystem) {
            hySystem.Add(this);
            if (m_Next != null) {
                m_Next.AddToSystem(hySystem);
            }
            if (m_Side1 != null) {
                m_Side1.AddToSystem(hySystem);
            }
            if (m_Side2 != null) {
                m_Side2.AddToSystem(hySystem);
            }
        }

        /// <summary>
        /// 构建系统中构件编号
        /// </summary>
        /// <param name="index">上一个构件的编号，从1开始</param>
        /// <returns></returns>
        public virtual void RebuildIndex(ref int index) { 
            // The base version numbers nothing itself. It passes the counter down Next, then
            // Side1, then Side2, and because the counter is passed by ref, any increment made
            // along the walk is seen by every node visited after it.
            if (m_Next != null) {
                m_Next.RebuildIndex(ref index);
            }
            if (m_Side1 != null) {
                m_Side1.RebuildIndex(ref index);
            }
            if (m_Side2 != null) {
                m_Side2.RebuildIndex(ref index);
            }
        }

        /// <summary>
        /// 根据节点风量向后分配风量
        ///  不允许从末端二次设定，末端只能为0或者指定值。因为不支持通风机的拆分
        /// </summary>
        public virtual void ReAllocateFlow() {
            // Post-order sum: the children are settled first, and their flows are then added
            // together for comparison with this node's own Flow.
            double flow = 0;
            // 对主线进行赋值
            if (m_Next != null) {
                m_Next.ReAllocateFlow();
                flow = m_Next.Flow;
            }
            // 对两个支线进行类似操作
            if (m_Side1 != null) {
                m_Side1.ReAllocateFlow();
                flow += m_Side1.Flow;
            }
            if (m_Side2 != null) {
                m_Side2.ReAllocateFlow();
                flow += m_Side2.Flow;
            }
            //注意！仅当通管段后续消耗风量大于当前设置风量的时候赋值更大的风量，而不更新小风量。保证大风量的传递
            //同时反算出通风机所需风量。风量不回算到末端
            if (flow > this.Flow) {
                // Example: a node preset to 500 whose children hold 200 and 150 keeps 500, but
                // children at 400 and 300 raise it to 700. A terminal sums to 0 and keeps its
                // preset value.
                Flow = flow;
            }
        }

        /// <summary>
        /// 根据节点风量向后分配风量
        /// 全局性的重新分配
        /// </summary>
        public virtual void AllocateFlow() {
            // Unlike ReAllocateFlow, this overwrites Flow with the children's sum even when the
            // sum is smaller. Children at 200 and 150 turn a preset 500 into 350, and a node with
            // no children ends with 0.
            double flow = 0;
            // 对主线进行赋值
            if (m_Next != null) {
                m_Next.AllocateFlow();
                flow = m_Next.Flow;
            }
            // 对两个支线进行类似操作
            if (m_Side1 != null) {
                m_Side1.AllocateFlow();
                flow += m_Side1.Flow;
            }
            if (m_Side2 != null) {
                m_Side2.AllocateFlow();
                flow += m_Side2.Flow;
            }
            Flow = flow;
        }

        /// <summary>
        /// Empty hook for per-component calculation. HYSystem.Check calls it on non-tube components
        /// before it calls it on tubes.
        /// </summary>
        public virtual void Cal(HYSystemOption op) { }

        /// <summary>
        /// 获取XML的schema
        /// </summary>
        /// <returns></returns>
        public System.Xml.Schema.XmlSchema GetSchema() {
            // Returning null is the usual choice for IXmlSerializable implementations.
            return null;
        }

        /// <summary>
        /// 读XML，子类根据需要实现具体逻辑，父类的读必须在子类读之前调用，这样可以防止XML文件头的标签被父类读取
        /// </summary>
        /// <param name="reader"></param>
        public virtual void ReadXml(XmlReader reader) {

        }

        /// <summary>
        /// 写XML
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer) {
            
        }

    }

    /// <summary>
    /// 暖通系统类
    /// </summary>
    public class HYSystem : Dictionary<int, HYComponent> {
        /// <summary>
        /// Root of the tree. BuildIndex and ReAllocateFlow do nothing when it is null, and Design
        /// and Check return false.
        /// </summary>
        protected HYComponent m_First = null; //第一个构件

        /// <summary>
        /// 系统编号
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 系统名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorString { get; set; }

        /// <summary>
        /// Filled on the first read of Terminals. It holds a deferred Where query over Values, so
        /// each enumeration reflects the dictionary's current contents.
        /// </summary>
        protected IEnumerable<HYComponent> m_Terminals = null;

        /// <summary>
        /// 第一个系统构建
        /// </summary>
        public HYComponent First {
            get {
                return m_First;
            }

            set {
                m_First = value;
            }
        }
        /// <summary>
        /// 获取所有构建
        /// </summary>
        public IEnumerable<HYComponent> Objects {
            get { return this.Values; }
        }
        /// <summary>
        /// 获取所有构建的Id
        /// </summary>
        public IEnumerable<int> Ids {
            get { return this.Keys; }
        }
        /// <summary>
        /// 获取所有末端构件
        /// </summary>
        public IEnumerable<HYComponent> Terminals {
            get {
                if (m_Terminals == null) { 
                    GetAllTerminals();//计算所有末端构件
                }
                return m_Terminals;
            }
        }
        // 子类可以改造该属性来支持不同的分支分类
        protected IEnumerable<HYBranch> m_Branches = null;
        /// <summary>
        /// 获取支路
        /// </summary>
        public IEnumerable<HYBranch> Branches {
            get {
                // Built once on first access. Unlike the terminal and tube queries, the result is
                // a List, so it is a snapshot taken at that moment.
                if (m_Branches == null) {
                    GetAllBranches();
                }
                return m_Branches;
            }
        }

        /// <summary>
        /// 筛选出所有管段
        /// </summary>
        protected IEnumerable<HYTube> m_Tubes = null;
        /// <summary>
        /// 获取所有管段，递增序号排序
        /// </summary>
        public IEnumerable<HYTube> Tubes {
            get {
                // Like Terminals, this is a deferred query, here ordered by Index.
                if (m_Tubes == null) {
                    GetAllTubes();
                }
                return m_Tubes;
            }
        }

        /// <summary>
        /// 从一个构件开始构建一个暖通系统
        /// </summary>
        /// <param name="firstComp"></param>
        /// <returns></returns>
        public static HYSystem ConstructSystem(HYComponent firstComp) {
            // Any exception during construction or traversal is swallowed and null is returned. A
            // null firstComp also ends here because calling AddToSystem on it throws.
            try {
                HYSystem newSystem = new HYSystem();
                newSystem.First = firstComp;
                // 自动生成所有构件
                firstComp.AddToSystem(newSystem);
                // 返回构建
                return newSystem;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Hides Dictionary.Add so that a repeated Id overwrites the stored component instead of
        /// throwing. A null comp throws when comp.Id is read.
        /// </summary>
        public new void Add(HYComponent comp) {
            if (this.ContainsKey(comp.Id)) {
                this[comp.Id] = comp;
            } else {
                base.Add(comp.Id, comp);
            }
        }

        public bool Contains(HYComponent comp) {
            return this.ContainsKey(comp.Id);
        }
        public new bool Contains(int id) {
            return this.ContainsKey(id);
        }

        /// <summary>
        /// A missing Id raises the indexer's KeyNotFoundException, which is turned into null.
        /// </summary>
        public HYComponent GetComponentById(int id) {
            try{
                return this[id];
            }catch {
                return null;
            }
        }

        /// <summary>
        /// Linear scan for the first component with a matching Index, in dictionary enumeration
        /// order. If there is no match, First throws and the method returns null.
        /// </summary>
        public HYComponent GetComponentByIndex(int index) {
            try{
                IEnumerable<HYComponent> selections = Values.Where(c => c.Index == index);
                return selections.First();
            }catch {
                return null;
            }
        }

        /// <summary>
        /// 获取所有末端构件，需要筛选
        /// </summary>
        protected virtual void GetAllTerminals() {
            m_Terminals = Values.Where(t => t.IsTerminal);
        }

        protected virtual void GetAllTubes() {
            // Keeps only HYTube instances and sorts them by ascending Index. OrderBy is stable, so
            // equal indexes keep dictionary order.
            m_Tubes = Values.Where(t => t is HYTube).OrderBy(t => t.Index).Select(t => t as HYTube);
        }

        /// <summary>
        /// 获取所有支路
        /// </summary>
        /// <returns></returns>
        public virtual void GetAllBranches() {
            // Builds one branch per terminal, sorts the branches with HYBranchLengthComparer and
            // numbers them from 1 in that sorted order. For example, three terminals give branches
            // numbered 1, 2 and 3 in comparer order.
            var terminals = Terminals;
            List<HYBranch> branchs = new List<HYBranch>();
            foreach (var terminal in terminals) {
                branchs.Add(HYBranch.BuildBranch(terminal));
            }
            //排序支路
            branchs.Sort(new HYBranchLengthComparer());
            int i = 1;
            foreach (var branch in branchs) {
                branch.Index = i++;
            }
            m_Branches = branchs;
        }

        /// <summary>
        /// Reads through Branches, so the branches are built if needed. An empty set makes First
        /// throw, and the method returns null.
        /// </summary>
        public HYBranch GetLongestBranch() {
            IOrderedEnumerable<HYBranch> sorted;
            HYBranch result;
            try{
                sorted = Branches.OrderByDescending(branch => branch.Length);
                result = sorted.First();
            }catch {
                return null;
            }
            return result;
        }

        public HYBranch GetMaxResistanceBranch() {
            IOrderedEnumerable<HYBranch> sorted;
            HYBranch result;
            try{
                // Reads m_Branches directly, so the branches must already have been built through
                // Branches or GetAllBranches. If the field is still null, OrderByDescending throws
                // and null is returned.
                sorted = m_Branches.OrderByDescending(branch => branch.Resistance);
                result = sorted.First();
            }catch {
                return null;
            }
            return result;
        }

        public HYBranch GetMostUnbalancedBranch() {
            IOrderedEnumerable<HYBranch> sorted;
            HYBranch result;
            try{
                // Same access rule as above. UnbalanceRate reflects the last CalBranch run.
                sorted = m_Branches.OrderByDescending(branch => branch.UnbalanceRate);
                result = sorted.First();
            }catch {
                return null;
            }
            return result;
        }

        /// <summary>
        /// 为系统中的构件建立序号,根据构建的关系生成
        /// </summary>
        public virtual void BuildIndex() {
            // The counter starts at 1 and is shared by ref across the whole walk from the root.
            int index = 1;
            if (m_First != null) {
                m_First.RebuildIndex(ref index);
            }
        }

        /// <summary>
        /// 重新分配风量，通过流量反算通风机风量
        /// </summary>
        public virtual void ReAllocateFlow() {
            if (m_First != null) {
                m_First.ReAllocateFlow();
            }
        }


        /// <summary>
        /// 设计
        /// </summary>
        /// <param name="option"></param>
        /// <returns></returns>
        public virtual bool Design(HYSystemOption option) {
            if (m_First == null || option == null) return false;
            // Design runs only the reverse flow allocation. Tube and attachment calculations are
            // left to Check.
            m_First.ReAllocateFlow();

            return true;
        }

        /// <summary>
        /// 校核
        /// </summary>
        /// <param name="option"></param>
        /// <returns></returns>
        public virtual bool Check(HYSystemOption option) {
            if (m_First == null || option == null) return false;
            // The order is: settle flows, compute tube velocities, calculate non-tube components,
            // then calculate tubes. HYFitting.Cal passes its coefficient to its host tube, so each
            // tube has received its attachments before tube.Cal runs.
            m_First.ReAllocateFlow();

            foreach (var tube in this.Tubes) {
                tube.CalVelocity();
            }
            this.CalAttachedObjects(option);
            foreach (var tube in Tubes) {
                tube.Cal(option);
            }
            return true;
        }

        /// <summary>
        /// 计算附加构建的阻力损失，注意！管段上的附加构建应继承于HYAttachment
        /// </summary>
        /// <param name="option"></param>
        public void CalAttachedObjects(HYSystemOption option) {
            // Every component that is not an HYTube gets Cal, which does nothing in the base
            // class.
            var attachments = Values.Where<HYComponent>(att => !(att is HYTube));
            foreach (var attachment in attachments) {
                attachment.Cal(option);
            }
        }

        /// <summary>
        /// 计算支路阻力，每次修改后应重新调用
        /// </summary>
        public virtual void CalBranch() {
            // Requires m_Branches to be built already. Every branch computes its resistance before
            // any unbalance rate is taken.
            foreach(var branch in m_Branches) {
                branch.Cal();
            }
            // The maximum is found only after all the Cal calls because it sorts on the freshly
            // computed Resistance.
            HYBranch maxBranch = GetMaxResistanceBranch();
            foreach(var branch in m_Branches) {
                branch.CalUnbalanceRate(maxBranch.Resistance);
            }
        }
    }
}
