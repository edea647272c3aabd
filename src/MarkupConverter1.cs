namespace MarkupConverter
{
    /// <summary>
    /// RTF 본문을 HTML 로 변환
    /// </summary>
    public class MarkupConverter1
    {
        public string ConvertRtfToHtml(string rtfText)
        {
            return RtfPipe.Rtf.ToHtml(rtfText);
        }
    }
}
