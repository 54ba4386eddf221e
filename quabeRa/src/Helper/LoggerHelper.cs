/*
 * Keeps two log sinks. One is an in-memory list of recent BleLog entries, capped at 500, for
 * display. The other is one text file per day in the app's external files directory, to which each
 * WriteLog call appends a line. BleLog is the serializable entry type held by the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using alraVo.Common;
using Constants = alraVo.Common.Constants;

namespace quabeRa.Helper
{
    public class LoggerHelper
    {
        public LoggerHelper()
        {
        }
    }

    public class LogWriter
    {
        /// <summary>
        /// Adds the log to global list.
        /// </summary>
        /// <param name="logItem">Log item.</param>
        public static List<BleLog> BleLogList { get; set; }
        /// <summary>
        /// Null items are ignored and the list is created on first use. When an add pushes the
        /// count to 501, the oldest entry is removed, so at most 500 remain.
        /// </summary>
        public static void SendLogDataToUI(BleLog logItem)
        {
            try
            {
                if (logItem == null)
                {
                    return;
                }

                if (BleLogList == null)
                {
                    BleLogList = new List<BleLog>();
                }

                BleLogList.Add(logItem);

                if (BleLogList.Count > 500)
                {
                    BleLogList.RemoveAt(0);
                }

            }
            catch (System.Exception ex)
            {
                Log.Debug("Error", ex.Message);
            }
        }

        public static void WriteLog(string strLog)
        {

            FileStream objFilestream = null;
            DirectoryInfo objFolder = null;
            FileInfo objFile;
            string strPath = Path.Combine(Android.App.Application.Context.GetExternalFilesDir(System.Environment.CurrentDirectory).Path);
            // The file name comes from today's date as Log-MM-dd-yyyy.txt, so each day starts a
            // new file; an existing file is opened for append. There is no try/catch, so I/O
            // errors reach the caller.
            strPath = strPath + "/" + "Log" + "-" + DateTime.Today.ToString("MM-dd-yyyy") + ".txt";
            objFile = new FileInfo(strPath);

            objFolder = new DirectoryInfo(objFile.DirectoryName);

            if (!objFolder.Exists)
            {
                objFolder.Create();
            }

            if (!objFile.Exists)
            {
                objFilestream = objFile.Create();
            }
            else
            {
                objFilestream = new FileStream(strPath, FileMode.Append);
            }

            StreamWriter objStreamWriter = new StreamWriter(objFilestream);

            objStreamWriter.WriteLine(strLog);
            // Closing the writer also closes the underlying FileStream, which releases the file
            // for the next call.
            objStreamWriter.Close();

        }
    }

    /// <summary>
    /// Marked for both data-contract and runtime serialization, with each property as a DataMember.
    /// </summary>
    [DataContract]
    [Serializable]
    public class BleLog
    {

        [DataMember]
        public int Counter
        {
            get;
            set;
        }
        [DataMember]
        public DateTime LogTime { get; set; }

        [DataMember]
        public string Message
        {
            get;
            set;
        }
    }
}
