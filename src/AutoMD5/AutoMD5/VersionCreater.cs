/*
 * Builds a one-line version manifest by MD5-hashing every file under a folder tree named in app
 * settings. CreateVersionFile reads the settings. ProcessMD5Encrypt then recurses through the
 * tree, appending relativePath=code| entries to the shared sbContent builder. Only after the walk
 * is the builder written to the output file.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace AutoMD5
{
    public class VersionCreater
    {

        private const string NEW_LINE = "\n";
        private const string TAB_SPACE = "    ";
        private const string BRACE_LEFT = "{";
        private const string BRACE_RIGHT = "}";
        private const string NEW_LINE_WITH_LEFT_BRACE = "\n{\n";
        private const string NEW_LINE_WITH_RIGHT_BRACE = "\n}\n";
        private const int LEFT = 1;
        private const int RIGHT = 2;
        private const string REPLACE_CONTENT = "content_here";
        private const string AS_FILE_EXTENSION = ".as";
        private const string TXT_FILE_EXTENSION = ".txt";

        private string sourcePath;
        private string outputPath;

        /// <summary>
        /// Shared across the whole recursive walk and never cleared, so a second CreateVersionFile
        /// call on the same instance appends to the first run's entries.
        /// </summary>
        private StringBuilder sbContent = new StringBuilder();
        private string assetsRootName = "assets";

        public VersionCreater()
        {

        }

        public void CreateVersionFile()
        {
            sourcePath = System.Configuration.ConfigurationManager.AppSettings.Get("sourceFolder");
            // Despite the key name, this value is opened directly as a file path by FileStream.
            outputPath = System.Configuration.ConfigurationManager.AppSettings.Get("outputFolder");
            assetsRootName = System.Configuration.ConfigurationManager.AppSettings.Get("assetsRoot");

            Console.WriteLine("开始处理资源文件....\n\n");
            
            ProcessMD5Encrypt(sourcePath);

            Console.WriteLine("\n\n开始保存版本信息文件[version.txt]....\n\n");

            // When no files were found nothing is written, so an existing output file keeps its
            // old contents.
            if (sbContent.Length > 0)
            {
                FileStream fs = null;

                StreamWriter sw = null;

                // Either branch starts from an empty file, so no entries from a longer earlier
                // manifest remain.
                if (!File.Exists(outputPath))
                {
                    fs = new FileStream(outputPath, FileMode.Create, FileAccess.Write);
                }
                else
                {
                    fs = new FileStream(outputPath, FileMode.Truncate, FileAccess.Write);
                }

                sw = new StreamWriter(fs);

                // The whole manifest goes on one line plus a newline, with separators normalised,
                // e.g. assets\img\a.png becomes assets/img/a.png.
                sw.WriteLine(sbContent.ToString().Replace("\\","/"));

                sw.Close();
                fs.Close();
            }

            Console.WriteLine("\n\n版本信息文件[version.txt]生成完毕....\n\n");
        }

        private void ProcessMD5Encrypt(string sourcePath)
        {
            DirectoryInfo originDir = new DirectoryInfo(sourcePath);
            DirectoryInfo[] infoList = originDir.GetDirectories();
            FileInfo[] fileList = originDir.GetFiles();

            byte[] filebytes = null;
            string folderPath = null;
            string md5VersionCode = null;
            string relativePath = "";

            // Subfolders are handled before this folder's files, so deeper entries come first in
            // the manifest.
            if (infoList.Length > 0)
            {
                foreach (DirectoryInfo info in infoList)
                {
                    folderPath = Path.Combine(sourcePath, info.Name);
                    ProcessMD5Encrypt(folderPath);
                }                              
            }

            if (fileList.Length > 0)
            {
                foreach (FileInfo fileInfo in fileList)
                {
                    filebytes = File.ReadAllBytes(fileInfo.FullName);
                    // assetsRootName acts as a regex pattern, and Split with count 2 cuts at its
                    // first match only. For example, C:\proj\assets\img\a.png gives [C:\proj\,
                    // \img\a.png], rebuilt as assets\img\a.png. Each path must contain a match, or
                    // index [1] is out of range.
                    relativePath = assetsRootName + new Regex(assetsRootName).Split(fileInfo.FullName, 2)[1];                    
                    md5VersionCode = MD5Encrpto.MD5Encrypt(filebytes);
                    // Keeps five of the 32 hex characters: indices 0, 1, 10, 29 and 30.
                    md5VersionCode = md5VersionCode.Substring(0, 2) + md5VersionCode.Substring(10, 1) + md5VersionCode.Substring(md5VersionCode.Length - 3, 2);
                    Console.WriteLine("文件[" + relativePath + "]的MD5版本码为："+ md5VersionCode);
                    sbContent.Append(relativePath);
                    sbContent.Append("=");
                    sbContent.Append(md5VersionCode);
                    sbContent.Append("|");
                }
            } 
        }

    }


}
