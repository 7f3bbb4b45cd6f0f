namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Gateway of the automated collision screen; the screen reads and saves its PR_MVI row
    /// through IAutomatedCollisionService.
    /// </summary>
    public interface IAutomatedCollisionGateway
    {
    }
}
