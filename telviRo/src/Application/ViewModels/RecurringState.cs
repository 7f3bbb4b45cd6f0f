namespace telviRo.Application.ViewModels
{
   /// <summary>
   /// Indicates Recurring State Prop of LookupValue
   /// </summary>
   public enum RecurringState
   {
      /// <summary>
      /// Indicates UnprocessedState 
      /// </summary>
      Unprocessed,

      /// <summary>
      /// Indicates Processed State 
      /// </summary>
      Processed,

      /// <summary>
      /// Indicates That Should Inform Thead Change Is Required
      /// </summary>
      Inform,

      /// <summary>
      /// Indicates That state OF thread change is ne
      /// </summary>
      Warning,

      /// <summary>
      /// Indicates That the step is not counting down (not done, or its entry closed)
      /// </summary>
      None
   }
}
