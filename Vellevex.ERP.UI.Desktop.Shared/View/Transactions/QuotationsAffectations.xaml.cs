/*
 * User control with no code-behind logic beyond loading its XAML content in the constructor.
 */
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.View.Transactions
{
    /// <summary>
    /// Logique d'interaction pour QuotationsAffectations.xaml
    /// </summary>
    public partial class QuotationsAffectations : UserControl
    {
        public QuotationsAffectations() { this.InitializeComponent(); }
    }
}
