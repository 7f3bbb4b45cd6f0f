namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Other complaint window.
   /// </summary>
   public interface IOtherComplaintView : IView
   {
   }
}
