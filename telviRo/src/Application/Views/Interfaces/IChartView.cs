namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Used for all chart related views.
   /// </summary>
   public interface IChartView : IView
   {
      /// <summary>
      /// Used to set the main tab control header.
      /// </summary>
      /// <param name="groupName">Group Name</param>
      void SetGroupTab(string groupName);

      /// <summary>
      /// Resets the scroll viewer position to 0.
      /// </summary>
      void ResetScrollViewer();

      /// <summary>
      /// Shows the Protocol.
      /// </summary>
      /// <param name="isShow">Description of the Show</param>
      void OnShowProtocol(bool isShow);

      /// <summary>
      /// Changes the left panel selected color.
      /// </summary>
      /// <param name="selectedHeader">The selected header.</param>
      /// <param name="brush">The brush to be applied to the header.</param>
      void ChangeLeftPanelSelectedColor(string selectedHeader, string brush);
      /// <summary>
      /// Shows or hides the chart defaults panel.
      /// </summary>
      void OnShowCBDefaults(bool isShow);
      /// <summary>
      /// Hides the splitter next to the chart defaults panel.
      /// </summary>
      void HideCBSplitter();
      /// <summary>
      /// Shows or hides the chart defaults window.
      /// </summary>
      void OnShowCBDefaultsWindow(bool isShow);

      /// <summary>
      /// Raises the size change event on the view.
      /// </summary>
      void RaiseSizeChangeEvent();
   }
}
