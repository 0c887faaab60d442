/*
 * Copies a file with File.Copy, which throws if the destination file already exists.
 */
using System.IO;

namespace SolraFen.Deploy
{
  static public class Smb
  {
    static public void Copy(string sourceFileName, string destFileName)
    {
      File.Copy(sourceFileName, destFileName);
    }
  }
}
