/*
 * Removes a directory tree or a single file from disk after clearing the attributes that block
 * deletion.
 */
using Autodesk.Revit.DB;
using BelroVik.Utility;
using EvdeLio;
using System;
using System.IO;

namespace BelviLio.models
{
    class IOUtil
    {
        /// <summary>
        /// 删除文件或者目录，包括 .开头的隐藏文件
        /// </summary>
        /// <param name="file"></param>
        public static bool DeleteDirectory(String file)
        {
	        try {
		        DirectoryInfo fileInfo = new DirectoryInfo(file);
		        // Attributes are reset before recursing; for a path that does not exist these
		        // calls throw, so the method returns false for it.
		        fileInfo.Attributes = (FileAttributes)0;
		        File.SetAttributes(file, FileAttributes.Normal);
		        // d是一个目录
		        if (Directory.Exists(file))
                {
			        foreach (String fs in Directory.GetFileSystemEntries(file)) {
				        if (File.Exists(fs)) {
					        // 直接当文件删除，不管属性，不管是隐藏文件还是隐藏目录
					        File.Delete(fs);
					        Console.WriteLine(fs);
				        } else {
					        DeleteDirectory(fs);
				        }
			        }
			        // Directory.Delete here is not recursive and needs an empty directory, so
			        // every entry is removed first; if a nested delete failed, this call throws
			        // and false is returned.
			        Directory.Delete(file);
		        }
		        return true;   
	    	} catch (Exception e) {
		        return false;
	    	}
        }

        public static bool DeleteFile(String path)
        {
            if (File.Exists(path))
            {
                FileInfo fileInfo = new FileInfo(path);
                if (fileInfo.Attributes.ToString().IndexOf("ReadOnly") != -1)
                    fileInfo.Attributes = FileAttributes.Normal;
                File.Delete(path);
            }
            // Returns true whether or not the file existed.
            return true;
        }
    }
}
