namespace telviRo.Application.Services.Interfaces
{
   using telviRo.Domain;

   /// <summary>
   /// Interface for support
   /// </summary>
   public interface ISupportService
   {
      /// <summary>
      /// Gets the contact options.
      /// </summary>
      /// <returns>Content filled in preferred contact combo box</returns>
      PreferredContactOption[] GetContactOptions();

      /// <summary>
      /// Save the support ticket.
      /// </summary>
      /// <param name="user">user credentials</param>
      /// <param name="support">support model properties</param>
      /// <returns>Saved Status.</returns>
      bool SaveSupportTicket(User user, Support support);

      /// <summary>
      /// Gets the service id.
      /// </summary>
      /// <value>Service ID</value>
      decimal ServiceId { get; }
   }
}
