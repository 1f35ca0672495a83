/*
 * Updates an application in place. It stops any running process with the app's name. For each file
 * in a fixed list, it backs up the current copy, downloads a replacement from a base URL into the
 * current directory, and restores the backup if that step throws. The base URL is the first
 * command-line argument, or a built-in address if none is given. After the loop it waits and
 * relaunches the executable.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.IO;

namespace AlvaLin
{
    class Program
    {
        static void Main(string[] args)
        {
            Process[] processes = Process.GetProcessesByName("Solvovia.Win");
            foreach (var item in processes)
            {
                // Stopping the app first releases its hold on the executable and DLLs so they can
                // be overwritten.
                item.Kill();
            }
            Console.WriteLine(@"
             /$$$$$$$$       /$$                              
            | $$_____/      | $$                              
            | $$    /$$$$$$ | $$$$$$$   /$$$$$$  /$$$$$$/$$$$ 
            | $$$$$|____  $$| $$__  $$ |____  $$| $$_  $$_  $$
            | $$__/ /$$$$$$$| $$  \ $$  /$$$$$$$| $$ \ $$ \ $$
            | $$   /$$__  $$| $$  | $$ /$$__  $$| $$ | $$ | $$
            | $$  |  $$$$$$$| $$  | $$|  $$$$$$$| $$ | $$ | $$
            |__/   \_______/|__/  |__/ \_______/|__/ |__/ |__/
                                                  
                                                  
                                                  
            ");
            System.Threading.Thread.Sleep(1000);
            string domain = args.Length > 0 ? args[0] : "https://downloads.example/app/master/";
            var files = new string[] { "MELNERAUtilities.dll", "Solvovia.Win.exe", "Solvovia.Module.dll", "Solvovia.Module.Win.dll", "Model.xafml" };
            foreach (string file in files)
            {
                var currentFolder = Environment.CurrentDirectory;
                var filePath = Path.Combine(currentFolder, file);
                if (File.Exists(filePath))
                {
                    // The .bak copy is the rollback point, and overwrite true replaces a backup
                    // left by an earlier run.
                    File.Copy(filePath, filePath + ".bak", true);
                }
                string downloadLink = domain + file;
                try
                {
                    System.Console.WriteLine("Bat dau tai file " + file);
                    Uri downloadUri = new Uri(downloadLink);
                    WebClient client = new WebClient();
                    ServicePointManager.Expect100Continue = true;
                    // Forces TLS 1.2 for the download requests that follow.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    client.Headers.Add("User-Agent", "Mozilla/5.0 (Windows NT 6.1; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/46.0.2490.33 Safari/537.36");
                    client.DownloadFile(downloadUri, filePath);
                    // The backup is removed only once the download has finished without throwing.
                    File.Delete(filePath + ".bak");
                    System.Console.WriteLine("Hoan thanh tai file: " + file);
                    System.Console.WriteLine("-------------------------------");                    
                }
                catch (Exception ex)
                {
                    if (File.Exists(filePath + ".bak"))
                    {
                        // The original is copied back. ReadKey then waits for a key press, and the
                        // loop goes on to the next file.
                        File.Copy(filePath + ".bak", filePath, true);
                    }
                    System.Console.WriteLine("Phat sinh loi! Hay kiem tra ket noi internet.");
                    System.Console.WriteLine(ex);
                    System.Console.ReadKey();
                }
            }
            System.Threading.Thread.Sleep(3000);
            // Starts the updated executable by its relative file name.
            System.Diagnostics.Process.Start("Solvovia.Win.exe");
        }
    }
}
