/*
 * Describes a deployable item by GUID, description, name, restart flag, directory and version.
 * Each value is read from an optional XML attribute or passed in directly. An absent attribute
 * leaves its property at the type's default.
 */
using System;
using System.Xml.Linq;

namespace SolraFen.Deploy
{
    /// <summary>
    /// Inside this namespace the name Object resolves to this class rather than System.Object, and
    /// Dependency relies on that.
    /// </summary>
    public class Object
    {
        /// <summary>
        /// The Identifier attribute feeds Description, while Id holds the GUID.
        /// </summary>
        public Object(XElement element)
        {
            // Description
            if (element.Attribute("Identifier") != null)
                SetDescription(element.Attribute("Identifier").Value);

            // Identifier
            if (element.Attribute("Id") != null)
                SetIdentifier(new Guid(element.Attribute("Id").Value));

            // Name
            if (element.Attribute("Name") != null)
                SetName(element.Attribute("Name").Value);

            // Require restart
            if (element.Attribute("RequireRestart") != null)
                SetRequireRestart(bool.Parse(element.Attribute("RequireRestart").Value));

            // Directory
            if (element.Attribute("Directory") != null)
                SetDirectory(element.Attribute("Directory").Value);

            // Version
            if (element.Attribute("Version") != null)
                SetVersion(new Version(element.Attribute("Version").Value));
        }

        /// <summary>
        /// Name, Directory and Version stay null when this constructor is used.
        /// </summary>
        public Object(Guid identifier, string description, bool requireRestart = false)
        {
            SetDescription(description);
            SetIdentifier(identifier);
            SetRequireRestart(requireRestart);
        }

        public string Description { get; private set; }
        private void SetDescription(string value) { this.Description = value; }
        public Guid Identifier { get; private set; }
        private void SetIdentifier(Guid value) { this.Identifier = value; }
        public string Name { get; private set; }
        private void SetName(string value) { this.Name = value; }
        public bool RequireRestart { get; private set; }
        private void SetRequireRestart(bool value) { this.RequireRestart = value; }
        public string Directory { get; private set; }
        private void SetDirectory(string value) { this.Directory = value; }
        public Version Version { get; private set; }
        private void SetVersion(Version value) { this.Version = value; }
    }
}
