/*
 * Reads and writes whole files as byte arrays under one folder that is fixed at construction.
 */
using System.IO;

namespace Game.Basic.Tools
{
    /// <summary>
    /// 文件读写：文件名都相对于创建时给出的文件夹
    /// </summary>
    public class FileIO
    {
        private string folder;

        public FileIO(string folder)
        {
            this.folder = folder;
        }

        public bool HasFile(string fileName)
        {
            return File.Exists(Path.Combine(folder, fileName));
        }

        public byte[] ReadFile(string fileName)
        {
            return File.ReadAllBytes(Path.Combine(folder, fileName));
        }

        public void SaveFile(string fileName, byte[] bytes)
        {
            // Creating the folder first lets the first save succeed where the folder does not
            // exist yet; CreateDirectory does nothing when it already exists.
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, fileName), bytes);
        }
    }
}
