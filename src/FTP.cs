using Setup.Classes.Control;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace Setup.Classes
{
    /// <summary>
    /// Загрузка файлов с FTP сервера
    /// </summary>
    internal class FTP
    {
        private readonly NetworkCredential credential;

        public FTP(string user, string password) => credential = new NetworkCredential(user, password);

        private FtpWebRequest Request(string uri, string method)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
            request.Credentials = credential;
            request.Method = method;
            return request;
        }

        /// <summary>
        /// Загрузка файла link/remotePath в localPath; полоса прогресса следует за принятыми байтами
        /// </summary>
        public Exception DownloadFile(string link, string remotePath, string localPath, ref MyProgressBar progressBar)
        {
            string uri = $"{link}/{remotePath}";
            try
            {
                //Размер файла из строки LIST в формате Unix: права, ссылки, владелец, группа, размер, дата, имя
                long size;
                using (WebResponse response = Request(uri, WebRequestMethods.Ftp.ListDirectoryDetails).GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    size = long.Parse(reader.ReadLine().Split((char[])null, StringSplitOptions.RemoveEmptyEntries)[4]);

                //Создаем папку для файла
                Directory.CreateDirectory(Path.GetDirectoryName(localPath.Replace('\\', Path.DirectorySeparatorChar)));

                using (WebResponse response = Request(uri, WebRequestMethods.Ftp.DownloadFile).GetResponse())
                using (Stream remote = response.GetResponseStream())
                using (FileStream local = File.Create(localPath))
                {
                    byte[] buffer = new byte[81920];
                    long received = 0;
                    int count;
                    while ((count = remote.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        local.Write(buffer, 0, count);
                        received += count;
                        Utils.Progress(progressBar, (int)(received * 100 / Math.Max(size, 1)), 100);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                return new Exception($"Не удалось загрузить файл {uri}", ex);
            }
        }

        /// <summary>
        /// Имена файлов папки uri, подходящие под шаблон из последней части uri (Spolox_*.7z)
        /// </summary>
        public string[] GetFileNames(string uri)
        {
            int slash = uri.LastIndexOf('/');
            Regex pattern = new Regex("^" + Regex.Escape(uri.Substring(slash + 1)).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
            List<string> names = new List<string>();
            using (WebResponse response = Request(uri.Substring(0, slash + 1), WebRequestMethods.Ftp.ListDirectory).GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                for (string name = reader.ReadLine(); name != null; name = reader.ReadLine())
                    if (pattern.IsMatch(name))
                        names.Add(name);
            return names.ToArray();
        }
    }
}
