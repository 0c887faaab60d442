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

  [GeneratedCodeAttribute("System.Web.Services", "4.7.2053.0")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class GetObjectCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal GetObjectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    /// <remarks/>
    public byte[] Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((byte[])(this.results[0]));
      }
    }
  }

  [GeneratedCodeAttribute("System.Web.Services", "4.7.2053.0")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class GetReleaseNotesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal GetReleaseNotesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    /// <remarks/>
    public string Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((string)(this.results[0]));
      }
    }
  }

  [GeneratedCodeAttribute("System.Web.Services", "4.7.2053.0")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class GetRepositoryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    private object[] results;

    internal GetRepositoryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
        base(exception, cancelled, userState)
    {
      this.results = results;
    }

    /// <remarks/>
    public string Result
    {
      get
      {
        this.RaiseExceptionIfNecessary();
        return ((string)(this.results[0]));
      }
    }
  }
}
