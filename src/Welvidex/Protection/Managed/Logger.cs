/*
 * Keeps one XML licensing log per calendar day in memory, stored under the local application data
 * folder in Welvidex\Licensing\Logs. Every read or write goes through GetLog, which builds today's
 * path, loads or creates that document on first use, and saves the previous day's log before
 * switching when the date changes. LogAction and LogError append Action and Error elements under
 * the Log root, but nothing reaches disk until SaveLog runs. IsProductsXmlAlreadyDownloadedToday
 * searches the same in-memory document, and all state lives in two static fields.
 */
using System;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;

namespace Welvidex.Protection.Managed
{
    public class Logger
    {
        /// <summary>
        /// Private constructor: the class is used only through its static members.
        /// </summary>
        private Logger() { }
        /// <summary>
        /// Stays null until the first GetLog call, and is set back to null if CreateLog fails to
        /// build a root element.
        /// </summary>
        private static XmlDocument m_currentLog = null;

        /// <summary>
        /// File that the in-memory document was loaded from and will be saved to.
        /// </summary>
        private static string m_currentLogPath = null;

        public static XmlDocument GetLog()
        {
            // The path is recomputed on every call, which also creates the Licensing and Logs
            // folders if they are missing.
            string logPath = GenerateLogFilePath();
            if (m_currentLog == null)
            {
                CreateLog(logPath);
            }
            else if (!String.IsNullOrWhiteSpace(m_currentLogPath) && m_currentLogPath != logPath)
            {
                SaveLog();
                CreateLog(logPath);
            }
            return m_currentLog;
        }

        public static string GenerateLogFilePath()
        {
            string folderLocationPath;
            string fileName;
            string logsFolderPath;
            string extension;
            string day;
            string month;
            string year;
            string underscoreChar = "_";

            string welvidexDirectoryName = "Welvidex";
            string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            folderLocationPath = Path.Combine(Path.Combine(localAppDataPath, welvidexDirectoryName), "Licensing");
            if (!Directory.Exists(folderLocationPath))
            {
                Directory.CreateDirectory(folderLocationPath);
            }
            logsFolderPath = Path.Combine(folderLocationPath, "Logs");
            if (!Directory.Exists(logsFolderPath))
            {
                Directory.CreateDirectory(logsFolderPath);
            }

            // Get the current date
            DateTime currentDate = DateTime.Now;

            extension = ".log";
            day = currentDate.Day.ToString();
            month = currentDate.Month.ToString();
            year = currentDate.Year.ToString();            
            // Parts are not zero-padded, so the 5th of March becomes year_3_5.log. Name order
            // therefore does not follow date order.
            fileName = year + underscoreChar + month + underscoreChar + day + extension;

            return Path.Combine(logsFolderPath, fileName);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool CreateLog(string path)
        {
            XmlElement root = null;

            // Each log creation first removes .log files created more than one month ago.
            DeleteOldLogs(1);

            m_currentLog = new XmlDocument();
            m_currentLogPath = path;

            bool logHasBeenFound = false;
            if (File.Exists(path)) // check if there is already a log file created
            {
                try
                {
                    // Loading an existing file makes new entries append to those written earlier
                    // the same day.
                    m_currentLog.Load(path);
                    logHasBeenFound = true;
                }
                catch (Exception)
                {
                    // An unreadable file is treated as missing. The fresh document then replaces
                    // it on the next successful save.
                    logHasBeenFound = false;
                }
            }

            if (!logHasBeenFound) // no log has been found
            {
                try
                {
                    root = m_currentLog.CreateElement("Log");
                    m_currentLog.AppendChild(root);
                }
                catch (Exception)
                {
                    m_currentLog = null;
                    // Both fields are cleared so the next GetLog call tries to create the log
                    // again.
                    m_currentLogPath = null;
                }
            }
            
            return (m_currentLog != null);
        }
    
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool LogAction(String message, LogActionCode code)
        {
            XmlDocument log = GetLog();
            if (log == null)
            {
                return false;
            }

            try
            {
                // Entries go under the first Log element. A document without one makes the call
                // return false.
                XmlNodeList nodes = log.GetElementsByTagName("Log");
                if (nodes.Count == 0)
                {
                    return false;
                }

                XmlNode logNode = nodes[0];
                XmlNode node = log.CreateNode(XmlNodeType.Element, "Action", "");
                XmlAttribute codeAtt = log.CreateAttribute("Code");
                // Stores the enum's numeric value, which IsProductsXmlAlreadyDownloadedToday later
                // parses back.
                codeAtt.Value = ((int)code).ToString();
                node.Attributes.Append(codeAtt);
                XmlAttribute messageAtt = log.CreateAttribute("Details");
                messageAtt.Value = message;
                node.Attributes.Append(messageAtt);
                XmlAttribute timeAtt = log.CreateAttribute("Time");
                // Local time formatted with the current culture, so the text varies between
                // machines.
                timeAtt.Value = DateTime.Now.ToString();
                node.Attributes.Append(timeAtt);
                logNode.AppendChild(node);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool LogError(String message)
        {
            XmlDocument log = GetLog();
            if (log == null)
            {
                return false;
            }

            try
            {
                XmlNodeList nodes = log.GetElementsByTagName("Log");
                if (nodes.Count == 0)
                {
                    return false;
                }

                XmlNode logNode = nodes[0];
                XmlNode node = log.CreateNode(XmlNodeType.Element, "Error", "");
                XmlAttribute messageAtt = log.CreateAttribute("Details");
                messageAtt.Value = message;
                node.Attributes.Append(messageAtt);
                XmlAttribute timeAtt = log.CreateAttribute("Time");
                timeAtt.Value = DateTime.Now.ToString();
                node.Attributes.Append(timeAtt);
                logNode.AppendChild(node);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool SaveLog()
        {
            if (m_currentLog != null && !String.IsNullOrWhiteSpace(m_currentLogPath))
            {
                try
                {
                    XmlNodeList actionsNodeList = m_currentLog.GetElementsByTagName("Action");
                    XmlNodeList errorsNodeList = m_currentLog.GetElementsByTagName("Error");
                    // A log with no entries is not written, so an existing file is not replaced by
                    // an empty one.
                    if (actionsNodeList.Count == 0 && errorsNodeList.Count == 0)
                    {
                        return false;
                    }

                    if (File.Exists(m_currentLogPath))
                    {
                        FileInfo oldLog = new System.IO.FileInfo(m_currentLogPath);
                        if (oldLog.IsReadOnly)
                        {
                            // The read-only flag is cleared because deleting a read-only file
                            // throws.
                            oldLog.IsReadOnly = false;
                        }
                        // The old file is deleted before saving, so a failed Save can leave no
                        // file for the day.
                        oldLog.Delete();
                    }
                    m_currentLog.Save(m_currentLogPath);
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        public static void DeleteOldLogs(int maxAllowedMonths)
        {
            try
            {
                string welvidexFolderPath;
                string licensingFolderPath;
                string logsFolderPath;

                string welvidexDirectoryName = "Welvidex";
                string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

                welvidexFolderPath = Path.Combine(localAppDataPath, welvidexDirectoryName);
                licensingFolderPath = Path.Combine(welvidexFolderPath, "Licensing");
                if (!Directory.Exists(licensingFolderPath))
                {
                    return;
                }

                logsFolderPath = Path.Combine(licensingFolderPath, "Logs");
                if (!Directory.Exists(logsFolderPath))
                {
                    return;
                }

                string[] files = Directory.GetFiles(logsFolderPath, "*.log", SearchOption.TopDirectoryOnly);

                // maxAllowedMonths 1 sets the cutoff one calendar month before now.
                DateTime minimumDate = DateTime.Now.AddMonths(-maxAllowedMonths);
                foreach (string filePath in files)
                {
                    FileInfo file = new FileInfo(filePath);
                    // Age is judged by file creation time, not by the date in the file name.
                    DateTime date = file.CreationTime;

                    if (date < minimumDate)
                    {
                        // Read-only files are unlocked first so that Delete does not throw for
                        // them.
                        if (file.IsReadOnly)
                        {
                            file.IsReadOnly = false;
                        }
                        file.Delete();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsProductsXmlAlreadyDownloadedToday()
        {
            // GetLog only ever holds today's file, so only today's entries are searched.
            XmlDocument log = GetLog();
            if (log == null)
            {
                return false;
            }

            try
            {
                XmlNodeList nodes = log.GetElementsByTagName("Action");
                if (nodes.Count == 0)
                {
                    return false;
                }

                foreach (XmlNode node in nodes)
                {
                    // Nodes without a Code attribute, or with a non-numeric one, are skipped
                    // rather than treated as a failure.
                    XmlNode codeAtt = node != null && node.Attributes != null ? node.Attributes.GetNamedItem("Code") : null;
                    int code = -1;
                    int expectedCode = (int)LogActionCode.WEB_INFORMATIONS_CHECKED;
                    
                    if (codeAtt != null && codeAtt.Value != null && Int32.TryParse(codeAtt.Value, out code))
                    {
                        if (code == expectedCode)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            
            // Reached when no matching code is found or an exception was swallowed, so errors read
            // as "not downloaded yet".
            return false;
        }
    }
}
