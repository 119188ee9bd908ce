/*
 * Settings for one dunning level: its number, title, delay in days and two text blocks, Text1 and
 * Text2.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceDunningSettingsToEdit : ObjectWithId
    {
        public int? Id { get; set; }
        public int DunningLevel { get; set; }
        public string Title { get; set; }
        public int DelayInDays { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }
    }
}
