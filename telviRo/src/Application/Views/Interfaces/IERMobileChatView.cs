namespace telviRo.Application.Views.Interfaces
{
   using telviRo.Framework;

   /// <summary>
   /// ER mobile chat window, where the crew and the receiving hospital exchange messages.
   /// </summary>
   public interface IERMobileChatView : IView
   {
   }
}
