using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Control.DORREVIK;
using DBAccess.BRATANIA;
using Xunit;

// SCANER keeps its state in static fields (ClsGlobal): the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SCANER.Tests
{
    /// <summary>
    /// A fresh program folder: SCANINFO.sql and an empty database, a receive folder txt/ and a send folder send/.
    /// </summary>
    public sealed class ProgramFolder : IDisposable
    {
        public readonly string Dir;
        public readonly string SaveDir;
        public readonly string SendDir;

        public ProgramFolder()
        {
            // The GUID makes every test's folder its own, so no state carries over between tests.
            Dir = Path.Combine(Path.GetTempPath(), "scaner-" + Guid.NewGuid().ToString("N"));
            SaveDir = Dir + "/txt/";
            // SendDir has no trailing slash, so callers add "/". It is not created here; tests
            // create it when they need it.
            SendDir = Dir + "/send";
            Directory.CreateDirectory(SaveDir);
            // The database schema comes from the SCANINFO.sql copied into the test bin.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SCANINFO.sql"), Dir + "/SCANINFO.sql");
            ClsGlobal.xmlConfigPath = Dir;
            ClsGlobal.ssFileSaveDir = SaveDir;
            ClsGlobal.ssFileSendDir = SendDir;
            ClsGlobal.objTempDataConnect = new ClsSQLiteDataHepler();
            ClsGlobal.isLocalBackup = true;          // as SCANER.exe.config sets them; a window opened
            ClsGlobal.isBarcodeRepeat = true;        // without that file (the test host's) clears them
        }

        /// <summary>Writes an export file of the ordering software: fixed-width fields, widths counted in bytes.</summary>
        public void WriteExport(string name, int[] widths, params string[][] rows)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string[] row in rows)
            {
                for (int i = 0; i < widths.Length; i++)
                    sb.Append(ClsBitDataControl.FillString(i < row.Length ? row[i] : "", widths[i]));
                sb.Append("\r\n");
            }
            // Encoding.Default is the system ANSI code page on .NET Framework. Byte widths hold
            // only in the encoding the file is written in.
            File.WriteAllText(SaveDir + name, sb.ToString(), Encoding.Default);
        }

        public void Dispose()
        {
            // These statics are changed by some tests and are put back here for the next test.
            ClsGlobal.isDevelop = false;
            ClsGlobal.defaultinterfaceVer = ClsGlobal.defaultinterfaceVerBL5_0;
            // Delete errors are ignored, for example files still held open by a form.
            try { Directory.Delete(Dir, true); } catch { }
        }
    }

    public static class Ui
    {
        /// <summary>Calls a private handler or method of a form, as its control would.</summary>
        public static object Call(object form, string method, params object[] args)
        {
            try
            {
                // A wrong name gives a NullReferenceException, and an overloaded name gives an
                // AmbiguousMatchException.
                return form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(form, args);
            }
            catch (TargetInvocationException ex)
            {
                // The handler's own exception is rethrown, so assertions and test output see it
                // instead of the reflection wrapper.
                throw ex.InnerException;
            }
        }

        public static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        /// <summary>The texts of the message list's second column.</summary>
        public static List<string> Messages(object form)
        {
            List<string> list = new List<string>();
            foreach (ListViewItem item in Get<ListView>(form, "listView2").Items)
                list.Add(item.SubItems[1].Text);
            return list;
        }
    }
}
