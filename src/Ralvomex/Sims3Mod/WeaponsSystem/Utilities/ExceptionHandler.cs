/*
 * Reports caught exceptions as in-game dialogs when IsDebugMessageActive is set and drops them
 * otherwise. ShowErrorMessage turns an exception and its inner exceptions into text and passes it
 * to ShowDebugMessage, which adds a shortened stack trace and shows a dialog. If showing fails,
 * the message is kept in pendingMessages and counted in errorCount, and the next successful dialog
 * is followed by a second one listing everything pending.
 */
using Ralvomex.Sims3Mod.WeaponsSystem.EAOverride;
using Ralvomex.Sims3Mod.WeaponsSystem.Interfaces;
using Sims3.Gameplay.Abstracts;
using Sims3.Gameplay.ActorSystems;
using Sims3.Gameplay.Actors;
using Sims3.Gameplay.Careers;
using Sims3.Gameplay.CAS;
using Sims3.Gameplay.Interfaces;
using Sims3.Gameplay.Socializing;
using Sims3.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace Ralvomex.Sims3Mod.WeaponsSystem.Utilities
{
    public static class ExceptionHandler
    {
        /// <summary>
        /// False by default; while false, messages are discarded rather than queued.
        /// </summary>
        public static bool IsDebugMessageActive = false;
        private static int errorCount = 0;
        /// <summary>
        /// Keys are the title plus " E" and the running errorCount, so they stay unique until the
        /// dictionary is cleared.
        /// </summary>
        private static Dictionary<string, string> pendingMessages = new Dictionary<string, string>();

        public static void ShowErrorMessage(string context, Exception ex)
        {
            try
            {
                // Never throws to the caller: any failure while building or showing the report is
                // swallowed by the outer catch.
                string title = "Error on " + context;
                string message = ex.GetType().Name + "\n" + ex.Message;
                Exception innerException = ex.InnerException;
                // The loop runs while an inner exception exists and appends each inner exception
                // to the message, up to eleven of them.
                for (int i = 0; innerException != null && i <= 10; innerException = innerException.InnerException, i++)
                {
                    message += "\n---\n" + innerException.GetType().Name + "\n" + innerException.Message;
                }
                ShowDebugMessage(title, message, true);
            }
            catch (Exception) { }
        }

        public static void ShowDebugMessage(string title, string message, bool includeStack = false)
        {
            if (IsDebugMessageActive)
            {
                try
                {
                    if (includeStack)
                        message += "\n--------" + GetStackTrace(2);
                    SimpleMessageDialog.Show(title, message);
                    // Pending messages are replayed only after the current dialog has shown, then
                    // both the dictionary and counter reset.
                    if (errorCount > 0)
                    {
                        string pendingText = "";
                        foreach (KeyValuePair<string, string> pair in pendingMessages)
                        {
                            pendingText += pair.Key + "\n\t" + pair.Value + "\n";
                        }
                        SimpleMessageDialog.Show("Pending error Msgs " + errorCount, pendingText);
                        pendingMessages.Clear();
                        errorCount = 0;
                    }
                }
                catch (Exception)
                {
                    // When a dialog fails, the message, including any stack text already appended,
                    // is stored for the next successful display.
                    errorCount++;
                    lock (pendingMessages)
                    {
                        pendingMessages.Add(title + " E" + errorCount, message);
                    }
                }
            }
        }

        public static string GetStackTrace()
        {
            return GetStackTrace(2);
        }

        internal static string GetStackTrace(int numFramesToSkip)
        {
            StringBuilder stackTrace = new StringBuilder();
            StackTrace trace = new StackTrace();
            StackFrame[] frames = trace.GetFrames();
            int i = 0;
            for (; i < frames.Length; ++i)
            {
                StackFrame f = frames[i];
                // With numFramesToSkip 2, frames 2 through 13 are listed and "..." is appended
                // right after frame 13 is written.
                if (i >= numFramesToSkip)
                {
                    MethodBase method = f.GetMethod();
                    // "???" stands in when a method has no ReflectedType.
                    stackTrace.AppendFormat("\n{0}::{1}", method.ReflectedType != null ? method.ReflectedType.Name : "???", method.Name);
                }
                if (i > 10 + numFramesToSkip)
                {
                    stackTrace.Append("\n...");
                    break;
                }
            }
            return stackTrace.ToString();
        }
    }
}
