/*
 * View contract for a notepad: ink notes and image data leave as byte arrays, and saved bytes
 * deserialize into an ImageStroke that can be shown again.
 */
namespace telviRo.Application.Views.Interfaces
{
   using System.Windows.Ink;

   using telviRo.Domain;
   using telviRo.Framework;

   public interface INotepadView : IView
   {
      StrokeCollection GetInkStrokes { get; }
      byte[] GetInkNotes();
      void ConstructBitmap(byte[] imageData);
      void ShowExistingInkNotes(ImageStroke imageStrokeObject);
      ImageStroke DeserializedImageStroke(byte[] imageStrokes);
      byte[] GetImageData();
   }
}
