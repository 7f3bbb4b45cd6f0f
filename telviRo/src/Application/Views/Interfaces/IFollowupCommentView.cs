namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// Follow-up comment window.
   /// </summary>
   public interface IFollowupCommentView : IView
   {
   }
}
