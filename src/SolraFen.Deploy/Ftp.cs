/*
 * Transfers files over FTP. It uploads after creating the remote parent directories, downloads to
 * a local file, and queries a remote file's size. Each request uses active mode without
 * keep-alive, and transfers run in 16 KB chunks.
 */
using System.IO;
using System.Linq;
using System.Net;

namespace SolraFen.Deploy
{
    public static class Ftp
    {
        public static void Copy(string source, string destination)
        {
            CreateDirectory(destination);
            FtpWebRequest request = WebRequest.Create(destination) as FtpWebRequest;
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.KeepAlive = false;
            request.UseBinary = true;
            request.UsePassive = false;
            // Read returns 0 only at end of file, which ends the copy loop.
            using (Stream requestStream = request.GetRequestStream())
            {
                using (FileStream fileStream = new FileStream(source, FileMode.Open, FileAccess.Read))
                {
                    byte[] buffer = new byte[16384];
                    while (true)
                    {
                        int read = fileStream.Read(buffer, 0, buffer.Length);
                        if (read == 0)
                            break;
                        else
                            requestStream.Write(buffer, 0, read);
                    }
                    fileStream.Close();
                }
                requestStream.Close();
            }
            // Getting the response after the request stream is closed completes the upload, and
            // FTP errors surface here as exceptions.
            using (FtpWebResponse response = request.GetResponse() as FtpWebResponse)
                response.Close();
        }

        /// <summary>
        /// FileMode.Create overwrites any existing local file, and errors propagate to the caller.
        /// </summary>
        public static void Get(string source, string destination)
        {
            FtpWebRequest request = WebRequest.Create(source) as FtpWebRequest;
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            request.KeepAlive = false;
            request.UseBinary = true;
            request.UsePassive = false;
            using (WebResponse response = request.GetResponse())
            using (Stream responseStream = response.GetResponseStream())
            {
                using (FileStream fileStream = new FileStream(destination, FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[16384];
                    while (true)
                    {
                        int read = responseStream.Read(buffer, 0, buffer.Length);
                        if (read == 0)
                            break;
                        else
                            fileStream.Write(buffer, 0, read);
                    }
                    fileStream.Close();
                }
                responseStream.Close();
            }
        }

        /// <summary>
        /// Any failure returns -1, so a missing file and an unreachable server look the same.
        /// </summary>
        public static long GetFileSize(string uri)
        {
            FtpWebRequest request = WebRequest.Create(uri) as FtpWebRequest;
            request.Method = WebRequestMethods.Ftp.GetFileSize;
            request.KeepAlive = false;
            request.UsePassive = false;
            try
            {
                using (FtpWebResponse response = request.GetResponse() as FtpWebResponse)
                    return response.ContentLength;
            }
            catch
            {
                return -1;
            }
        }

        private static void CreateDirectory(string path)
        {
            var tokens = path.Split('/');
            for (int i = 1; i < tokens.Length - 3; i++)
            {
                try
                {
                    path = string.Format("ftp://{0}/{1}", tokens[2], string.Join("/", tokens.Skip(3).Take(i).ToArray()));
                    FtpWebRequest request = WebRequest.Create(path) as FtpWebRequest;
                    request.Method = WebRequestMethods.Ftp.MakeDirectory;
                    request.KeepAlive = false;
                    request.UseBinary = true;
                    request.UsePassive = false;
                    // Errors are swallowed, for example when a directory already exists. A real
                    // failure then shows up in the upload that follows.
                    request.GetResponse().Close();
                }
                catch
                {
                }
            }
        }
    }
}
