namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Sub body part selection window, opened for a body area that has sub parts.
   /// </summary>
   public interface IBodyPartSelectionView : IView
   {
   }
}
