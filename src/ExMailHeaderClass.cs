/*
 * Plain row data for the item list, whose columns bind szATTSTAT, szFrom, szSubject and szDate by
 * aspect name.
 */
namespace BradeFen
{
    /// <summary>
    /// 리스트 뷰의 한 줄
    /// </summary>
    public class ExMailHeaderClass
    {
        public string szNo { get; set; }
        public string szFrom { get; set; }
        public string szSubject { get; set; }
        public string szDate { get; set; }
        public string szATTSTAT { get; set; }
        public string szTYPE { get; set; }
    }
}
