namespace SolraFen.Deploy
{
  using System.CodeDom.Compiler;
  using System.Web.Services;
  using System.Web.Services.Protocols;
  using System.Xml.Serialization;

  [GeneratedCodeAttribute("System.Web.Services", "4.7.2053.0")]
  public delegate void GetObjectCompletedEventHandler(object sender, GetObjectCompletedEventArgs e);

  [GeneratedCodeAttribute("System.Web.Services", "4.7.2053.0")]
  public delegate void GetReleaseNotesCompletedEventHandler(object sender, GetReleaseNotesCompletedEventArgs e);

  [GeneratedCodeAttribute("System.Web.Services", "4.7.2053.0")]
  public delegate void GetRepositoryCompletedEventHandler(object sender, GetRepositoryCompletedEventArgs e);
}
