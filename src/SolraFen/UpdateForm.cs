/*
 * Runs one update pass without a visible window. OnShown downloads the objects through
 * Program.DownloadObjects, runs their commands and shows progress as tray balloon tips. It then
 * closes the form so Application.Run returns. Restart reports whether every object downloaded and
 * every command succeeded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using SolraFen;
using SolraFen.Deploy;

public sealed class UpdateForm : Form
{
    private readonly NotifyIcon notifyIcon = new NotifyIcon();
    private readonly string applicationName;
    private readonly string webServiceUrl;
    private readonly UserInformation userInformation;
    private readonly IEnumerable<UpdatedObject> objects;
    private bool restart;

    public UpdateForm(string applicationName, string webServiceUrl, UserInformation userInformation, IEnumerable<UpdatedObject> objects)
    {
        // Starting minimized and hiding in OnLoad keeps the window out of sight, so only the tray
        // icon appears.
        this.WindowState = FormWindowState.Minimized;

        this.applicationName = applicationName;
        this.webServiceUrl = webServiceUrl;
        this.userInformation = userInformation;
        this.objects = objects;
    }

    public bool Restart
    {
        get { return restart; }
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        this.Hide();

        notifyIcon.Icon = ResourceManager.CreateIcon();
        // Text still holds the title Program.Update set before Application.Run.
        notifyIcon.BalloonTipTitle = this.Text;
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);

        Text = Strings.Installing;
        notifyIcon.Visible = true;
        notifyIcon.ShowBalloonTip(2000);

        var successfulObjects = Program.DownloadObjects(applicationName, webServiceUrl, userInformation, objects);
        if (successfulObjects != null)
        {
            Text = Strings.Running;
            notifyIcon.ShowBalloonTip(2000);
            if (!Program.ProcessCommands(successfulObjects))
            {
                notifyIcon.Visible = false;
                // A failed command ends the pass with Restart false even if every download
                // succeeded.
                restart = false;
                Close();
                return;
            }
        }

        notifyIcon.Visible = false;
        // Any skipped download makes the counts differ, so Restart is false.
        restart = successfulObjects.Count() == objects.Count();
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            notifyIcon.Dispose();
        base.Dispose(disposing);
    }
}
