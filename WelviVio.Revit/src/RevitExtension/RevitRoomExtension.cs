/*
 * Looks up a room's LevelId in its own document, returning null when no element matches or it is
 * not a Level.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace WelviVio.Revit.RevitExtension
{
    public static class RevitRoomExtension
    {
        static public Level GetLevel(this Room revitRoom)
        {
            Autodesk.Revit.DB.Level lvl = null;
            Document doc = revitRoom.Document;
            lvl = doc.GetElementById(revitRoom.LevelId) as Autodesk.Revit.DB.Level;
            return lvl;
        }
    }
}
