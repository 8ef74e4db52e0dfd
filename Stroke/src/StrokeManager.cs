/*
 * Holds a two-level set of strokes read from a binary list file: top-level strokes sit in
 * upperLevelStroke keyed by StrokeID, and each RootStroke there carries its own childStrokes list.
 * The constructor parses the list file and, for each entry, passes a new stroke object and the
 * path of its .strk etalon file to a Dragon's LoadEtalon. SaveEtalons first rewrites the list
 * through MakeStrokeListFile and then hands each stroke to SaveEtalon. CreateStroke picks the
 * lowest free ID under a parent and inserts the stroke, and the lookup, search, delete and listing
 * methods walk the same two levels. Loading and saving both build each etalon file name from
 * ParentID and StrokeID, so those IDs must not change between a load and a save.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using Dragon_engine;
using System.Collections;
using System.IO;

namespace Stroke
{
    public class StrokeManager
    {
        /// <summary>
        /// Top-level strokes keyed by StrokeID and enumerated in key order by every loop here;
        /// RootStroke values hold the second level in their childStrokes list, and no deeper level
        /// is read or written.
        /// </summary>
        SortedList upperLevelStroke;
        /// <summary>
        /// Full path of the list file; its directory also holds the .strk etalon files, each named
        /// ParentID_StrokeID.strk.
        /// </summary>
        string strokesListFileName;

        /// <summary>
        /// Reads the layout that MakeStrokeListFile writes: an Int32 count, then for each entry an
        /// Int32 type code and two UInt32 IDs, and for a Root entry an Int32 child count followed
        /// by that many type-and-ID records. A file that ends early makes the reader throw
        /// EndOfStreamException, and the constructor fails.
        /// </summary>
        public StrokeManager(string strokesListFilePath)
            // Конструктор, получает путь к файлу списка штрихов и заполняет список
        {
            strokesListFileName = strokesListFilePath;
            FileStream fileStrokesListStream;
            BinaryReader binaryStrokesListReader;
            int upperStrokeCount;
            Dragon dragon;

            // The list file must exist; FileMode.Open throws if it is missing.
            // MakeEmptyStrokeListFile writes a valid empty list for first use.
            fileStrokesListStream = new FileStream(strokesListFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            binaryStrokesListReader = new BinaryReader(fileStrokesListStream);
            try
            {
                // A zero count, as written by MakeEmptyStrokeListFile, leaves the list empty and
                // the loop never runs; the count is also the initial capacity, so a negative value
                // throws ArgumentOutOfRangeException.
                upperStrokeCount = binaryStrokesListReader.ReadInt32();
                upperLevelStroke = new SortedList(upperStrokeCount);
                // One Dragon instance serves every LoadEtalon call in this load.
                dragon = new Dragon();

                for (int i = 1; i <= upperStrokeCount; i++)
                {
                    StrokeType childStrokeType;
                    CallStroke childCallStroke;
                    SMSStroke childsmsStroke;
                    LaunchStroke childLaunchStroke;
                    RootStroke parentStroke;
                    int strokeCountChild;

                    childStrokeType = (StrokeType)binaryStrokesListReader.ReadInt32();
                    switch (childStrokeType)
                    {
                        case StrokeType.Call:
                            // C# evaluates arguments left to right, so the first UInt32 read,
                            // which the writer stores as ParentID, becomes the first constructor
                            // argument and the second read becomes the second.
                            childCallStroke = new CallStroke(binaryStrokesListReader.ReadUInt32(), binaryStrokesListReader.ReadUInt32());
                            // The etalon path is the list file's directory plus
                            // ParentID_StrokeID.strk; a list at \Data\list.bin with IDs 0 and 2
                            // gives \Data\0_2.strk.
                            dragon.LoadEtalon(ref childCallStroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(childCallStroke.ParentID) + "_" + Convert.ToString(childCallStroke.StrokeID) + ".strk");
                            // SortedList.Add throws ArgumentException when two top-level entries
                            // share a StrokeID, which aborts the whole load.
                            upperLevelStroke.Add(childCallStroke.StrokeID, childCallStroke);
                            break;
                        case StrokeType.SMS:
                            childsmsStroke = new SMSStroke(binaryStrokesListReader.ReadUInt32(), binaryStrokesListReader.ReadUInt32());
                            dragon.LoadEtalon(ref childsmsStroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(childsmsStroke.ParentID) + "_" + Convert.ToString(childsmsStroke.StrokeID) + ".strk");
                            upperLevelStroke.Add(childsmsStroke.StrokeID, childsmsStroke);
                            break;
                        case StrokeType.Launch:
                            childLaunchStroke = new LaunchStroke(binaryStrokesListReader.ReadUInt32(), binaryStrokesListReader.ReadUInt32());
                            dragon.LoadEtalon(ref childLaunchStroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(childLaunchStroke.ParentID) + "_" + Convert.ToString(childLaunchStroke.StrokeID) + ".strk");
                            upperLevelStroke.Add(childLaunchStroke.StrokeID, childLaunchStroke);
                            break;
                        case StrokeType.Root:
                            parentStroke = new RootStroke(binaryStrokesListReader.ReadUInt32(), binaryStrokesListReader.ReadUInt32());
                            // The root's own etalon is loaded before its child count is read, so
                            // the child records must follow directly after the root's two IDs in
                            // the file.
                            dragon.LoadEtalon(ref parentStroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(parentStroke.ParentID) + "_" + Convert.ToString(parentStroke.StrokeID) + ".strk");
                            strokeCountChild = binaryStrokesListReader.ReadInt32();

                            // Child records use the same type-and-ID layout as top-level records,
                            // but a Root code here is not handled.
                            for (int j = 1; j <= strokeCountChild; j++)
                            {
                                StrokeType strokeType;
                                CallStroke callStroke;
                                SMSStroke smsStroke;
                                LaunchStroke launchStroke;

                                strokeType = (StrokeType)binaryStrokesListReader.ReadInt32();
                                switch (strokeType)
                                {
                                    case StrokeType.Call:
                                        callStroke = new CallStroke(binaryStrokesListReader.ReadUInt32(), binaryStrokesListReader.ReadUInt32());
                                        dragon.LoadEtalon(ref callStroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(callStroke.ParentID) + "_" + Convert.ToString(callStroke.StrokeID) + ".strk");
                                        // Children go into the root's childStrokes, not the top
                                        // level; a child with parent 3 and ID 301 is loaded from
                                        // 3_301.strk.
                                        parentStroke.childStrokes.Add(callStroke.StrokeID, callStroke);
                                        break;
                                    case StrokeType.SMS:
                                        smsStroke = new SMSStroke(binaryStrokesListReader.ReadUInt32(), binaryStrokesListReader.ReadUInt32());
                                        dragon.LoadEtalon(ref smsStroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(smsStroke.ParentID) + "_" + Convert.ToString(smsStroke.StrokeID) + ".strk");
                                        parentStroke.childStrokes.Add(smsStroke.StrokeID, smsStroke);
                                        break;
                                    case StrokeType.Launch:
                                        launchStroke = new LaunchStroke(binaryStrokesListReader.ReadUInt32(), binaryStrokesListReader.ReadUInt32());
                                        dragon.LoadEtalon(ref launchStroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(launchStroke.ParentID) + "_" + Convert.ToString(launchStroke.StrokeID) + ".strk");
                                        parentStroke.childStrokes.Add(launchStroke.StrokeID, launchStroke);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // The root is keyed by its own StrokeID and added only after all its
                            // children have been read.
                            upperLevelStroke.Add(parentStroke.StrokeID, parentStroke);
                            break;
                        default:
                            break;
                    }
                
                }
            }
            finally
            {
                // Runs on success and on any read or load exception, so the file handle is
                // released even when the constructor throws.
                binaryStrokesListReader.Close();
                fileStrokesListStream.Close();
            }
        }

        /// <summary>
        /// Rewrites the list file first and then passes every stroke, children included, to
        /// dragon.SaveEtalon; the list file itself holds only type codes and IDs, not descriptions
        /// or points.
        /// </summary>
        public void SaveEtalons()
            // Сохраняет списки штрихов
        {
            MakeStrokeListFile();

            Dragon dragon;
            dragon = new Dragon();

            foreach (StrokeStructure stroke in upperLevelStroke.GetValueList())
            {
                // An empty description becomes ParentID_StrokeID, e.g. "0_2", before the save
                // call; a null description does not compare equal to the empty string and is left
                // null.
                if (String.Compare(stroke.description, "") == 0)
                    stroke.description = Convert.ToString(stroke.ParentID) + "_" + Convert.ToString(stroke.StrokeID);

                // Call, SMS and Launch strokes are saved identically; the type tests mainly decide
                // whether a root's children must also be walked, and a stroke of none of the four
                // types is not saved.
                if (stroke is CallStroke)
                {
                    dragon.SaveEtalon(stroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(stroke.ParentID) + "_" + Convert.ToString(stroke.StrokeID) + ".strk");
                }
                else
                    if (stroke is SMSStroke)
                    {
                        dragon.SaveEtalon(stroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(stroke.ParentID) + "_" + Convert.ToString(stroke.StrokeID) + ".strk");
                    }
                    else
                        if (stroke is LaunchStroke)
                        {
                            dragon.SaveEtalon(stroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(stroke.ParentID) + "_" + Convert.ToString(stroke.StrokeID) + ".strk");
                        }
                        else
                            if (stroke is RootStroke)
                            {
                                RootStroke rootStroke;
                                rootStroke = (RootStroke)stroke;
                                dragon.SaveEtalon(rootStroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(rootStroke.ParentID) + "_" + Convert.ToString(rootStroke.StrokeID) + ".strk");
                                // Each child is saved in the same directory, e.g. 3_301.strk for
                                // the first child of root 3, with the same empty-description rule
                                // as the top level.
                                foreach (StrokeStructure childStroke in rootStroke.childStrokes.GetValueList())
                                {
                                    if (String.Compare(childStroke.description, "") == 0)
                                        childStroke.description = Convert.ToString(childStroke.ParentID) + "_" + Convert.ToString(childStroke.StrokeID);
                                    if (childStroke is CallStroke)
                                    {
                                        dragon.SaveEtalon(childStroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(childStroke.ParentID) + "_" + Convert.ToString(childStroke.StrokeID) + ".strk");
                                    }
                                    else
                                        if (childStroke is SMSStroke)
                                        {
                                            dragon.SaveEtalon(childStroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(childStroke.ParentID) + "_" + Convert.ToString(childStroke.StrokeID) + ".strk");
                                        }
                                        else
                                            if (childStroke is LaunchStroke)
                                            {
                                                dragon.SaveEtalon(childStroke, Path.GetDirectoryName(strokesListFileName) + "\\" + Convert.ToString(childStroke.ParentID) + "_" + Convert.ToString(childStroke.StrokeID) + ".strk");
                                            }
                                }
                            }
            }
        }

        /// <summary>
        /// Creates or truncates the list file and writes strokes in SortedList key order, the order
        /// in which the constructor later reads them back.
        /// </summary>
        public void MakeStrokeListFile()
            //Создает файл для хранения списка еталонов
        {
            FileStream fileStrokesListStream;
            BinaryWriter binaryStrokesListWriter;

            fileStrokesListStream = new FileStream(strokesListFileName, FileMode.Create, FileAccess.Write, FileShare.Write);
            binaryStrokesListWriter = new BinaryWriter(fileStrokesListStream);
            // This count covers top-level entries only; each root's children are counted
            // separately right after that root's IDs.
            binaryStrokesListWriter.Write(upperLevelStroke.Count);

            foreach (StrokeStructure stroke in upperLevelStroke.GetValueList())
            {
                if (stroke is CallStroke)
                    binaryStrokesListWriter.Write((int)StrokeType.Call);
                else
                    if (stroke is SMSStroke)
                        binaryStrokesListWriter.Write((int)StrokeType.SMS);
                    else
                        if (stroke is LaunchStroke)
                            binaryStrokesListWriter.Write((int)StrokeType.Launch);
                        else
                            if (stroke is RootStroke)
                                binaryStrokesListWriter.Write((int)StrokeType.Root);

                // ParentID is written before StrokeID, matching the order in which the constructor
                // reads them into its constructor arguments.
                binaryStrokesListWriter.Write(stroke.ParentID);
                binaryStrokesListWriter.Write(stroke.StrokeID);

                if (stroke is RootStroke)
                {
                    RootStroke rootStroke;
                    rootStroke = (RootStroke)stroke;
                    // The child count sits right after the root's IDs, which is where the
                    // constructor reads it.
                    binaryStrokesListWriter.Write(rootStroke.childStrokes.Count);

                    foreach (StrokeStructure childStroke in rootStroke.childStrokes.GetValueList())
                    {
                        if (childStroke is CallStroke)
                            binaryStrokesListWriter.Write((int)StrokeType.Call);
                        else
                            if (childStroke is SMSStroke)
                                binaryStrokesListWriter.Write((int)StrokeType.SMS);
                            else
                                if (childStroke is LaunchStroke)
                                    binaryStrokesListWriter.Write((int)StrokeType.Launch);

                        binaryStrokesListWriter.Write(childStroke.ParentID);
                        binaryStrokesListWriter.Write(childStroke.StrokeID);
                    }
                }
            }

            // Closing the writer flushes its buffered bytes to the file; without it the list could
            // be left incomplete on disk.
            binaryStrokesListWriter.Close();
            fileStrokesListStream.Close();
        }

        /// <summary>
        /// Writes a single Int32 zero, four bytes, which the constructor reads as an empty list;
        /// FileMode.Create overwrites any existing list at that path.
        /// </summary>
        public static void MakeEmptyStrokeListFile(string strokesListFilePath)
            //Создает файл для хранения списка еталонов
        {
            FileStream fileStrokesListStream;
            BinaryWriter binaryStrokesListWriter;

            fileStrokesListStream = new FileStream(strokesListFilePath, FileMode.Create, FileAccess.Write, FileShare.Write);
            binaryStrokesListWriter = new BinaryWriter(fileStrokesListStream);
            binaryStrokesListWriter.Write(0);
            
            binaryStrokesListWriter.Close();
            fileStrokesListStream.Close();
        }

        /// <summary>
        /// Only the runtime type of creatingStroke is used: it is replaced by a new instance of the
        /// same type with freshly chosen IDs, filled from arrayPoint and added under parentStroke.
        /// Returns false and changes nothing when parentStroke is not a RootStroke.
        /// </summary>
        public bool CreateStroke(ref StrokeStructure creatingStroke, Point[] arrayPoint, StrokeStructure parentStroke)
            /*Создает штрих для будующего еталона и присваивает ему родителя, выбирая 
             * подходящий номер штриха. Для штриха верхнего уровня родитель имеет StrokeID = 0 */
        {
            if (parentStroke is RootStroke)
            {
                RootStroke _parentStroke;
                _parentStroke = (RootStroke)parentStroke;

                // A parent StrokeID of 0 stands for the top level, so the new stroke gets ParentID
                // 0 and goes into upperLevelStroke.
                if (parentStroke.StrokeID == 0)
                {
                    // With no top-level strokes yet, the first one gets StrokeID 1 directly.
                    if (upperLevelStroke.Count == 0)
                    {
                        if (creatingStroke is CallStroke)
                            creatingStroke = new CallStroke(0, 1);
                        else if (creatingStroke is SMSStroke)
                                creatingStroke = new SMSStroke(0, 1);
                            else if (creatingStroke is LaunchStroke)
                                    creatingStroke = new LaunchStroke(0, 1);
                                else if (creatingStroke is RootStroke)
                                        creatingStroke = new RootStroke(0, 1);
                    }
                    else
                    {
                        bool flag;
                        uint identification;
                        flag = true;
                        identification = 1;

                        // Finds the lowest unused ID from the start value upwards: each pass
                        // checks the candidate against all keys and advances it, and the decrement
                        // after the loop undoes the last advance. With keys {1,2,4}: 1 and 2
                        // match, 3 does not, the loop exits holding 4, and 3 is chosen.
                        while (flag == true)
                        {
                            flag = false;
                            foreach (uint id in upperLevelStroke.GetKeyList())
                            {
                                if (identification == id)
                                    flag = true;
                            }
                            identification++;
                        }
                        identification--;

                        if (creatingStroke is CallStroke)
                            creatingStroke = new CallStroke(0, identification);
                        else if (creatingStroke is SMSStroke)
                            creatingStroke = new SMSStroke(0, identification);
                        else if (creatingStroke is LaunchStroke)
                            creatingStroke = new LaunchStroke(0, identification);
                        else if (creatingStroke is RootStroke)
                            creatingStroke = new RootStroke(0, identification);
                    }
                }
                else
                {
                    // Child IDs start at the parent's StrokeID * 100 + 1, so the first child of
                    // root 3 is 301.
                    if (_parentStroke.childStrokes.Count == 0)
                    {
                        if (creatingStroke is CallStroke)
                            creatingStroke = new CallStroke(_parentStroke.StrokeID, _parentStroke.StrokeID * 100 + 1);
                        else if (creatingStroke is SMSStroke)
                            creatingStroke = new SMSStroke(_parentStroke.StrokeID, _parentStroke.StrokeID * 100 + 1);
                        else if (creatingStroke is LaunchStroke)
                            creatingStroke = new LaunchStroke(_parentStroke.StrokeID, _parentStroke.StrokeID * 100 + 1);
                        else if (creatingStroke is RootStroke)
                            creatingStroke = new RootStroke(_parentStroke.StrokeID, _parentStroke.StrokeID * 100 + 1);
                    }
                    else
                    {
                        bool flag;
                        uint identification;
                        flag = true;
                        // Same search as at the top level but starting from StrokeID * 100 + 1;
                        // with children 301 and 302 under root 3 the new child gets 303.
                        identification = _parentStroke.StrokeID * 100 + 1;

                        while (flag == true)
                        {
                            flag = false;
                            foreach (uint id in _parentStroke.childStrokes.GetKeyList())
                            {
                                if (identification == id)
                                    flag = true;
                            }
                            identification++;
                        }
                        identification--;

                        if (creatingStroke is CallStroke)
                            creatingStroke = new CallStroke(_parentStroke.StrokeID, identification);
                        else if (creatingStroke is SMSStroke)
                            creatingStroke = new SMSStroke(_parentStroke.StrokeID, identification);
                        else if (creatingStroke is LaunchStroke)
                            creatingStroke = new LaunchStroke(_parentStroke.StrokeID, identification);
                        else if (creatingStroke is RootStroke)
                            creatingStroke = new RootStroke(_parentStroke.StrokeID, identification);
                    }
                }

                // An empty arrayPoint throws IndexOutOfRangeException on the next line, after the
                // IDs are chosen but before the stroke is added anywhere.
                creatingStroke.strokeLength = arrayPoint.Length;
                creatingStroke.coordBeginStrokeX = arrayPoint[0].X;
                creatingStroke.coordBeginStrokeY = arrayPoint[0].Y;
                creatingStroke.arrayPoint = arrayPoint;

                // The chosen ID was checked against the same list it is added to, so Add does not
                // meet a duplicate key.
                if (parentStroke.StrokeID == 0)
                    upperLevelStroke.Add(creatingStroke.StrokeID, creatingStroke);
                else
                    _parentStroke.childStrokes.Add(creatingStroke.StrokeID, creatingStroke);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Returns the stored object itself, not a clone, so changes to it are what SaveEtalons
        /// later writes; returns null when nothing matches.
        /// </summary>
        public StrokeStructure GetStroke(uint pID, uint sID)
            //Возвращает объект штриха по ID
        {
            StrokeStructure stroke;
            stroke = null;

            // pID 0 means a top-level lookup; the non-generic SortedList indexer yields null for a
            // missing key.
            if (pID == 0)
                stroke = (StrokeStructure)upperLevelStroke[sID];
            else
                foreach (StrokeStructure curStroke in upperLevelStroke.GetValueList())
                {
                    // The first top-level stroke whose StrokeID equals pID is taken as the parent;
                    // if it is not a RootStroke the cast throws InvalidCastException.
                    if (curStroke.StrokeID == pID)
                    {
                        RootStroke parentStroke;
                        parentStroke = (RootStroke)curStroke;
                        stroke = (StrokeStructure)parentStroke.childStrokes[sID];
                        break;
                    }
                }
            return stroke;
        }

        /// <summary>
        /// Looks up a stroke by description using String.Compare, which is case-sensitive and
        /// culture-aware, checking top-level strokes in key order and, for a root, the root before
        /// its children. The first match wins, and pID and sID stay 0 when nothing matches.
        /// </summary>
        public void FindStroke(string description, out uint pID, out uint sID)
        {
            pID = 0;
            sID = 0;

            foreach (StrokeStructure curStroke in upperLevelStroke.GetValueList())
            {
                // For a leaf stroke a match ends the search through break, which has the same
                // effect as the returns used in the root branch.
                if ((curStroke is CallStroke) || (curStroke is LaunchStroke) || (curStroke is SMSStroke))
                {
                    if (String.Compare(description, curStroke.description) == 0)
                    {
                        pID = curStroke.ParentID;
                        sID = curStroke.StrokeID;
                        break;
                    }
                }
                else if (curStroke is RootStroke)
                {
                    RootStroke parentStroke;
                    parentStroke = ((RootStroke)curStroke);
                    if (String.Compare(description, curStroke.description) == 0)
                    {
                        pID = curStroke.ParentID;
                        sID = curStroke.StrokeID;
                        return;
                    }
                    
                    // Only one level below a root is searched.
                    foreach (StrokeStructure childStroke in parentStroke.childStrokes.GetValueList())
                    {
                        if (String.Compare(description, childStroke.description) == 0)
                        {
                            pID = childStroke.ParentID;
                            sID = childStroke.StrokeID;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// pID 0 removes from the top level, and SortedList.Remove ignores a missing key. Removing
        /// a root drops its children from memory too. No .strk file is deleted here, and the list
        /// file changes only when SaveEtalons or MakeStrokeListFile runs next.
        /// </summary>
        public void DeleteStroke(uint pID, uint sID)
            //Удаляет штрих по ID
        {
            if (pID == 0)
                upperLevelStroke.Remove(sID);
            else
                foreach (StrokeStructure curStroke in upperLevelStroke.GetValueList())
                {
                    // As in GetStroke, the first top-level stroke with this StrokeID must be a
                    // RootStroke or the cast throws.
                    if (curStroke.StrokeID == pID)
                    {
                        RootStroke parentStroke;
                        parentStroke = (RootStroke)curStroke;
                        parentStroke.childStrokes.Remove(sID);
                        break;
                    }
                }
        }

        /// <summary>
        /// Returns the result of each stroke's Clone in key order instead of the stored objects; a
        /// stroke of none of the four types leaves its slot null.
        /// </summary>
        public StrokeStructure[] GetStrokeListUpperLevel()
            // Список объектов для еталонов верхнего уровня
        {
            StrokeStructure[] list;
            list = new StrokeStructure[upperLevelStroke.Count];
            int i = 0;
            foreach (StrokeStructure stroke in upperLevelStroke.GetValueList())
            {
                if (stroke is CallStroke)
                {
                    list[i] = ((CallStroke)stroke).Clone();
                }
                else if (stroke is SMSStroke)
                { 
                    list[i] = ((SMSStroke)stroke).Clone();
                }
                else if (stroke is LaunchStroke)
                { 
                    list[i] = ((LaunchStroke)stroke).Clone();
                }
                else if (stroke is RootStroke)
                { 
                    list[i] = ((RootStroke)stroke).Clone();
                }
                i++;
            }
            return list;
        }

        /// <summary>
        /// Fills strokeList with clones of rootStroke's children in key order and returns true; for
        /// anything other than a RootStroke it returns false and leaves strokeList as passed.
        /// </summary>
        public bool GetStrokeListChild(ref StrokeStructure[] strokeList, StrokeStructure rootStroke)
            // Список объектов для еталонов состава rootStroke
        {
            if (rootStroke is RootStroke)
            {
                RootStroke buildingStroke;
                buildingStroke = (RootStroke)rootStroke;
                // The array is replaced even for a root with no children, giving an empty array
                // rather than null.
                strokeList = new StrokeStructure[buildingStroke.childStrokes.Count];
                int i = 0;
                foreach (StrokeStructure stroke in buildingStroke.childStrokes.GetValueList())
                {
                    if (stroke is CallStroke)
                    {
                        strokeList[i] = ((CallStroke)stroke).Clone();
                    }
                    else if (stroke is SMSStroke)
                    {
                        strokeList[i] = ((SMSStroke)stroke).Clone();
                    }
                    else if (stroke is LaunchStroke)
                    {
                        strokeList[i] = ((LaunchStroke)stroke).Clone();
                    }
                    else if (stroke is RootStroke)
                    {
                        strokeList[i] = ((RootStroke)stroke).Clone();
                    }
                    i++;
                }
                return true;
            }
            else return false;
        }
    }
}
