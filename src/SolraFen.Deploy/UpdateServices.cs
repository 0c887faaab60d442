namespace SolraFen.Deploy
{
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Web.Services;
  using System.Xml.Serialization;

  /// <remarks/>
  [GeneratedCodeAttribute("System.Web.Services", "4.7.2053.0")]
  [DebuggerStepThroughAttribute()]
  [WebServiceBindingAttribute(Name="UpdateServicesSoap", Namespace="http://tempuri.org/")]
  public partial class UpdateServices : System.Web.Services.Protocols.SoapHttpClientProtocol
  {
    private System.Threading.SendOrPostCallback GetRepositoryOperationCompleted;

    private System.Threading.SendOrPostCallback GetObjectOperationCompleted;

    private System.Threading.SendOrPostCallback GetReleaseNotesOperationCompleted;

    private bool useDefaultCredentialsSetExplicitly;

    public UpdateServices()
    {
      this.Url = global::SolraFen.Deploy.Properties.Settings.Default.UpdateServicesUrl;
      if ((this.IsLocalFileSystemWebService(this.Url) == true))
      {
        this.UseDefaultCredentials = true;
        this.useDefaultCredentialsSetExplicitly = false;
      }
      else
      {
        this.useDefaultCredentialsSetExplicitly = true;
      }
    }

    public new string Url
    {
      get
      {
        return base.Url;
      }
      set
      {
        if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
              && (this.useDefaultCredentialsSetExplicitly == false)) 
              && (this.IsLocalFileSystemWebService(value) == false)))
        {
          base.UseDefaultCredentials = false;
        }
        base.Url = value;
      }
    }

    public new bool UseDefaultCredentials
    {
      get
      {
        return base.UseDefaultCredentials;
      }
      set
      {
        base.UseDefaultCredentials = value;
        this.useDefaultCredentialsSetExplicitly = true;
      }
    }

    /// <remarks/>
    public event GetRepositoryCompletedEventHandler GetRepositoryCompleted;

    /// <remarks/>
    public event GetObjectCompletedEventHandler GetObjectCompleted;

    /// <remarks/>
    public event GetReleaseNotesCompletedEventHandler GetReleaseNotesCompleted;

    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetRepository", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string GetRepository(string userInformation)
    {
      object[] results = this.Invoke("GetRepository", new object[] {
            userInformation});
      return ((string)(results[0]));
    }

    /// <remarks/>
    public void GetRepositoryAsync(string userInformation)
    {
      this.GetRepositoryAsync(userInformation, null);
    }

    /// <remarks/>
    public void GetRepositoryAsync(string userInformation, object userState)
    {
      if ((this.GetRepositoryOperationCompleted == null))
      {
        this.GetRepositoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRepositoryOperationCompleted);
      }
      this.InvokeAsync("GetRepository", new object[] {
            userInformation}, this.GetRepositoryOperationCompleted, userState);
    }

    private void OnGetRepositoryOperationCompleted(object arg)
    {
      if ((this.GetRepositoryCompleted != null))
      {
        System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
        this.GetRepositoryCompleted(this, new GetRepositoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
      }
    }

    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetObject", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
    public byte[] GetObject(string userInformation, string objectIdentifier)
    {
      object[] results = this.Invoke("GetObject", new object[] {
            userInformation,
            objectIdentifier});
      return ((byte[])(results[0]));
    }

    /// <remarks/>
    public void GetObjectAsync(string userInformation, string objectIdentifier)
    {
      this.GetObjectAsync(userInformation, objectIdentifier, null);
    }

    /// <remarks/>
    public void GetObjectAsync(string userInformation, string objectIdentifier, object userState)
    {
      if ((this.GetObjectOperationCompleted == null))
      {
        this.GetObjectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetObjectOperationCompleted);
      }
      this.InvokeAsync("GetObject", new object[] {
            userInformation,
            objectIdentifier}, this.GetObjectOperationCompleted, userState);
    }

    private void OnGetObjectOperationCompleted(object arg)
    {
      if ((this.GetObjectCompleted != null))
      {
        System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
        this.GetObjectCompleted(this, new GetObjectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
      }
    }

    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetReleaseNotes", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string GetReleaseNotes(string userInformation)
    {
      object[] results = this.Invoke("GetReleaseNotes", new object[] {
            userInformation});
      return ((string)(results[0]));
    }

    /// <remarks/>
    public void GetReleaseNotesAsync(string userInformation)
    {
      this.GetReleaseNotesAsync(userInformation, null);
    }

    /// <remarks/>
    public void GetReleaseNotesAsync(string userInformation, object userState)
    {
      if ((this.GetReleaseNotesOperationCompleted == null))
      {
        this.GetReleaseNotesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetReleaseNotesOperationCompleted);
      }
      this.InvokeAsync("GetReleaseNotes", new object[] {
            userInformation}, this.GetReleaseNotesOperationCompleted, userState);
    }

    private void OnGetReleaseNotesOperationCompleted(object arg)
    {
      if ((this.GetReleaseNotesCompleted != null))
      {
        System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
        this.GetReleaseNotesCompleted(this, new GetReleaseNotesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
      }
    }

    /// <remarks/>
    public new void CancelAsync(object userState)
    {
      base.CancelAsync(userState);
    }

    private bool IsLocalFileSystemWebService(string url)
    {
      if (((url == null) 
            || (url == string.Empty)))
      {
        return false;
      }
      System.Uri wsUri = new System.Uri(url);
      if (((wsUri.Port >= 1024) 
            && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0)))
      {
        return true;
      }
      return false;
    }
  }
}
