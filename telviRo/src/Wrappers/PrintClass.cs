/*
 * Declares an empty class exposing only a parameterless constructor.
 */
namespace telviRo.Wrappers
{
    public class PrintClass
    {
        #region Constructors
        public PrintClass()
        {
        }
        #endregion Constructors

        
    }
}
