namespace telviRo.Application.Views.Adorners
{
   using System.Windows;

   /// <summary>
   /// Interface which all the body adorners should inherit to maintain standard
   /// adorner functionality.
   /// This interface inherits from IAdorner.
   /// </summary>
   public interface IBurntBodyAreaAdorner : IAdorner
   {
      /// <summary>
      /// Gets and sets a value indicating whether this adorner is anterior or
      /// posterior.
      /// </summary>
      bool IsAnterior { get; set; }

      /// <summary>
      /// Gets and sets the burn percentage.
      /// </summary>
      double BurnPercentage { get; set; }

      /// <summary>
      /// Gets and sets the body percentage.
      /// </summary>
      double BodyPercentage { get; set; }

      /// <summary>
      /// Gets and sets the first degree percentage.
      /// </summary>
      double FirstDegreePercentage { get; set; }

      /// <summary>
      /// Gets and sets the second degree percentage.
      /// </summary>
      double SecondDegreePercentage { get; set; }

      /// <summary>
      /// Gets and sets the third degree percentage.
      /// </summary>
      double ThirdDegreePercentage { get; set; }
   }
}
