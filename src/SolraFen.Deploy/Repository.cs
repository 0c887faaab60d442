using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SolraFen.Deploy
{
  public partial class Repository : XDocument
  {
    public static readonly string CurrentRepositoryFileName = "Current.xml";

    private List<UpdatedObject> objects;

    /// <summary>
    /// Builds Objects from every Object element at once. A document without a SolraFen.Deploy root
    /// throws NullReferenceException here.
    /// </summary>
    Repository(XDocument e) : base(e)
    {
      Objects = new List<UpdatedObject>(
        from e2 in Element("SolraFen.Deploy").Elements("Object")
        select new UpdatedObject(e2)
      );
    }

    /// <summary>
    /// With no current repository, every object is returned. Otherwise an object is kept if it has
    /// no dependency attribute or its dependency passes. For example, "a:1,b:2" splits into the
    /// pairs ["a","1"] and ["b","2"]. The results are new instances, not the ones in Objects.
    /// </summary>
    public IEnumerable<UpdatedObject> UpdatedObjects(Repository current, bool privateMode)
    {
      return current == null ? Objects :
        from o in Element("SolraFen.Deploy").Elements("Object")
        where o.Attribute("dependency") == null || DependencySatisfied(from i in o.Attribute("dependency").Value.Split(',') select i.Split(':'), from i in current.Node.Elements() select i, privateMode)
        select new UpdatedObject(o);
    }

    public static Repository Parse(string text)
    {
      return new Repository(XDocument.Parse(text));
    }

    public static Repository Load(string uri)
    {
      return new Repository(XDocument.Load(uri));
    }

    /// <summary>
    /// Trims a copy, so this repository keeps all its attributes and elements.
    /// </summary>
    public void Save(string fileName)
    {
      XDocument xDoc = new XDocument(this);
      foreach (XElement e in xDoc.Element("SolraFen.Deploy").Elements("Object"))
      {
        // ToList takes a snapshot so that removing items does not disturb the live sequence being
        // enumerated.
        foreach (var i in e.Attributes().Where(p => p.Name != "path" && p.Name != "name" && p.Name != "guid").ToList()) 
        {
          i.Remove();
        }
        foreach (var i in e.Elements().Where(p => p.Name != "Command").ToList()) 
        {
          i.Remove();
        }
      }
      xDoc.Save(fileName);
    }

    public List<UpdatedObject> Objects { get { return objects; } private set { objects = value; } }

    /// <summary>
    /// The SolraFen.Deploy root, whose children are the Object elements.
    /// </summary>
    XElement Node { get { return Element("SolraFen.Deploy"); } }

    /// <summary>
    /// Each [attribute, value] pair must be carried by one of the installed Object elements; in
    /// privateMode (a full update) the dependency passes whatever is installed.
    /// </summary>
    static bool DependencySatisfied(IEnumerable<string[]> dependency, IEnumerable<XElement> installed, bool privateMode)
    {
      return privateMode || dependency.All(pair => installed.Any(o => (string)o.Attribute(pair[0]) == pair[1]));
    }
  }

}
