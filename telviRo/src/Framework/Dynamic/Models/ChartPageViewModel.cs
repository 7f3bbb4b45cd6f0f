namespace telviRo.Framework.Dynamic.Models
{
    /// <summary>
    /// Dynamic model of the chart's pages, held by the chart view model as its Model.
    /// </summary>
    public class ChartPageViewModel : DynamicModel
    {
    }
}
