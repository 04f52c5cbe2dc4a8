/*
 * Keeps OBVATOR's settings as child elements of a settings root in one XML file, each element
 * holding its value in a value attribute. Every accessor calls OpenOrCreateSettings, which creates
 * the folder and an empty file when none exists and then loads it. The accessor finds its element
 * through GetValueNode or GetDatabasePathNode, which add a missing element with a default. Getters
 * never save, so such a default lives only in memory, while setters save the whole document after
 * the change. Most getters turn any failure into a default value, but EdisonPath and the address
 * list let exceptions through.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace OBVATOR.Core
{
    /// <summary>
    /// Static store for all OBVATOR settings, one XML file under the common application data folder.
    /// Every getter reloads the file from disk and every setter reloads, changes one node and
    /// saves, so there is no cached state and the last writer wins.
    /// </summary>
    public static class ObvatorSettings
    {
        /// <summary>
        /// Taken only by the EdisonPath accessors and both address list accessors; the others read
        /// and write the file without it.
        /// </summary>
        static readonly object _theLock = new object();

        /// <summary>
        /// Each default serves twice: as the value of a newly created element and as the fallback
        /// when reading or parsing fails.
        /// </summary>
        const int _syncIntervalDefault = 5;
        const bool _detailedLoggingDefault = false;
        const bool _nightDisableDefault = false;
        const bool _useSSLdefault = false;
        const bool _successMailDefault = false;

        /// <summary>
        /// Stored in a draravoDatabasePath element; when that element is missing, the getter
        /// returns an empty string without saving. Errors loading the file are not caught here.
        /// </summary>
        public static string EdisonPath
        {
            get
            {
                lock (_theLock)
                {
                    var doc = OpenOrCreateSettings();
                    var node = GetDatabasePathNode(doc);
                    return node.Attributes["value"].Value;
                }
            }
            set
            {
                lock (_theLock)
                {
                    var doc = OpenOrCreateSettings();
                    GetDatabasePathNode(doc).Attributes["value"].Value = value;
                    doc.Save(SettingsPath);
                }
            }
        }

        /// <summary>
        /// For example, a stored value of "abc" makes int.Parse throw, and the getter returns 5; a
        /// missing or unreadable file gives the same result.
        /// </summary>
        public static int SyncInterval
        {
            get
            {
                int syncIntervalInt;
                try
                {
                    var doc = OpenOrCreateSettings();
                    var intervalNode = GetValueNode(doc, "syncInterval", _syncIntervalDefault.ToString());
                    syncIntervalInt = int.Parse(intervalNode.Attributes["value"].Value);
                }
                catch (Exception)
                {
                    syncIntervalInt = _syncIntervalDefault;
                }
                return syncIntervalInt;
            }
            set
            {
                // Unlike the getter, the setter catches nothing, so a file that cannot be loaded
                // or saved throws to the caller.
                var doc = OpenOrCreateSettings();
                GetValueNode(doc, "syncInterval", _syncIntervalDefault.ToString()).Attributes["value"].Value = value.ToString();
                doc.Save(SettingsPath);
            }
        }

        /// <summary>
        /// Collects the value attribute of each Address child of /settings/errorReportMailAddresses
        /// in document order; with no such element the list is empty. An Address without a value
        /// attribute throws NullReferenceException.
        /// </summary>
        public static List<string> ListErrorReportMailAddresses
        {
            get
            {
                var list = new List<string>();
                lock (_theLock)
                {
                    var doc = OpenOrCreateSettings();
                    var nodeList = doc.SelectNodes("/settings/errorReportMailAddresses/Address");

                    foreach (XmlNode node in nodeList)
                    {
                        list.Add(node.Attributes["value"].Value);
                    }

                    return list;
                }
            }
            // Replaces the whole list. An existing parent element is emptied with RemoveAll, which
            // also drops its attributes, and a missing one is appended to the root. The file is
            // loaded before the lock is taken. A null value throws in the foreach, and an empty
            // list saves an empty element.
            set
            {
                var doc = OpenOrCreateSettings();
				var parentNode = doc.SelectSingleNode("/settings/errorReportMailAddresses");

				lock (_theLock)
				{
					if (parentNode == null)
					{
						var addressListNode = doc.CreateElement("errorReportMailAddresses");
						doc.DocumentElement.AppendChild(addressListNode);
						parentNode = addressListNode;
					}
					else
					{
						parentNode.RemoveAll();
					}

					foreach (var address in value)
					{
						var addressNode = doc.CreateElement("Address");
						parentNode.AppendChild(addressNode);
						addressNode.SetAttribute("value", address);
					}
					doc.Save(SettingsPath);
				}
            }
        }
        
        /// <summary>
        /// bool.Parse accepts True or False in any case with surrounding whitespace, and the setter
        /// writes them back as True or False.
        /// </summary>
        public static bool DetailedLogging
        {
            get
            {
                bool detailedLoggingBool;
                try
                {
                    var doc = OpenOrCreateSettings();
                    var detailedLoggingNode = GetValueNode(doc, "detailedLogging", _detailedLoggingDefault.ToString());
                    detailedLoggingBool = bool.Parse(detailedLoggingNode.Attributes["value"].Value);
                }
                catch (Exception)
                {
                    detailedLoggingBool = _detailedLoggingDefault;
                }
                return detailedLoggingBool;
            }
            set
            {
                var doc = OpenOrCreateSettings();
                GetValueNode(doc, "detailedLogging", _detailedLoggingDefault.ToString()).Attributes["value"].Value = value.ToString();
                doc.Save(SettingsPath);
            }
        }

        /// <summary>
        /// Returns an empty string both when the element is missing and when anything fails, so
        /// callers cannot tell an unset value from an error.
        /// </summary>
        public static string SMTPServer
        {
            get
            {
                try
                {
                    var doc = OpenOrCreateSettings();
                    var serverNode = GetValueNode(doc, "SMTPServer", "");
                    return serverNode.Attributes["value"].Value;
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                var doc = OpenOrCreateSettings();
                GetValueNode(doc, "SMTPServer", "").Attributes["value"].Value = value;
                doc.Save(SettingsPath);
            }
        }

        /// <summary>
        /// Same pattern as SMTPServer: an empty-string default, with nothing caught on set.
        /// </summary>
        public static string SMTPSender
        {
            get
            {
                try
                {
                    var doc = OpenOrCreateSettings();
                    var senderNode = GetValueNode(doc, "SMTPSender", "");
                    return senderNode.Attributes["value"].Value;
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                var doc = OpenOrCreateSettings();
                GetValueNode(doc, "SMTPSender", "").Attributes["value"].Value = value;
                doc.Save(SettingsPath);
            }
        }

        public static string SMTPUsername
        {
            get
            {
                try
                {
                    var doc = OpenOrCreateSettings();
                    var usernameNode = GetValueNode(doc, "SMTPUsername", "");
                    return usernameNode.Attributes["value"].Value;
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                var doc = OpenOrCreateSettings();
                GetValueNode(doc, "SMTPUsername", "").Attributes["value"].Value = value;
                doc.Save(SettingsPath);
            }
        }

        /// <summary>
        /// Read and written as the plain value attribute, the same way as the other SMTP settings.
        /// </summary>
        public static string SMTPPassword
        {
            get
            {
                try
                {
                    var doc = OpenOrCreateSettings();
                    var passwordNode = GetValueNode(doc, "SMTPPassword", "");
                    return passwordNode.Attributes["value"].Value;
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                var doc = OpenOrCreateSettings();
                GetValueNode(doc, "SMTPPassword", "").Attributes["value"].Value = value;
                doc.Save(SettingsPath);
            }
        }

        /// <summary>
        /// Falls back to false when the element is missing or its value is not True or False.
        /// </summary>
        public static bool NightDisable
        {
            get
            {
                bool nightDisable;
                try
                {
                    var doc = OpenOrCreateSettings();
                    var nightDisableNode = GetValueNode(doc, "nightDisable", _nightDisableDefault.ToString());
                    nightDisable = bool.Parse(nightDisableNode.Attributes["value"].Value);
                }
                catch (Exception)
                {
                    nightDisable = _nightDisableDefault;
                }
                return nightDisable;
            }
            set
            {
                var doc = OpenOrCreateSettings();
                GetValueNode(doc, "nightDisable", _nightDisableDefault.ToString()).Attributes["value"].Value = value.ToString();
                doc.Save(SettingsPath);
            }
        }

        /// <summary>
        /// XPath element names are case-sensitive, so the element must be named exactly UseSSL;
        /// otherwise the same fallback as NightDisable applies.
        /// </summary>
        public static bool UseSSL
        {
            get
            {
                bool useSSL;
                try
                {
                    var doc = OpenOrCreateSettings();
                    var useSSLnode = GetValueNode(doc, "UseSSL", _useSSLdefault.ToString());
                    useSSL = bool.Parse(useSSLnode.Attributes["value"].Value);
                }
                catch (Exception)
                {
                    useSSL = _useSSLdefault;
                }
                return useSSL;
            }
            set
            {
                var doc = OpenOrCreateSettings();
                GetValueNode(doc, "UseSSL", _useSSLdefault.ToString()).Attributes["value"].Value = value.ToString();
                doc.Save(SettingsPath);
            }
        }

        /// <summary>
        /// Falls back to false on a missing element or on any load or parse failure.
        /// </summary>
        public static bool SuccessMail
        {
            get
            {
                bool successMail;
                try
                {
                    var doc = OpenOrCreateSettings();
                    var successMailNode = GetValueNode(doc, "SuccessMail", _successMailDefault.ToString());
                    successMail = bool.Parse(successMailNode.Attributes["value"].Value);
                }
                catch (Exception)
                {
                    successMail = _successMailDefault;
                }
                return successMail;
            }
            set
            {
                var doc = OpenOrCreateSettings();
                GetValueNode(doc, "SuccessMail", _successMailDefault.ToString()).Attributes["value"].Value = value.ToString();
                doc.Save(SettingsPath);
            }
        }
        
        /// <summary>
        /// Full path of the settings file, rebuilt on every access from SettingsDir.
        /// </summary>
        private static string SettingsPath
        {
            get
            {
                return Path.Combine(SettingsDir, "obvator.settings");
            }
        }
        
        /// <summary>
        /// A Draravo Solutions folder under the machine-wide common application data folder, shared
        /// by all users of the machine.
        /// </summary>
        private static string SettingsDir
        {
            get
            {
                var commonAppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                return Path.Combine(commonAppDataDir, "Draravo Solutions");
            }
        }

        /// <summary>
        /// Loads a fresh copy on each call, first creating the file with an empty root if it is
        /// missing. Malformed XML makes Load throw XmlException.
        /// </summary>
        private static XmlDocument OpenOrCreateSettings()
        {
            if (!File.Exists(SettingsPath))
            {
                CreateEmptySettingsFile();
            }

            var doc = new XmlDocument();
            doc.Load(SettingsPath);
            return doc;
        }

        /// <summary>
        /// The // path finds the first draravoDatabasePath at any depth; a missing one is added
        /// under the root with an empty value.
        /// </summary>
        private static XmlNode GetDatabasePathNode(XmlDocument doc)
        {
            var node = doc.SelectSingleNode("//draravoDatabasePath");
            if (node == null)
            {
                return CreateEmptyNode(doc, doc.CreateElement("draravoDatabasePath"), "");
            }
            return node;
        }

        private static XmlNode GetValueNode(XmlDocument doc, string nodeName, string defaultValue)
        {
            // nodeName becomes part of the XPath expression, so it must be a valid element name;
            // every caller here passes a fixed literal.
            var node = doc.SelectSingleNode("//" + nodeName);
            if (node == null)
            {
                return CreateEmptyNode(doc, doc.CreateElement(nodeName), defaultValue);
            }
            return node;
        }

        /// <summary>
        /// The new element is appended to the document root in memory only and reaches disk only if
        /// the caller saves.
        /// </summary>
        private static XmlNode CreateEmptyNode(XmlDocument doc, XmlElement node, string defaultValue)
        {
            node.SetAttribute("value", defaultValue);
            doc.DocumentElement.AppendChild(node);
            return node;
        }

        private static void CreateEmptySettingsFile()
        {
            // CreateDirectory does nothing when the folder already exists, and the written file
            // holds just an XML declaration and an empty settings root.
            Directory.CreateDirectory(SettingsDir);

            var doc = new XmlDocument();
            doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n\t\t\t<settings/>");
            doc.Save(SettingsPath);
        }
    }
}
