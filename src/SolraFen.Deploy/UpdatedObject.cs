/*
 * Builds an UpdatedObject from an Object element, collecting the Command elements under every
 * WindowsInstaller child once, at construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SolraFen.Deploy
{
  public class UpdatedObject : Object
  {
    private List<Command> commands;

    public UpdatedObject(XElement element) : base(element)
    {
      // With no WindowsInstaller child the list is empty, never null.
      Commands = (element.Element("WindowsInstaller") == null) ? new List<Command>() :
        new List<Command>(
          from e in element.Elements("WindowsInstaller").Elements("Command") 
          select new Command(e)
          );
    }

    public List<Command> Commands { get { return commands; } private set { commands = value; } }
  }
}
