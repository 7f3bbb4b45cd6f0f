// Stand-in for ABCpdf 10's PageLoadMethodType (how the HTML renderer loads a page).
namespace WebSupergoo.ABCpdf10
{
    /// <summary>
    /// How the HTML renderer loads a page.
    /// </summary>
    public enum PageLoadMethodType
    {
        Auto
    }
}
