/*
 * On construction, takes MainDirectory from the text after the first '|' on the first line of
 * Directories.txt.
 */
using System;
using System.IO;

namespace NorreVik.Directory.Data
{
    public class ProjectDirectory
    {
        public String MainDirectory { get; set; } = File.ReadAllLines( Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + "\\GNG1103ProjectWPF\\Directories.txt" )[0].Split('|')[1];
    }
}
