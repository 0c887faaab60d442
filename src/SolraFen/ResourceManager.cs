/*
 * Loads the application icon from an embedded manifest resource on first request, then returns
 * that same cached Icon on every later call.
 */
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
 
        /// <summary>
        /// Stays null until CreateIcon first runs.
        /// </summary>
        static Icon appIcon = null;

        public static Icon CreateIcon()
        {
            if (appIcon == null)
            {
                appIcon = new Icon(executingAssembly.GetManifestResourceStream("#MIDANOIcon"));
            }

            return appIcon;
        }
    }
}
