namespace telviRo.Application.Views.Adorners
{
   using System.Windows;
   using System.Windows.Media;
   using telviRo.Application.ViewModels;

   /// <summary>
   /// Adorner interface which all adorners should inherit.
   /// </summary>
   public interface IAdorner
   {
      /// <summary>
      /// Gets and sets the body part enum id.
      /// </summary>
      HumanBodyPart BodyPartId { get; set; }

      /// <summary>
      /// Gets and sets the size of the adorner.
      /// </summary>
      Size Size { get; set; }

      /// <summary>
      /// Gets and sets the location of the adorner.
      /// </summary>
      Point Location { get; set; }

      /// <summary>
      /// Gets and sets the body part name.
      /// </summary>
      string BodyPartName { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this instance is sub body part.
      /// </summary>
      bool IsSubBodyPart { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this instance has sub body part.
      /// </summary>
      bool HasSubBodyPart { get; set; }

      /// <summary>
      /// Determines whether the adorner is clicked.
      /// </summary>
      /// <param name="location">The location clicked.</param>
      /// <returns>Returns true if clicked else false.</returns>
      bool Contains(Point location);

      /// <summary>
      /// Clears the adorner to source.
      /// </summary>
      void Clear();

      /// <summary>
      /// Brush used to render the adorner.
      /// </summary>
      SolidColorBrush RenderBrush { get; set; }

      /// <summary>
      /// Tells whether this body part has been assessed.
      /// </summary>
      bool IsAssessed { get; set; }
   }
}
