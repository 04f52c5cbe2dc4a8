/*
 * Holds one CompanyConfiguration per company and stores the list as an XML file. Writing emits a
 * "configuration" root with one "company" element per entry, and the entry's factory writes its
 * own settings inside it. Loading drops company nodes whose id is not found in the Edison company
 * repository and rewrites the file when any were dropped. It builds a factory only from a
 * "baltzar" child element and throws for every other case. Save replaces an entry with the same id
 * but keeps that entry's Paused flag.
 */
using System.Collections.Generic;
using System.Linq;
using log4net.Repository.Hierarchy;
using System.IO;
using System.Xml;
using Edison.Model;

namespace OBVATOR.Core
{
    public class Configuration
    {
        readonly List<CompanyConfiguration> _companies = new List<CompanyConfiguration>();

        public static void SaveToDisk(string filePath, Configuration configuration)
        {
            // File.CreateText overwrites any existing file, so the saved file holds exactly the
            // current list.
            using (var writer = File.CreateText(filePath))
            {
                var xmlSettings = new XmlWriterSettings { Indent = true, NewLineOnAttributes = true };
                var xmlWriter = XmlWriter.Create(writer, xmlSettings);
                xmlWriter.WriteStartElement("configuration");

                foreach (var companyConfig in configuration.Companies)
                {
                    WriteCompanyConfig(xmlWriter, companyConfig);
                }
                xmlWriter.WriteEndElement();
                // Flush pushes the XmlWriter's buffered output into the stream writer before the
                // using block disposes it.
                xmlWriter.Flush();
            }
        }

        private static void WriteCompanyConfig(XmlWriter xmlWriter, CompanyConfiguration companyConfig)
        {
            xmlWriter.WriteStartElement("company");
            xmlWriter.WriteAttributeString("id", companyConfig.CompanyId);
            // bool.ToString writes "True" or "False", which bool.TryParse accepts again on load.
            xmlWriter.WriteAttributeString("paused", companyConfig.Paused.ToString());
            xmlWriter.WriteAttributeString("muted", companyConfig.Muted.ToString());
            xmlWriter.WriteAttributeString("successiveErrorCount", companyConfig.SuccessiveErrorCount.ToString());

            companyConfig.RALTAVEXFactory.SaveTo(xmlWriter);

            xmlWriter.WriteEndElement();
        }

        public static Configuration LoadFromDisk(string filePath)
        {
            var config = new Configuration();
            // A missing file yields an empty configuration rather than an error.
            if (File.Exists(filePath))
            {
                LoadDataFromDisk(filePath, config);
            }

            return config;
        }

        private static void LoadDataFromDisk(string filePath, Configuration config)
        {
            var configurator = new Configurator(ObvatorSettings.EdisonPath);
            var edisonCompanyRepo = configurator.GetCompanyRepository();
            
            var doc = new XmlDocument();
            doc.Load(filePath);

            var companyNodes = doc.SelectNodes("//company");

            var changed = false;
            // A copy of the node list, since dropping a node from the live list would skip the next.
            foreach (XmlNode companyNode in companyNodes.Cast<XmlNode>().ToList())
            {
                var companyId = companyNode.Attributes["id"].Value;

                // The match is ordinal and case-sensitive: a node with id "abc" is removed if the
                // repository only has "ABC".
                var companyExists = edisonCompanyRepo.GetAll().Where(a => string.CompareOrdinal(a.Id, companyId) == 0).Any();
                if (!companyExists)
                {
                    // The removal only edits the in-memory document; the file is rewritten once,
                    // after the loop.
                    companyNode.ParentNode.RemoveChild(companyNode);
                    changed = true;
                    continue;
                }

                var pausedAttr = companyNode.Attributes["paused"];
                bool paused;
                // A missing or unparsable attribute falls back to the default, so older files
                // without these attributes still load.
                if (pausedAttr == null || !bool.TryParse(pausedAttr.Value, out paused))
                {
                    paused = false;
                }

                var mutedAttr = companyNode.Attributes["muted"];
                bool muted;
                if (mutedAttr == null || !bool.TryParse(mutedAttr.Value, out muted))
                {
                    muted = false;
                }

                var successiveErrorCountAttr = companyNode.Attributes["successiveErrorCount"];
                int successiveErrorCount;
                if (successiveErrorCountAttr == null || !int.TryParse(successiveErrorCountAttr.Value, out successiveErrorCount))
                {
                    successiveErrorCount = 0;
                }

                var paletteConfigElem = companyNode["baltzar"];
                var mediusConfigElem = companyNode["medius"];
                var optoConfigElem = companyNode["opto"];
                var customerConfigElem = companyNode["kund"];

                IFHSFactory factory;
                // The checks run in this order, so a node with both "baltzar" and "medius"
                // children loads as a Palette company.
                if (paletteConfigElem != null)
                {
                    factory = new OBVATOR.DraraRex.Palette.PaletteFactory(paletteConfigElem, companyId);
                }
                else if (mediusConfigElem != null)
                {
                    throw new System.ApplicationException("Medius Flow is no longer supported.");
                }
                else if (optoConfigElem != null)
                {
                    throw new System.ApplicationException("Conrab Opto is no longer supported.");
                }
                else if (customerConfigElem != null)
                {
                    throw new System.ApplicationException("Unknown RALTAVEX interface type.");
                }
                else
                {
                    // A node with none of the known child elements aborts the whole load, not just
                    // that company.
                    throw new System.ApplicationException("Fel vid läsning av OBVATOR.Conf.");
                }

                config._companies.Add(factory.GetCompanyConfiguration(companyId, paused, muted, successiveErrorCount));
            }

            if (changed)
            {
                // The file is written back only when unknown companies were pruned.
                doc.Save(filePath);
            }
        }

        public IList<CompanyConfiguration> Companies
        {
            get { return _companies; }
        }

        public CompanyConfiguration this[string id]
        {
            get
            {
                var config = GetCompanyConfiguration(id);
                // A missing id throws instead of returning null; use Contains to test first.
                if (config == null)
                    throw new System.ArgumentNullException("Hittade inget företag med id " + id);
                return config;
            }
        }

        /// <summary>
        /// No duplicate check: adding a second entry with an existing id leaves both, and lookups
        /// by id return the first.
        /// </summary>
        public void AddConfiguration(CompanyConfiguration config)
        {
            _companies.Add(config);
        }

        public void Save(CompanyConfiguration companyConfiguration)
        {
            AddOrUpdateConfiguration(companyConfiguration);
        }

        void AddOrUpdateConfiguration(CompanyConfiguration companyConfiguration)
        {
            // Ids are compared with ordinal string equality.
            var index = _companies.FindIndex(x => x.CompanyId == companyConfiguration.CompanyId);
            if(index < 0)
            {
                _companies.Add(companyConfiguration);
                return;
            }
            // The stored pause state wins. If the existing entry is paused and the incoming one is
            // not, the replacement is saved as paused.
            companyConfiguration.Paused = _companies[index].Paused;
            _companies[index] = companyConfiguration;
        }

        CompanyConfiguration GetCompanyConfiguration(string id)
        {
            return _companies.Find(x => x.CompanyId == id);
        }

        public bool Contains(string id)
        {
            return GetCompanyConfiguration(id) != null;
        }

        public void Remove(Company company)
        {
            // Removes every entry with the company's id and throws when none matched.
            var removedCount = _companies.RemoveAll(x => x.CompanyId == company.Id);
            if (removedCount == 0)
            {
                throw new System.ArgumentException("Couldn't find any such company", "company");
            }
        }
    }
}
