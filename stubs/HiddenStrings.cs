// Stand-ins for the stores of hidden strings that the code looks up by number.
// They decode nothing: each returns a placeholder made of the number's digits.
namespace T8XSL0D62PZ58aBEev
{
    public class XTpr2qXqDALAeIFfWL
    {
        public static string JJFr62BHTv(int n)
        {
            return n.ToString();
        }
    }
}

namespace MarkupConverter
{
    public class MarkupConverter
    {
        public static string CheckConvert(int n)
        {
            return n.ToString();
        }
    }
}
