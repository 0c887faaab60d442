/*
 * Holds the service, user and optional group identifiers, and renders them as a small UserInfo XML
 * string through Xml. The two-argument constructor leaves the group as Guid.Empty, which Xml
 * treats as absent.
 */
using System;
using System.Xml.Linq;

namespace SolraFen.Deploy
{
  public class UserInformation
  {
    private Guid serviceIdentifier;
    private Guid userIdentifier;
    private Guid groupIdentifier;

    public UserInformation(Guid serviceIdentifier, Guid userIdentifier)
    {
      ServiceIdentifier = serviceIdentifier;
      UserIdentifier = userIdentifier;
    }

    public UserInformation(Guid serviceIdentifier, Guid userIdentifier, Guid groupIdentifier) : this(serviceIdentifier, userIdentifier)
    {
      GroupIdentifier = groupIdentifier;
    }

    public Guid ServiceIdentifier { get { return serviceIdentifier; } private set { serviceIdentifier = value; } }
    public Guid UserIdentifier { get { return userIdentifier; } private set { userIdentifier = value; } }
    public Guid GroupIdentifier { get { return groupIdentifier; } private set { groupIdentifier = value; } }

    public string Xml
    {
      get
      {
        XDocument xDoc = new XDocument();
        XElement xUserInfo = new XElement("UserInfo");
        xDoc.AddFirst(xUserInfo);
        xUserInfo.Add(new XElement("ServiceIdentifier", ServiceIdentifier));
        xUserInfo.Add(new XElement("UserIdentifier", UserIdentifier));
        // A group equal to Guid.Empty is left out, so the output holds two or three child
        // elements.
        if (GroupIdentifier != Guid.Empty) { xUserInfo.Add(new XElement("GroupIdentifier", GroupIdentifier)); }

        // ToString on the XDocument gives indented XML with no XML declaration.
        return xDoc.ToString();
      }
    }
  }
}
