/*
 * Mutable record describing one check finding: which check type and item, the element involved,
 * its location and the source document. Both constructors set the ids to 0, the descriptive
 * strings to empty, ElemID to InvalidElementId and Min and Max to XYZ.Zero. Both leave
 * CollisionElementID, checkElement, ElemIdSec and SubCheckItemIDs null.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Belrovik.UI.Utils
{
    /// <summary>
    /// 报告数据集合，永远不会改变的数据初始化在构造函数中
    /// </summary>
    public class ReportDataBase
    {
        private DateTime m_FileDateTime = new DateTime();
        private string m_strDocPathName = string.Empty;

        /// <summary>
        /// Leaves DocPathName empty and CheckDateTime and FileDateTime at default(DateTime). Only
        /// this constructor sets ElemGUID, from Guid.Empty; the other leaves it null.
        /// </summary>
        public ReportDataBase()
        {
            
            this.CheckTypeID = 0;
            this.CheckSubTypeID = 0;
            this.WarningName = string.Empty;
            this.WarningDescription = string.Empty;
            this.ScreenShotPathName = string.Empty;
            this.ElemName = string.Empty;
            this.ElemID = ElementId.InvalidElementId;
            this.Major = string.Empty;
            this.SpecialWarningName = string.Empty;
            this.Axis = string.Empty;
            this.LevelName = string.Empty;
            this.ModifyAttrName = string.Empty;
            Guid gu = Guid.Empty;
            this.ElemGUID = gu.ToString();
            this.Min = XYZ.Zero;
            this.Max = XYZ.Zero;
        }

        /// <summary>
        /// Stamps CheckDateTime with the current local time and reads the document file's last
        /// write time into FileDateTime.
        /// </summary>
        public ReportDataBase(string strDocPathName)
        {
            //初始化私有成员
            this.CheckDateTime = DateTime.Now;
            this.m_strDocPathName = strDocPathName;
            // Errors such as a null or malformed path are swallowed, leaving FileDateTime at
            // default(DateTime).
            try
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(this.DocPathName);
                this.m_FileDateTime = fileInfo.LastWriteTime;
            }
            catch
            {
            }
            this.CheckTypeID = 0;
            this.CheckSubTypeID = 0;
            this.WarningName = string.Empty;
            this.WarningDescription = string.Empty;
            this.ScreenShotPathName = string.Empty;
            this.ElemName = string.Empty;
            this.ElemID = ElementId.InvalidElementId;
            this.Major = string.Empty;
            this.SpecialWarningName = string.Empty;
            this.Axis = string.Empty;
            this.LevelName = string.Empty;
            this.ModifyAttrName = string.Empty;
            this.Min = XYZ.Zero;
            this.Max = XYZ.Zero;
        }
        public ElementId CollisionElementID { get; set; }//碰撞
        public XYZ Min { get; set; }//碰撞点
        public XYZ Max { get; set; }//碰撞点
        public Element checkElement { get; set; }          //错误元素
        public string ElemGUID { get; set; }                //元素GUID
        public string SpecialWarningName { get; set; }
        public string Axis { get; set; }            // 轴网
        public string LevelName { get; set; }       // 楼层
        public ushort CheckTypeID { get; set; }     // 检查类型ID
        public ushort CheckSubTypeID { get; set; }  // 检查项目ID
        public string WarningName { get; set; }     // 检查项对应的错误名
        public string WarningDescription { get; set; } // 检查项对应的错误描述
        public string ScreenShotPathName { get; set; } // 截图文件名
        public string ElemName { get; set; }        // 元素的名称
        public ElementId ElemID { get; set; }       // 元素的ID
        /// <summary>
        /// Stays null until assigned, so callers must create the list before adding ids.
        /// </summary>
        public List<ElementId> ElemIdSec { get; set; } // 关联的元素的ID
        public string Major { get; set; }           // 专业的名称

        /// <summary>
        /// Setting DocPathName later does not refresh FileDateTime, which only the path constructor
        /// reads.
        /// </summary>
        public string DocPathName
        {
            get { return m_strDocPathName; }
            set { m_strDocPathName = value; }
        }
        public DateTime FileDateTime
        {
            get { return m_FileDateTime; }
            set { m_FileDateTime = value; }
        }
        public DateTime CheckDateTime { get; set; }

        public string ModifyAttrName { get; set; }

        public List<ushort> SubCheckItemIDs { get; set; } 
    }
}
