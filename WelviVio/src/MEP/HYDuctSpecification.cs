/*
 * Holds duct sizes as specifications read from a database row or reader or from XML, and keeps
 * them in a set sorted by size. The set can be narrowed by size factor, width range or height
 * range. It can pick the spec whose velocity at a given flow is closest to a design velocity, and
 * it can split rectangular specs into main and side candidate lists for a duct system option.
 * Filters return new sets or deferred queries over this set, so their results can be filtered
 * again before a velocity pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Linq;

namespace WelviVio.MEP {
    /// <summary>
    /// In a sorted set, ordering and equality come from CompareTo on Size alone, so two specs with
    /// equal sizes but different Id are the same element and the second Add is dropped.
    /// </summary>
    public struct HYDuctSpecification : IComparable {

        public HYTubeSize Size { get; set; }
        public int Id { get; set; }

        public static implicit operator HYTubeSize(HYDuctSpecification spec){
            return spec.Size; ;
        }

        public int CompareTo(object obj) {

            // Null or any other type sorts before this spec, since 1 is returned.
            if (obj == null || !(obj is HYDuctSpecification))
                return 1;
            HYDuctSpecification other = (HYDuctSpecification)obj;
            return Size.CompareTo(other.Size);

        }

        #region 与数据库交互

        /// <summary>
        /// Reads the columns Id, Shape, Width and Height; Shape is cast from its integer value to
        /// HYTubeShape.
        /// </summary>
        public static HYDuctSpecification FromDataRow(DataRow dr) {
            HYDuctSpecification Spec = new HYDuctSpecification();
            Spec.Id = Convert.ToInt32(dr["Id"]);
            var shape = (HYTubeShape)(Convert.ToInt32(dr["Shape"]));
            double width = Convert.ToDouble(dr["Width"]);
            double height = Convert.ToDouble(dr["Height"]);
            Spec.Size = new HYTubeSize(shape, width, height);
            return Spec;
        }

        public static HYDuctSpecification FromDataReader(IDataReader reader) {
            HYDuctSpecification Spec = new HYDuctSpecification();
            Spec.Id = Convert.ToInt32(reader["Id"]);
            var shape = (HYTubeShape)(Convert.ToInt32(reader["Shape"]));
            double width = Convert.ToDouble(reader["Width"]);
            double height = Convert.ToDouble(reader["Height"]);
            Spec.Size = new HYTubeSize(shape, width, height);
            return Spec;
        }

        /// <summary>
        /// Only the size is written, and the int casts truncate width and height, e.g. 320.7 is
        /// saved as 320; Id is not stored, and ReadXml leaves Id as it was.
        /// </summary>
        public void WriteXml(XElement xe) {
            xe.SetAttributeValue("Shape", (int)Size.Shape);
            xe.SetAttributeValue("Width", (int)Size.Width);
            xe.SetAttributeValue("Height", (int)Size.Height);
        }

        public void ReadXml(XElement xe) {
            // The explicit XAttribute casts throw if an attribute is missing or not an integer.
            int shapeValue = (int)xe.Attribute("Shape");

            int width = (int)xe.Attribute("Width");
            int height = (int)xe.Attribute("Height");
            Size = new HYTubeSize((HYTubeShape)shapeValue, width, height);
        }
        #endregion
    }


    public class HYDuctSpecifications:SortedSet<HYDuctSpecification> {

        public HYDuctSpecifications() {

        }

        public HYDuctSpecifications( IEnumerable<HYDuctSpecification> source) 
            : base(source) {

        }

        public void GetAllWidth(out SortedSet<int> widths) {
            widths = new SortedSet<int>();
            foreach (var ductSpec in this) {
                widths.Add((int)ductSpec.Size.Width);
            }
        }

        public void GetAllHeight(out SortedSet<int> heights) {
            heights = new SortedSet<int>();
            foreach (var ductSpec in this) {
                heights.Add((int)ductSpec.Size.Height);
            }
        }

        /// <summary>
        /// 按风管系统设置筛选出一个HYDuctSpec的列表
        /// 宽高比高于rectFactor-rectFactorDeviation的行将被去掉
        /// </summary>
        public HYDuctSpecifications GetMatchSpecificationsByFactor(double rectFactor = 4, double rectFactorDeviation = 1) {
            // Keeps specs whose Factor lies strictly within rectFactorDeviation + 0.5 of
            // rectFactor; with the defaults 4 and 1 that is 2.5 < Factor < 5.5. The descending
            // order is lost once the result is put back into a sorted set.
            var enumerable = from sec in this
                             where Math.Abs(sec.Size.Factor - rectFactor) < 0.5 + rectFactorDeviation
                             orderby sec descending
                             select sec;
            if (enumerable == null)
                return null;
            return new HYDuctSpecifications(enumerable);
        }

        /// <summary>
        /// 按风管系统设置筛选出一个HYDuctSpec的列表
        /// 宽度 高度超出设置的将被去掉
        /// </summary>
        public HYDuctSpecifications GetMatchSpecificationsByWidth(HYRange widthRange) {
            var enumerable = from sec in this
                             where widthRange.Test(sec.Size.Width) == 0
                             select sec;
            return new HYDuctSpecifications(enumerable);
        }

        /// <summary>
        /// 按风管系统设置筛选出一个HYDuctSpec的列表
        /// 宽度 高度超出设置的将被去掉
        /// </summary>
        public HYDuctSpecifications GetMatchSpecificationsByHeight(HYRange heightRange) {
            var enumerable = from sec in this
                             where heightRange.Test(sec.Size.Height) == 0
                             select sec;


            return new HYDuctSpecifications(enumerable);
        }

        /// <summary>
        /// 从HYDuctSpec的列表中筛选出一个合适的HYDuctSpec
        /// 合适的规则是：其速度与设计速度最接近
        /// </summary>
        public HYDuctSpecification SelectSectionByVelocity(double flow, double designVelocity) {
            // Starts with Max, so an empty set returns Max without entering the loop. The strict >
            // keeps the first of equally close specs in ascending size order: specs giving 4.5 and
            // 5.5 against a design of 5 tie at 0.5, and the one met first is kept.
            double minDeviationVel = double.MaxValue;
            HYDuctSpecification minVelSpec = Max;
            foreach (var spec in this) {
                var curVel = spec.Size.GetVelocity(flow);
                double deviation = Math.Abs(curVel - designVelocity);
                if (minDeviationVel > deviation) {
                    minDeviationVel = deviation;
                    minVelSpec = spec;
                }
            }
            return minVelSpec;
        }

        /// <summary>
        /// 从数据读取器中加载有效的风管规格
        /// </summary>
        public void Load(IDataReader reader) {
            // Replaces the whole content; rows whose size is not IsValid are dropped, and so are
            // rows whose size equals one already added.
            Clear();
            while (reader.Read()) {
                var spec = HYDuctSpecification.FromDataReader(reader);
                if (spec.Size.IsValid)
                    Add(spec);
            }
        }

        public void WriteXml(XElement xe) {
            foreach (HYDuctSpecification spec in this) {
                var xeSpec = new XElement("Specification");
                spec.WriteXml(xeSpec);
                xe.Add(xeSpec);
            }
        }

        public void ReadXml(XElement xe) {
            // Clears first, then reads each child named Specification; each new spec keeps Id 0,
            // as ReadXml does not set it.
            Clear();
            var xeSpecs = xe.Elements("Specification");
            foreach (var xeSpec in xeSpecs) {
                HYDuctSpecification spec = new HYDuctSpecification();
                spec.ReadXml(xeSpec);
                Add(spec);
            }
        }

        /// <summary>
        /// 从风管规格中筛选出一个满足条件的矩形风管规格的列表
        /// </summary>
        public bool FilterRectangularSpecs(HYDuctSystemOption Option, out IEnumerable<HYDuctSpecification> mainSize, out IEnumerable<HYDuctSpecification> sideSize) {
            // Returns true or throws: each stage that leaves nothing raises an Exception with a
            // message for the user. The queries are deferred, so Count() runs each filter here,
            // and the returned enumerables run again over this set when the caller enumerates
            // them.
            var sizes = from sec in this
                        where sec.Size.Shape == HYTubeShape.Rectangular
                        select sec;

            if (sizes == null || sizes.Count() == 0)
                throw new Exception("没有矩形风管数据，请首先设置风管管径！");

            IEnumerable<HYDuctSpecification> temp;
            // 按"宽高比"选择管道尺寸
            if (Option.RectRactorEnable) {
                temp = GetMatchByFactor(sizes, Option.RectFactor, Option.RectFactorDeviation);
            }
            else
                temp = sizes;

            if (temp == null || temp.Count() == 0)
                throw new Exception("宽高比设置不合理，过滤不到管径。请重新设置。");

            // Main and side lists are both taken from the factor result, each by its own height
            // range, so a spec can appear in both.
            mainSize = temp;
            // 进一步选择管道范围
            if (Option.MainRangeEnable) {
                mainSize = GetMatchByHeight(temp, Option.MainRange);
            }

            if (mainSize == null || mainSize.Count() == 0)
                throw new Exception("主管高度范围设置不合理，过滤不到管径，请重新设置。");

            sideSize = temp;
            // 进一步选择管道范围
            if (Option.SideRangeEnable) {
                sideSize = GetMatchByHeight(temp, Option.SideRange);
            }

            if (sideSize == null || sideSize.Count() == 0) {
                throw new Exception("支管高度范围设置不合理，过滤不到管径，请重新设置。");
            }
            return true;
        }

        /// <summary>
        /// Same window as GetMatchSpecificationsByFactor, but ordered largest size first and
        /// returned as a query, so that order is kept.
        /// </summary>
        IEnumerable<HYDuctSpecification> GetMatchByFactor(IEnumerable<HYDuctSpecification> source, double factor, double factorDeviation) {
            var enumerable = from sz in source
                             where Math.Abs(sz.Size.Factor - factor) < factorDeviation + 0.5
                             orderby sz.Size descending
                             select sz;
            return enumerable;
        }

        /// <summary>
        /// Largest size first; keeps heights for which Test returns 0.
        /// </summary>
        IEnumerable<HYDuctSpecification> GetMatchByHeight(IEnumerable<HYDuctSpecification> source, HYRange range) {
            var enumerable = from sz in source
                             where range.Test(sz.Size.Height) == 0
                             orderby sz.Size descending
                             select sz;
            return enumerable;
        }
    }
}
