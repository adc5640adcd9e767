/*
 * Finds the two main-entrance doors of a model and measures the height between them.
 * GetMainEntryDoors runs only on documents that IsArchF1Rvt accepts by file name. It groups door
 * instances by their type's door height and takes one door from each of the two tallest height
 * groups. Both GetMainEntryHeight overloads then read the Z coordinates of exactly two doors'
 * location points and return the absolute difference, or -1 when that cannot be done. The
 * document-only overload returns Revit internal feet, while the list overload converts the result
 * to millimetres.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CommonMethod
{
    public class MainEntryUntils
    {
        /// <summary>
        /// 获取主入口实际高度
        /// </summary>
        public static double GetMainEntryHeight(Document doc)
        {
            // -1 is the failure result: it stays unchanged when there are not exactly two doors,
            // when an element is not a FamilyInstance, or when the try block throws, for example
            // because a door's Location is not a LocationPoint.
            double dMainEntryHeight = -1;
            // Called outside the try, so an exception while collecting doors reaches the caller
            // instead of becoming -1.
            List<ElementId> dictMain = GetMainEntryDoors(doc);
            try
            {
                if (dictMain.Count == 2)
                {
                    FamilyInstance fInstanceFirstMain = doc.GetElement(dictMain[0]) as FamilyInstance;
                    FamilyInstance fInstanceSecondMain = doc.GetElement(dictMain[1]) as FamilyInstance;
                    if (fInstanceFirstMain != null && fInstanceSecondMain != null)
                    {
                        LocationPoint locationFirstMainPoint = fInstanceFirstMain.Location as LocationPoint;
                        LocationPoint locationSecondMainPoint = fInstanceSecondMain.Location as LocationPoint;
                        // The result stays in Revit internal feet; e.g. Z values 0 and 1.5 give
                        // 1.5.
                        dMainEntryHeight = Math.Abs(locationFirstMainPoint.Point.Z - locationSecondMainPoint.Point.Z);
                    }
                }
            }
            catch { /*ignore*/}
            finally { }
            return dMainEntryHeight;
        }

        /// <summary>
        /// 获取主入口实际高度
        /// </summary>
        public static double GetMainEntryHeight(List<ElementId> arMain, Document doc)
        {
            double dMainEntryHeight = -1;
            try
            {
                if (arMain.Count == 2)
                {
                    FamilyInstance fInstanceFirstMain = doc.GetElement(arMain[0]) as FamilyInstance;
                    FamilyInstance fInstanceSecondMain = doc.GetElement(arMain[1]) as FamilyInstance;
                    if (fInstanceFirstMain != null && fInstanceSecondMain != null)
                    {
                        LocationPoint locationFirstMainPoint = fInstanceFirstMain.Location as LocationPoint;
                        LocationPoint locationSecondMainPoint = fInstanceSecondMain.Location as LocationPoint;
                        // Multiplying by 304.8 turns the foot difference into millimetres: Z
                        // values 0 and 1.5 ft give 1.5 × 304.8 = 457.2.
                        dMainEntryHeight = (Math.Abs(locationFirstMainPoint.Point.Z - locationSecondMainPoint.Point.Z) * 304.8);

                    }
                }
            }
            catch { /*ignore*/}
            finally { }
            return dMainEntryHeight;
        }

        /// <summary>
        /// 获取主入口门
        /// </summary>
        public static List<ElementId> GetMainEntryDoors(Document doc)
        {
            // Stays empty for documents not recognised as the F1 architectural file, and when
            // fewer than two distinct door heights exist.
            List<ElementId> ar = new List<ElementId>();
            // 判断图纸文件是否是建筑F1层图纸
            if (IsArchF1Rvt(doc))
            {
                FilteredElementCollector fecDoors = new FilteredElementCollector(doc);
                List<Element> doorslist = fecDoors.OfCategory(BuiltInCategory.OST_Doors).OfClass(typeof(FamilyInstance)).ToElements().ToList();
                Dictionary<double, List<ElementId>> dictDoors = new Dictionary<double, List<ElementId>>();
                foreach (Element element in doorslist)
                {
                    var family = element as FamilyInstance;
                    if (family != null)
                    {
                        var symbol = family.Symbol;
                        if (symbol != null)
                        {
                            // Doors whose family name contains "卷帘" are left out of the grouping
                            // entirely.
                            int idxCute = symbol.Family.Name.IndexOf("卷帘");
                            if (idxCute != -1)
                            {
                                continue;
                            }
                            // Height comes from the door type, not the instance, so every instance
                            // of one type lands in the same group.
                            var paraHeight = symbol.get_Parameter(BuiltInParameter.DOOR_HEIGHT);
                            if (paraHeight != null)
                            {
                                double dHeight = paraHeight.AsDouble();
                                // Doors share a group only when their height doubles are exactly
                                // equal; the first door seen for a height stays first in its list.
                                if (!dictDoors.ContainsKey(dHeight))
                                {
                                    List<ElementId> tempDoors = new List<ElementId>();
                                    tempDoors.Add(family.Id);
                                    dictDoors.Add(dHeight, tempDoors);
                                }
                                else
                                {
                                    dictDoors[dHeight].Add(family.Id);

                                }
                            }
                        }
                    }
                }
                // 根据高度倒叙
                dictDoors = dictDoors.OrderByDescending(d => d.Key).ToDictionary(k => k.Key, v => v.Value);
                int dictCount = dictDoors.Count;
                // Two doors of the same height make only one key, so they are not enough; at least
                // two distinct heights are needed.
                if (2 > dictCount)
                {
                    return ar;
                }
                else
                {
                    for (int i = 0; i < 2; i++)
                    {
                        // Takes the first-collected door of the tallest and of the second-tallest
                        // height; e.g. heights 3.0, 2.4, 2.4, 2.1 yield the 3.0 door and the
                        // earlier of the 2.4 doors.
                        ar.Add(dictDoors.ElementAt(i).Value.First());
                    }

                }
            }
            return ar;
        }

        public static bool IsArchF1Rvt(Document doc)
        {
            bool bIsF1Rvt = false;
            if (doc == null)
            {
                return bIsF1Rvt;
            }
            try
            {
                string docPath = doc.PathName;

                string docName = Path.GetFileNameWithoutExtension(docPath);
                // Recognition rests only on the file name without extension containing "AR-F01",
                // compared case-sensitively; any exception from path handling leaves the result
                // false.
                if (docName.Contains("AR-F01"))
                {
                    bIsF1Rvt = true;
                }
            }
            catch { /*ignore*/}
            finally { }
            return bIsF1Rvt;
        }
    }
}
