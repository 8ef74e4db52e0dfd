/*
 * Plain data classes for strokes: the base holds a stroke's place in the command tree (ParentID,
 * StrokeID), its description, start coordinates and points, and each subclass adds what its
 * command needs. Dragon saves and loads these fields, and a RootStroke keeps its children in a
 * SortedList.
 */
using System.Collections;
using System.Drawing;

namespace Dragon_engine
{
    /// <summary>
    /// Росчерк: его место в дереве команд, название и точки
    /// </summary>
    public class StrokeStructure
    {
        public uint ParentID;
        public uint StrokeID;
        public string description = "";
        /// <summary>
        /// Load sets this to the number of points read; SaveEtalon writes arrayPoint.Length instead
        /// of this field.
        /// </summary>
        public int strokeLength;
        public int coordBeginStrokeX;
        public int coordBeginStrokeY;
        public Point[] arrayPoint;

        public StrokeStructure() { }

        public StrokeStructure(uint parentID, uint strokeID)
        {
            ParentID = parentID;
            StrokeID = strokeID;
        }
    }

    /// <summary>
    /// Звонок
    /// </summary>
    public class CallStroke : StrokeStructure
    {
        public string phoneNumber = "";

        public CallStroke() { }
        public CallStroke(uint parentID, uint strokeID) : base(parentID, strokeID) { }

        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares arrayPoint with the original.
        /// </summary>
        public CallStroke Clone() { return (CallStroke)MemberwiseClone(); }
    }

    /// <summary>
    /// Новое SMS
    /// </summary>
    public class SMSStroke : StrokeStructure
    {
        public string phoneNumber = "";

        public SMSStroke() { }
        public SMSStroke(uint parentID, uint strokeID) : base(parentID, strokeID) { }

        public SMSStroke Clone() { return (SMSStroke)MemberwiseClone(); }
    }

    /// <summary>
    /// Запуск приложения
    /// </summary>
    public class LaunchStroke : StrokeStructure
    {
        public string applicationPath = "";

        public LaunchStroke() { }
        public LaunchStroke(uint parentID, uint strokeID) : base(parentID, strokeID) { }

        public LaunchStroke Clone() { return (LaunchStroke)MemberwiseClone(); }
    }

    /// <summary>
    /// Главный узел: группа команд, ключ потомка - его StrokeID
    /// </summary>
    public class RootStroke : StrokeStructure
    {
        public SortedList childStrokes = new SortedList();

        public RootStroke() { }
        public RootStroke(uint parentID, uint strokeID) : base(parentID, strokeID) { }

        /// <summary>
        /// The copy shares childStrokes with the original, so children added or removed through one
        /// show in the other.
        /// </summary>
        public RootStroke Clone() { return (RootStroke)MemberwiseClone(); }
    }
}
