using System.Xml;
using log4net.Core;
using log4net.Layout;

namespace OBVATOR.Core
{
    /// <summary>
    /// Denna layoutklass styr hur filerna ser ut som de loggas till på disk.
    /// </summary>
    public class XLogLayout : XmlLayoutBase
    {
        /// <summary>
        /// Konstanterna anger de typer av loggningsinstruktioner som forcerar sitt loggningsvärde till en egen specifk xml-tag.
        /// </summary>
        public const string SYNCSTART = "SyncStart";
        public const string SYNCEND = "SyncEnd";
        public const string Info = "Info";
        public const string Warning = "Warning";
        public const string Error = "Error";
        public const string Debug = "Debug";


        /// <summary>
        /// Formaterar xml-avsnitten i loggfilen.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="loggingEvent"></param>
        protected override void FormatXml(XmlWriter writer, LoggingEvent loggingEvent)
        {
            var eventData = loggingEvent.GetLoggingEventData();

            // A "xmlType" property on the event decides the element name and overrides the level.
            // This is how SyncStart and SyncEnd entries are written.
            if (eventData.Properties.Contains("xmlType"))
            {
                writer.WriteStartElement(eventData.Properties["xmlType"].ToString());
                WriteAttribute_Time(writer, eventData);
                WriteAttribute_Text(writer, eventData.Message);
                writer.WriteEndElement();
                return;
            }

            string levelType;
            // Both WARN and WARNING become the element Warning. Any other level uses its display
            // name as the element name, so that name must be a valid XML name.
            switch (eventData.Level.DisplayName)
            {
                case "INFO":
                    levelType = Info;
                    break;
                case "WARNING":
                    levelType = Warning;
                    break;
                case "WARN":
                    levelType = Warning;
                    break;
                case "ERROR":
                    levelType = Error;
                    break;
                case "DEBUG":
                    levelType = Debug;
                    break;
                default:
                    levelType = eventData.Level.DisplayName;
                    break;
            }
            writer.WriteStartElement(levelType);
            WriteAttribute_Time(writer, eventData);
            WriteAttribute_Text(writer, eventData.Message);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Skriver attributet Text till loggfilen. Detta attribut används av typen Error, Info och Warning.
        /// </summary>
        /// <param name="writer">xmlwritern som används</param>
        /// <param name="a_attributeText">texten för attributet</param>
        private void WriteAttribute_Text(XmlWriter writer, string a_attributeText)
        {
            // WriteString escapes the message, so markup in a log text cannot break the element.
            writer.WriteStartAttribute("Text");
            writer.WriteString(a_attributeText);
            writer.WriteEndAttribute();
        }

        /// <summary>
        /// Skriver attributet Time till loggfilen. Detta attribut används av typen SyncStart och SyncEnd.
        /// </summary>
        /// <param name="writer">xmlwritern som används</param>
        /// <param name="a_eventData">Utskriftsobjektet, med all data som ska skrivas till fil.</param>
        private void WriteAttribute_Time(XmlWriter writer, LoggingEventData a_eventData)
        {
            writer.WriteStartAttribute("Time");
            // Millisecond precision with a fixed culture-neutral pattern keeps the entries
            // sortable as text.
            writer.WriteString(a_eventData.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            writer.WriteEndAttribute();
        }
    }
}
