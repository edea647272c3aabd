// Stand-in for BrightIdeasSoftware's ObjectListView (not served here): a ListView in details view that
// shows objects, one row each, by each column's AspectName and the first column's ImageGetter.
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object ImageGetterDelegate(object rowObject);

    public class OLVColumn : ColumnHeader
    {
        public string AspectName;
        public ImageGetterDelegate ImageGetter;
    }

    public class ObjectListView : ListView
    {
        public ObjectListView()
        {
            View = View.Details;
            FullRowSelect = true;
            MultiSelect = false;
        }

        public object SelectedObject
        {
            get { return SelectedItems.Count > 0 ? SelectedItems[0].Tag : null; }
        }

        public void AddObject(object rowObject)
        {
            var row = new ListViewItem { Tag = rowObject };
            foreach (ColumnHeader header in Columns)
            {
                var column = header as OLVColumn;
                object aspect = null;
                if (column != null && !string.IsNullOrEmpty(column.AspectName))
                {
                    // Only a plain property or field name is read here. A dotted AspectName, which
                    // ObjectListView follows through nested members, finds neither here and
                    // throws.
                    var property = rowObject.GetType().GetProperty(column.AspectName);
                    aspect = property != null ? property.GetValue(rowObject, null) : rowObject.GetType().GetField(column.AspectName).GetValue(rowObject);
                }
                if (header.Index == 0)
                    row.Text = aspect == null ? "" : aspect.ToString();
                else
                    row.SubItems.Add(aspect == null ? "" : aspect.ToString());
                object image = column != null && column.ImageGetter != null && row.ImageKey == "" && row.ImageIndex < 0 ? column.ImageGetter(rowObject) : null;
                if (image is string)
                    row.ImageKey = (string)image;
                else if (image is int)
                    row.ImageIndex = (int)image;
            }
            Items.Add(row);
        }

        public void ClearObjects()
        {
            Items.Clear();
        }
    }
}
