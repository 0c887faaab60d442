/*
 * Runs one update pass per user before starting a target program. Command-line arguments select
 * the program, the service address and the user. The loaded repository is compared with a saved
 * copy to find changed objects, and a hidden form downloads them and runs their commands. Main
 * repeats the pass until it fully succeeds or the user cancels, then starts the program.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Net;
using SolraFen.Deploy;

namespace SolraFen
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Cursor.Current = Cursors.AppStarting;

            // Update returns false when any download or command failed; the user can retry the
            // whole pass or cancel, and cancelling skips starting the program.
            while (!Update())
            {
                if (MessageBox.Show(string.Format(Strings.Cancelled, Program.Arguments.Title), Program.Arguments.Title, MessageBoxButtons.RetryCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }

            // "-u" is passed only while HasLaunchArguments is true, that is, when this run got no
            // argument starting with "-U" and no updated object required a restart.
            System.Diagnostics.Process.Start(Program.Arguments.ExecutablePath, Program.Arguments.HasLaunchArguments ? "-u" : null);
            Cursor.Current = Cursors.Default;
        }

        static bool Update()
        {
            // Arguments is first touched here, so its static constructor parses the command line
            // now, and a missing or malformed required argument throws at this point.
            Repository original = Repository.Load(string.Format(Strings.OriginalRepositoryName, Arguments.CurrentUser.UserIdentifier));
            Repository custom = null;
            string fileName = string.Format(Strings.CustomRepositoryName, Arguments.CurrentUser.UserIdentifier);
            // Without a saved copy, custom stays null and UpdatedObjects receives null.
            if (File.Exists(fileName))
                custom = Repository.Load(fileName);

            var updatedObjects = original.UpdatedObjects(custom, Arguments.IsFullUpdate);
            UpdateForm form = new UpdateForm(Arguments.Title, Arguments.ServiceUrl, Arguments.CurrentUser, updatedObjects);
            form.Text = Arguments.Title;

            // Application.Run blocks until the form closes itself at the end of OnShown.
            Application.Run(form);

            // The loaded repository is written under the custom name only after a fully successful
            // pass, so it becomes the comparison basis for the next run; a failed pass keeps the
            // old basis and the same objects come up again.
            if (form.Restart)
                original.Save(fileName);

            if (updatedObjects.Count(x => x.RequireRestart) != 0)
                Arguments.HasLaunchArguments = false;

            return form.Restart;
        }

        public static IEnumerable<UpdatedObject> DownloadObjects(string applicationName, string webServiceUrl, UserInformation userInformation, IEnumerable<UpdatedObject> objects)
        {
            // Holds only objects whose bytes were written. Each failure is reported in a message
            // box and the loop goes on, so the result may be shorter than the input.
            var successful = new List<UpdatedObject>();
            UpdateServices service = new UpdateServices { Url = webServiceUrl };
            foreach (var o in objects)
            {
                try
                {
                    byte[] buffer = service.GetObject(userInformation.Xml, o.Identifier.ToString());
                    if (buffer == null)
                    {
                        MessageBox.Show(string.Format(Strings.Error, o.Description), applicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        continue;
                    }

                    // o.Name is used as the path as is, so a relative name resolves against the
                    // working directory; FileMode.Create overwrites an existing file.
                    using (var file = new FileStream(o.Name, FileMode.Create))
                        file.Write(buffer, 0, buffer.Length);

                    successful.Add(o);
                }
                catch (WebException)
                {
                    MessageBox.Show(string.Format(Strings.CommunicationError, o.Description, Environment.NewLine), applicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.CommunicationError2, o.Description, Environment.NewLine, ex.Message), applicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return successful;
        }

        public static bool ProcessCommands(IEnumerable<UpdatedObject> objects)
        {
            bool result = true;
            foreach (var o in objects)
            {
                foreach (var command in o.Commands)
                {
                    string output;
                    // The non-short-circuit &= still runs every remaining command after one fails,
                    // and the result stays false once any command returns false; the output is
                    // ignored.
                    result &= command.Process(out output);
                }
            }

            return result;
        }

        static class Arguments
        {
            static string executablePath;
            static string title;
            static UserInformation currentUser;
            static bool isFullUpdate;
            static string serviceUrl;
            static bool hasLaunchArguments;

            /// <summary>
            /// Arguments match by case-insensitive prefix and the first match wins. The fixed
            /// Substring offsets strip the prefix and what follows it, so a too-short value, a
            /// missing required argument or an invalid Guid throws.
            /// </summary>
            static Arguments()
            {
                var arguments = Environment.GetCommandLineArgs();

                executablePath = arguments.First(x => x.ToUpper().StartsWith("-P")).Substring(7);
                title = arguments.First(x => x.ToUpper().StartsWith("-A")).Substring(9);

                Guid serviceIdentifier = new Guid(arguments.First(x => x.ToUpper().StartsWith("-I")).Substring(5));
                Guid userIdentifier = new Guid(arguments.First(x => x.ToUpper().StartsWith("-M")).Substring(5));
                // "-D" is optional; without it the group identifier is Guid.Empty.
                Guid groupIdentifier = Guid.Empty;
                if (arguments.FirstOrDefault(x => x.ToUpper().StartsWith("-D")) != null)
                    groupIdentifier = new Guid(arguments.First(x => x.ToUpper().StartsWith("-D")).Substring(5));

                CurrentUser = new UserInformation(serviceIdentifier, userIdentifier, groupIdentifier);

                serviceUrl = arguments.First(x => x.ToUpper().StartsWith("-W")).Substring(16);
                IsFullUpdate = arguments.Count(x => x.ToUpper().StartsWith("-ANY")) != 0;
                // True when no argument starts with "-U"; Update may later clear it through the
                // public setter.
                hasLaunchArguments = arguments.Count(x => x.ToUpper().StartsWith("-U")) == 0;
            }

            public static string ExecutablePath
            {
                get { return executablePath; }
                private set { executablePath = value; }
            }

            public static string Title
            {
                get { return title; }
                private set { title = value; }
            }

            public static UserInformation CurrentUser
            {
                get { return currentUser; }
                private set { currentUser = value; }
            }

            public static bool IsFullUpdate
            {
                get { return isFullUpdate; }
                private set { isFullUpdate = value; }
            }

            public static string ServiceUrl
            {
                get { return serviceUrl; }
                private set { serviceUrl = value; }
            }

            public static bool HasLaunchArguments
            {
                get { return hasLaunchArguments; }
                set { hasLaunchArguments = value; }
            }
        }
    }
}
