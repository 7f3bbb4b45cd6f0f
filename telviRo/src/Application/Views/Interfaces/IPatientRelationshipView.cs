namespace telviRo.Application.Views.Interfaces
{
   using System.Collections.Generic;
   using telviRo.Framework;

   /// <summary>
   /// Patient relationship view, which builds radio buttons from the collection it is given.
   /// </summary>
   public interface IPatientRelationshipView : IView
   {
      /// <summary>
      /// Attaches the radio button.
      /// </summary>
      /// <param name="collection">The collection.</param>
      void AttachRadioButton(IEnumerable<object> collection);
   }
}
