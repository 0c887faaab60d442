using System.Reflection;
using System.Drawing;

namespace SolraFen
{
    internal static class ResourceManager
    {
        static readonly Assembly executingAssembly;

        static ResourceManager()
        {
            executingAssembly = Assembly.GetExecutingAssembly();
        }
 
        static Icon appIcon = null;

        public static Icon CreateIcon()
        {
            if (appIcon == null)
            {
                string IconName = @"#MIDANOIcon";
                appIcon = new Icon(executingAssembly.GetManifestResourceStream(IconName));
            }

            return appIcon;
        }
    }
}
