namespace telviRo.Application.ViewModels
{
   using System.Linq;
   using telviRo.Framework;

   /// <summary>
   /// Indicates the BlockState of Lookup Field in Chart Defaults
   /// </summary>
   public enum BlockState
   {
      /// <summary>
      ///  Indicates The Lookup is Processed
      /// </summary>
      Processed,

      /// <summary>
      /// Indicates The Lookup is Unprocessed
      /// </summary>
      Unprocessed,

      /// <summary>
      /// Indicates The Lookup is RecurringExpected in 1 Mile
      /// </summary>
      RecurringExpected1,

      /// <summary>
      /// Indicates The Lookup is RecurringExpected in 2 Miles
      /// </summary>
      RecurringExpected2,

      /// <summary>
      /// Indicates The Lookup is Expired Recurring
      /// </summary>
      ExpiredRecurring,
      
      /// <summary>
      /// Indicates The Lookup Was Skiped
      /// </summary>
      Skip,

      /// <summary>
      /// Indicates The On Later
      /// </summary>
      Later
   }
}
