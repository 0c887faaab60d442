using System;
using System.IO;
using System.Xml.Linq;

namespace SolraFen.Deploy
{
  public class UpdateSettings
  {
    private String deployDirectory;
    private String repository;

    /// <summary>
    /// Both attributes are required; a missing one throws NullReferenceException.
    /// </summary>
    public UpdateSettings(XElement settings)
    {
      DeployDirectory = settings.Attribute("deployDirectory").Value;
      Repository = settings.Attribute("repository").Value;
    }

    public String DeployDirectory { get { return deployDirectory; } private set { this.deployDirectory = value; } }

    public String Repository { get { return repository; } private set { this.repository = value; } }

    /// <summary>
    /// The prefixes are checked case-sensitively. An ftp source is fetched straight to the
    /// destination; otherwise the destination prefix picks FTP or a UNC share.
    /// </summary>
    public void Copy(String source, String destination)
    {
      if (source.StartsWith("ftp://")) {
        Ftp.Get(source, destination);
      } else if (destination.StartsWith("ftp://")) {
        Ftp.Copy(source, destination);
      } else if (destination.StartsWith("\\\\")) {
        Smb.Copy(source, destination);
      }
    }

    public long GetFileLength(String path)
    {
      // ftp paths ask the server; other paths throw FileNotFoundException if the file is absent.
      return path.StartsWith("ftp://") ? Ftp.GetFileSize(path) : new FileInfo(path).Length;
    }
  }
}
