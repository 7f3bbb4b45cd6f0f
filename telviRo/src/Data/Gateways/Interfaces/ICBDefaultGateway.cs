using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
   /// <summary>
   /// Used to provide Chart Defaults Gateway Services.
   /// </summary>
   public interface ICBDefaultGateway
   {
      /// <summary>
      /// Gets the Page id for the given page display name.
      /// </summary>
      /// <returns></returns>
      decimal GetSelectedPageId(string pageDisplayName);

      /// <summary>
      /// Gets CBDefaults for the selected page.
      /// </summary>
      /// <param name="selectedPageId"></param>
      /// <returns></returns>
      CBDefault[] GetValuesForSelectedId(int selectedPageId);

      /// <summary>
      /// Gets CBDefaults for the Role setting page.
      /// </summary>
      /// <returns></returns>
      CBDefault[] GetCBDefaultRole();

      /// <summary>
      /// Get Previous selected page name
      /// </summary>
      /// <param name="selectedPageId"></param>
      /// <returns></returns>
      string GetPreviousSelectedPageName(int selectedPageId);
   }
}
