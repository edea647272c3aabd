/*
 * Pairs a tree node with its PST folder and the messages last read from it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;

namespace BradeFen
{
    /// <summary>
    /// 트리 노드와 폴더 정보
    /// </summary>
    public class clsFolderList
    {
        public FolderInfo folderInfo;
        public TreeNode TreeNode;
        public List<MapiMessage> MessageList;
    }
}
