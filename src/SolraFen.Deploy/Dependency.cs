/*
 * Loads a dependency definition from an XML file: a GUID, a description and a list of Object
 * entries. Process builds a new Objects document from a supplied catalogue element. It keeps only
 * the catalogue entries whose Id matches one of this dependency's object GUIDs and copies their
 * version, restart flag, name and download data.
 */
using System;
using System.Xml.Linq;
using System.Linq;

namespace SolraFen.Deploy
{
    public class Dependency
    {
        public Dependency(UpdateSettings settings, string path)
        {
            var element = XElement.Load(path);
            // The root needs a Dependency child with Identifier and Id attributes. A missing one
            // throws NullReferenceException, and Id must parse as a GUID.
            SetDescription(element.Element("Dependency").Attribute("Identifier").Value);
            SetIdentifier(new Guid(element.Element("Dependency").Attribute("Id").Value));
            // Every child of any Objects element under the root becomes one Object entry.
            SetObjects((from o in element.Elements("Objects").Elements() select new Object(o)).ToArray());
        }

        public Guid Identifier { get; private set; }
        private void SetIdentifier(Guid value) { this.Identifier = value; }
        public string Description { get; private set; }
        private void SetDescription(string value) { this.Description = value; }
        public Object[] Objects { get; private set; }
        private void SetObjects(Object[] value) { this.Objects = value; }

        public XDocument Process(XElement objects)
        {
            var doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"),
                new XElement("Objects"));

            // Update
            foreach (Object entry in this.Objects)
            {
                // The match compares text with Guid.ToString(), which is lowercase and hyphenated,
                // so an Id written in uppercase or inside braces does not match.
                var source = from element in objects.Elements("Object") where element.Attribute("Id") != null && element.Attribute("Id").Value == entry.Identifier.ToString() select element;
                if (source.Count() != 0)
                {
                    // If several catalogue entries share the Id, only the first is used.
                    XElement element = source.First();
                    // The matched element must carry Version, RequireRestart and Name attributes
                    // and a Download child, or this throws. The Download element is copied into
                    // the new entry.
                    XElement newElement = new XElement("Object",
                        new XAttribute("Id", entry.Identifier),
                        new XAttribute("Version", element.Attribute("Version").Value),
                        new XAttribute("RequireRestart", element.Attribute("RequireRestart").Value),
                        new XAttribute("Name", element.Attribute("Name").Value),
                        new XElement(element.Element("Download")));
                    doc.Element("Objects").Add(newElement);
                }
            }

            // Objects with no catalogue match are skipped, so the root may come back empty.
            return doc;
        }
    }
}
