/*
 * Describes a pipe material with its roughness, type, naming fields and a list of pipe
 * specifications. Whole material lists move to and from an XML file whose root holds one Material
 * element per material. ReadAllMaterials and SaveAllMaterials call the per-material ReadXml and
 * WriteXml in turn. Description and Dentity are neither written nor read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Forms;

namespace WelviVio.MEP {
    public class HYMaterial {
        /// <summary>
        /// 管道系统名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 管道系统描述
        /// </summary>
        public string Description { get; set; }

        public double Dentity { get; set; }

        /// <summary>
        /// 粗糙度
        /// </summary>
        public double Roughness { get; set; }

        /// <summary>
        /// 管道类型
        /// </summary>
        public int TubeType { get; set; }

        /// <summary>
        /// 管道附注
        /// </summary>
        public string Annotate { get; set; }
        /// <summary>
        /// 用于建族names
        /// </summary>
        public string Segment { get; set; }

        public string Schedule { get; set; }

        /// <summary>
        /// 管道系统包含的管道的类型的集合
        /// </summary>
        public HYPipeSpecifications Specifications { get; set; }

        public void WriteXml(XElement xe) {
            try {
                // Description is not saved; a null Annotate, Segment or Schedule makes XAttribute
                // throw, and the catch passes the exception on to the caller.
                xe.Add(new XAttribute("Name", Name),
                new XAttribute("Type", TubeType),
                new XAttribute("Annotate", Annotate),
                new XAttribute("Roughness", Roughness),
                new XAttribute("Segment", Segment),
                new XAttribute("Schedule", Schedule));
                XElement specs = new XElement("Specifications");
                foreach (var spec in Specifications) {
                    XElement xeSpec = new XElement("Specification");
                    spec.WriteXml(xeSpec);
                    specs.Add(xeSpec);
                }
                xe.Add(specs);
            }
            catch {
                throw;
            }
        }

        /// <summary>
        /// A missing attribute or element makes the empty catch end the read silently, leaving the
        /// fields set so far changed and the rest as before. Specifications is cleared only after
        /// all six attributes are read, and every child of Specifications is read, whatever its
        /// name.
        /// </summary>
        public void ReadXml(XElement xe) {
            try {
                Name = xe.Attribute("Name").Value;
                // The explicit casts throw on text that is not a number, which the catch also
                // swallows.
                TubeType = (int)xe.Attribute("Type");
                Annotate = xe.Attribute("Annotate").Value;
                Roughness = (double)xe.Attribute("Roughness");
                Segment = xe.Attribute("Segment").Value;
                Schedule = xe.Attribute("Schedule").Value;
                if (Specifications == null) {
                    Specifications = new HYPipeSpecifications();
                }
                Specifications.Clear();
                var xeSpecs = xe.Element("Specifications");
                foreach (XElement xeSpec in xeSpecs.Elements()) {
                    HYPipeSpecification spec = new HYPipeSpecification();
                    spec.ReadXml(xeSpec);
                    Specifications.Add(spec);
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Returns null if the file cannot be loaded or parsed. A single bad material does not fail
        /// the call, because its ReadXml swallows the error and the half-read material is still
        /// added.
        /// </summary>
        public static List<HYMaterial> ReadAllMaterials(string dataFile) {
            try {
                List<HYMaterial> matls = new List<HYMaterial>();
                var xedoc = XElement.Load(dataFile);
                foreach (XElement xeMat in xedoc.Elements("Material")) {
                    HYMaterial mat = new HYMaterial();
                    mat.ReadXml(xeMat);
                    matls.Add(mat);
                }
                return matls;
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// Builds the whole tree in memory and saves only at the end, so a failure in any WriteXml
        /// leaves the file as it was and returns false.
        /// </summary>
        public static bool SaveAllMaterials(IEnumerable<HYMaterial> matls, string dataFile) {
            try {
                var xedoc = new XElement("HYPipeStandard");
                foreach (var matl in matls) {
                    var xeMatl = new XElement("Material");
                    matl.WriteXml(xeMatl);
                    xedoc.Add(xeMatl);
                }
                xedoc.Save(dataFile);
                return true;
            }
            catch {
                return false;
            }
        }
    }
}
