/*
 * Matches a drawn stroke against the strokes stored by a StrokeManager and carries out the action
 * bound to the best match. The action can be dialing a number, opening an SMS compose form,
 * launching a program, or stepping into a RootStroke group. The Dragon engine picks the closest
 * stored stroke by index, and that entry is looked up again through the manager and dispatched on
 * its runtime type. The static field res keeps two-step state across calls: after a RootStroke is
 * chosen, the next call matches only that group's children, and a completed action returns to
 * top-level matching. When the ConfigFile asks for confirmation, a Yes/No dialog can cancel any
 * action.
 */
using System;
using Dragon_engine;
using System.Drawing;
using Microsoft.WindowsMobile.Telephony;
using Microsoft.WindowsMobile.PocketOutlook;
using System.Windows.Forms;

namespace Stroke
{
    /// <summary>
    /// NULL means the next stroke is matched among top-level strokes. NeedTwoStroke means the
    /// caller should collect another stroke, which will be matched among the children of the
    /// selected RootStroke.
    /// </summary>
    public enum ResAnalysisCommand
    {
        NULL = 0,
        NeedTwoStroke
    }

    public static class StrokeLogic
    {
        /// <summary>
        /// This state is shared by all calls to AnalysisCommand and cleared by
        /// AnalysisSpecialCommand. Because it is static, there is one such state for the whole
        /// process.
        /// </summary>
        static ResAnalysisCommand res;

        /// <summary>
        /// Wraps arrayPoint in a StrokeStructure whose start coordinates come from its first point,
        /// lets the engine pick the closest entry of arrayStroke, and returns that index. It also
        /// sets res to NULL, so the next AnalysisCommand call matches top-level strokes. hSender is
        /// not used.
        /// </summary>
        public static int AnalysisSpecialCommand(IntPtr hSender, StrokeStructure[] arrayStroke, Point[] arrayPoint)
        {
            Dragon dragon = new Dragon();
            StrokeStructure stroke = new StrokeStructure();
            stroke.strokeLength = arrayPoint.Length;
            // An empty arrayPoint throws IndexOutOfRangeException here, before any matching
            // happens.
            stroke.coordBeginStrokeX = arrayPoint[0].X;
            stroke.coordBeginStrokeY = arrayPoint[0].Y;
            // Point is a struct, so the cloned array is a full copy, and the engine cannot change
            // the caller's array through this structure.
            stroke.arrayPoint = (Point[])arrayPoint.Clone();
            int minIndex;
            
            dragon.TestAnalysisForSimpleCommand(arrayStroke, stroke, out minIndex);
            res = ResAnalysisCommand.NULL;
            return minIndex;
        }
        /// <summary>
        /// Matches arrayPoint and acts on the result in one of two modes chosen by res. Top-level
        /// mode uses GetStrokeListUpperLevel. Group mode uses the children of whatever rootStroke
        /// holds, normally the value written there by the call that returned NeedTwoStroke. Through
        /// the ref parameter, a chosen RootStroke is handed back to the caller.
        /// </summary>
        public static ResAnalysisCommand AnalysisCommand(IntPtr hSender, Point[] arrayPoint, ConfigFile cnfFile, StrokeManager manager, ref RootStroke rootStroke)
        {
            if (res == ResAnalysisCommand.NULL)
            {
                StrokeStructure[] strokeList = manager.GetStrokeListUpperLevel();
                // With no stored strokes, a notice is shown and nothing is matched; res is left
                // unchanged.
                if (strokeList.Length == 0)
                {
                    MessageBox.Show("Вы не задали еще ни одного росчерка!");
                    return ResAnalysisCommand.NULL;
                }

                Dragon dragon = new Dragon();
                StrokeStructure stroke = new StrokeStructure();
                stroke.strokeLength = arrayPoint.Length;
                stroke.coordBeginStrokeX = arrayPoint[0].X;
                stroke.coordBeginStrokeY = arrayPoint[0].Y;
                stroke.arrayPoint = (Point[])arrayPoint.Clone();
                int minIndex;

                // The index written to minIndex is applied to the list fetched on the next line,
                // so both fetches must return the strokes in the same order.
                dragon.TestAnalysis(strokeList, stroke, out minIndex);
                strokeList = manager.GetStrokeListUpperLevel();
                // The list entry is used only for its ParentID and StrokeID. GetStroke returns the
                // full object, and its runtime type selects the action below.
                StrokeStructure s = manager.GetStroke(strokeList[minIndex].ParentID, strokeList[minIndex].StrokeID);
                if (s is CallStroke)
                {
                    bool callNumber = true;
                    CallStroke newStroke = (CallStroke)manager.GetStroke(strokeList[minIndex].ParentID, strokeList[minIndex].StrokeID);
                    // The dialog appears only when Confirmation is on, and answering No skips the
                    // action. With Confirmation off, the action runs at once.
                    if ((cnfFile.Confirmation == true) && (MessageBox.Show("Набрать абоненту " + newStroke.description + "?", "Звонок", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No))
                    {
                        callNumber = false;
                    }
                    if (callNumber == true)
                    {
                        Phone phone = new Phone();
                        phone.Talk(newStroke.phoneNumber);
                        // The sender window is hidden only after the call has been started;
                        // declining leaves the window shown.
                        SystemCall.ShowWindow(hSender, SystemCall.SW_HIDE);
                    }
                    return ResAnalysisCommand.NULL;
                }
                if (s is SMSStroke)
                {
                    bool SMSSend = true;
                    SMSStroke smsStroke = (SMSStroke)manager.GetStroke(strokeList[minIndex].ParentID, strokeList[minIndex].StrokeID);
                    if ((cnfFile.Confirmation == true) && (MessageBox.Show("Написать новое SMS абоненту " + smsStroke.description + "?", "SMS", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No))
                    {
                        SMSSend = false;
                    }
                    if (SMSSend == true)
                    {
                        // The message is created with an empty body, so the compose form opens
                        // with only the recipient filled in.
                        SmsMessage sms = new SmsMessage(smsStroke.phoneNumber, "");
                        MessagingApplication.DisplayComposeForm(sms);
                        SystemCall.ShowWindow(hSender, SystemCall.SW_HIDE);
                    }
                    return ResAnalysisCommand.NULL;
                }
                if (s is LaunchStroke)
                {
                    bool launchStroke = true;
                    LaunchStroke newStroke = (LaunchStroke)manager.GetStroke(strokeList[minIndex].ParentID, strokeList[minIndex].StrokeID);
                    if ((cnfFile.Confirmation == true) && (MessageBox.Show("Запустить " + newStroke.description + "?", "Запуск", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No))
                    {
                        launchStroke = false;
                    }
                    if (launchStroke == true)
                    {
                        ProcessInfo pInfo = new ProcessInfo();
                        // The new process gets an empty command line and a zeroed 128-byte buffer.
                        // Both returned handles are closed right away because this code keeps no
                        // reference to the launched program.
                        SystemCall.CreateProcess(newStroke.applicationPath, "", IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, new byte[128], pInfo);
                        SystemCall.CloseHandle((IntPtr)pInfo.Process);
                        SystemCall.CloseHandle((IntPtr)pInfo.Thread);
                        SystemCall.ShowWindow(hSender, SystemCall.SW_HIDE);

                    }
                    return ResAnalysisCommand.NULL;
                }
                // Choosing a group switches to group mode: rootStroke is replaced, and res is set
                // so the next call matches among that group's children. Declining keeps top-level
                // mode.
                if (s is RootStroke)
                {
                    bool rootJump = true;
                    RootStroke newStroke = (RootStroke)manager.GetStroke(strokeList[minIndex].ParentID, strokeList[minIndex].StrokeID);
                    if ((cnfFile.Confirmation == true) && (MessageBox.Show("Перейти в раздел " + newStroke.description + "?", "Главный узел", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No))
                    {
                        rootJump = false;
                    }
                    if (rootJump == true)
                    {
                        rootStroke = newStroke;
                        res = ResAnalysisCommand.NeedTwoStroke;
                        return ResAnalysisCommand.NeedTwoStroke;
                    }
                    return ResAnalysisCommand.NULL;
                }
            }
            else
            {
                // In group mode, strokeList is filled through the ref argument with the children
                // of rootStroke.
                StrokeStructure[] strokeList = null;
                manager.GetStrokeListChild(ref strokeList, rootStroke);
                // An empty group shows the same notice and returns NULL. res stays NeedTwoStroke,
                // so later calls keep looking in this group.
                if (strokeList.Length == 0)
                {
                    MessageBox.Show("Вы не задали еще ни одного росчерка!");
                    return ResAnalysisCommand.NULL;
                }

                Dragon dragon = new Dragon();
                StrokeStructure stroke = new StrokeStructure();
                stroke.strokeLength = arrayPoint.Length;
                stroke.coordBeginStrokeX = arrayPoint[0].X;
                stroke.coordBeginStrokeY = arrayPoint[0].Y;
                stroke.arrayPoint = (Point[])arrayPoint.Clone();
                int minIndex;

                dragon.TestAnalysis(strokeList, stroke, out minIndex);

                strokeList = null;
                // The child list is rebuilt the same way, so minIndex indexes a fresh list in the
                // order the engine saw.
                manager.GetStrokeListChild(ref strokeList, rootStroke);
                StrokeStructure s = manager.GetStroke(strokeList[minIndex].ParentID, strokeList[minIndex].StrokeID);
                if (s is CallStroke)
                {
                    bool callNumber = true;
                    CallStroke newStroke = (CallStroke)manager.GetStroke(strokeList[minIndex].ParentID, strokeList[minIndex].StrokeID);
                    if ((cnfFile.Confirmation == true) && (MessageBox.Show("Набрать абоненту " + newStroke.description + "?", "Звонок", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No))
                    {
                        callNumber = false;
                    }
                    if (callNumber == true)
                    {
                        Phone phone = new Phone();
                        phone.Talk(newStroke.phoneNumber);
                        SystemCall.ShowWindow(hSender, SystemCall.SW_HIDE);
                        // A completed action in group mode resets res, so the next stroke is
                        // matched at top level again.
                        res = ResAnalysisCommand.NULL;
                        return ResAnalysisCommand.NULL;
                    }
                    // Declining keeps group mode: res is left as NeedTwoStroke, and the caller is
                    // told to collect another stroke from the same group.
                    return ResAnalysisCommand.NeedTwoStroke;
                }
                if (s is SMSStroke)
                {
                    bool SMSSend = true;
                    SMSStroke smsStroke = (SMSStroke)manager.GetStroke(strokeList[minIndex].ParentID, strokeList[minIndex].StrokeID);
                    if ((cnfFile.Confirmation == true) && (MessageBox.Show("Написать новое SMS абоненту " + smsStroke.description + "?", "SMS", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No))
                    {
                        SMSSend = false;
                    }
                    if (SMSSend == true)
                    {
                        SmsMessage sms = new SmsMessage(smsStroke.phoneNumber, "");
                        MessagingApplication.DisplayComposeForm(sms);
                        SystemCall.ShowWindow(hSender, SystemCall.SW_HIDE);
                        res = ResAnalysisCommand.NULL;
                        return ResAnalysisCommand.NULL;
                    }
                    return ResAnalysisCommand.NeedTwoStroke;
                }
                if (s is LaunchStroke)
                {
                    bool launchStroke = true;
                    LaunchStroke newStroke = (LaunchStroke)manager.GetStroke(strokeList[minIndex].ParentID, strokeList[minIndex].StrokeID);
                    if ((cnfFile.Confirmation == true) && (MessageBox.Show("Запустить " + newStroke.description + "?", "Запуск", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No))
                    {
                        launchStroke = false;
                    }
                    if (launchStroke == true)
                    {
                        
                        ProcessInfo pInfo = new ProcessInfo();
                        SystemCall.CreateProcess(newStroke.applicationPath, "", IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, new byte[128], pInfo);
                        SystemCall.CloseHandle((IntPtr)pInfo.Process);
                        SystemCall.CloseHandle((IntPtr)pInfo.Thread);
                        SystemCall.ShowWindow(hSender, SystemCall.SW_HIDE);
                        res = ResAnalysisCommand.NULL;
                        return ResAnalysisCommand.NULL;
                    }
                    return ResAnalysisCommand.NeedTwoStroke;
                }
            }
            
            // This is reached when the matched stroke is none of the handled types. res is not
            // changed here, so in group mode a matched child RootStroke leaves matching in the
            // same group.
            return ResAnalysisCommand.NULL;
        }
    }
}
