/*
 * One dunning level setting: its level, title, delay in days and two text blocks.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceDunningSettingsToList
    {
        public int Id { get; set; }
        public int Level { get; set; }
        public string Title { get; set; }
        public int DelayInDays { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }
    }

}
