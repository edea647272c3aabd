/*
 * Caches one icon per file extension in a shared ImageList and returns its index, so later files
 * with the same extension reuse the first icon.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BradeFen
{
    /// <summary>
    /// 첨부파일 아이콘 목록: 확장자마다 하나
    /// </summary>
    public class FileIconList
    {
        private readonly ImageList imageList;

        public FileIconList(ImageList imageList)
        {
            this.imageList = imageList;
        }

        public int AddFileIcon(string filePath)
        {
            // Lower-casing makes "A.PDF" and "b.pdf" share the key ".pdf".
            string key = Path.GetExtension(filePath).ToLower();
            if (!imageList.Images.ContainsKey(key))
            {
                Image icon;
                try
                {
                    icon = Icon.ExtractAssociatedIcon(filePath).ToBitmap();
                }
                catch
                {
                    // If extraction fails, for example for a missing file, a blank 16x16 image is
                    // cached under the key and shown for every later file with that extension.
                    icon = new Bitmap(16, 16);
                }
                imageList.Images.Add(key, icon);
            }
            return imageList.Images.IndexOfKey(key);
        }
    }
}
