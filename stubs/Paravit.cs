// Stand-in for Paravit, the maker's licensing library, and its licence server.
// The server can't be had here: every licence check and every key is refused.
namespace Paravit
{
    public class Product
    {
        public string pd_title, pd_sales, pd_support, pd_version, pd_helpurl, pd_buyurl,
            pd_about_url, pd_support_url, productCode, copyright;
    }

    public class Lisense
    {
        public string LastError { get; private set; } = "";

        public bool IsActivated(Product pd)
        {
            return false;
        }

        public bool Activate(Product pd, string licenseKey)
        {
            LastError = "The licence server refused the key.";
            return false;
        }
    }
}
