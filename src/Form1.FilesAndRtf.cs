/*
 * Two helpers for the message preview: one writes a byte array to a file and reports success as a
 * bool, the other converts RTF text to HTML with MarkupConverter on previewBrowser's thread.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using System;
using System.IO;
using System.Xml.Schema;
using Microsoft.Win32;
using MarkupConverter;
using BrightIdeasSoftware;

namespace BradeFen
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Creates or overwrites filePath with all of messageBytes. Any failure, such as a null
        /// array or an unwritable path, is written to the console and reported as false instead of
        /// being thrown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool WriteMessageFile(string filePath, byte[] messageBytes)
        {
            try
            {
                using (FileStream outfile = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    outfile.Write(messageBytes, 0, messageBytes.Length);
                    outfile.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in writting msg. \n\n {0}", ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// When called off the UI thread, Invoke blocks until the conversion has run on
        /// previewBrowser's thread, so output is set before the return.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string ConvertRtfToHtml(string rtfString)
        {
            string output = "";
            try
            {
                MarkupConverter.MarkupConverter1 markupConverter = new MarkupConverter.MarkupConverter1();
                if (this.previewBrowser.InvokeRequired)
                {
                    this.previewBrowser.Invoke(
                        new MethodInvoker(() => {
                            output = markupConverter.ConvertRtfToHtml(rtfString);
                        })
                    );
                }
                else
                {
                    output = markupConverter.ConvertRtfToHtml(rtfString);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, this.En2ciM83iC.pd_title);
            }
            return output;
        }
    }
}
